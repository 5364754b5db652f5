/*
 * Runs HTML conversion jobs against an external codec session opened through CodecSessionPool,
 * exchanging ProtocolMessage records through a ResponseFile kept in a private temporary directory.
 * The constructor fixes the input, optional resume and output paths in that directory.
 * StartProcess opens the session once. ConvertHtml builds a rule script with BuildScriptHeader,
 * sends one request, then polls for its reply until a final message arrives, the session ends, or
 * time runs out. Failures become a message built from collected error output and the exit code,
 * while Cleanup, from Dispose or the finalizer, waits for the session and removes leftovers under
 * lock(this).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Globalization;

internal sealed class HtmlToPdfConverter : IDisposable
	{
		/// <summary>
		/// Holds the input, resume and output paths and the image file; it is retained and locked
		/// in the constructor, and Cleanup disposes it only when no delete step threw.
		/// </summary>
		public readonly TemporaryDirectory TempDirectory;
		/// <summary>
		/// Session opened by StartProcess; null before the first launch and again after Cleanup
		/// disposes it.
		/// </summary>
		IFileSession m_pipe;
		/// <summary>
		/// Request and reply channel on _inputPath, created by StartProcess, so ConvertHtml can
		/// only submit after StartProcess has succeeded.
		/// </summary>
		ResponseFile m_responses;
		LogEntryBuilder m_entryBuilder;
		string _inputPath;
		string _resumeInputPath;
		string _outputPath;
		/// <summary>
		/// Passed to BuildMessage at launch; Cleanup deletes the output file only while this equals
		/// default(LogLevel), so set it before StartProcess.
		/// </summary>
		public LogLevel sandboxMode;
		/// <summary>
		/// While this is positive, a finalizer-driven Cleanup returns at once and leaves the
		/// session and files alone.
		/// </summary>
		public int pendingCount;
		/// <summary>
		/// Error lines read from the session output, created with capacity 20; the first one is
		/// added to the dead-session message.
		/// </summary>
		CircularBuffer<string> m_errors;
		/// <summary>
		/// Bytes of the current unfinished output line, kept between reads so a line split across
		/// two reads is joined.
		/// </summary>
		List<byte> m_buffer;
		/// <summary>
		/// Set by Cleanup, and by HasProcessExited once the session reports CanSeek(); from then on
		/// HasProcessExited returns false.
		/// </summary>
		public bool isDisposed;
		public bool hasLaunched;
		/// <summary>
		/// Only read when the session is launched, so a change after the first StartProcess does
		/// not reach the running session.
		/// </summary>
		public int threadCount;
		public long startTicks;
		/// <summary>
		/// Gives this instance a fixed image file name in CreateOutputFilePath.
		/// </summary>
		public readonly Guid instanceId = Guid.NewGuid();

		public HtmlToPdfConverter(PropertyBag sh, ConnectionOptions optp)
		{
			TempDirectory = new TemporaryDirectory(ManifestStrings.ResolveString(-42175649), true);

			TempDirectory.SetRetained(true);
			TempDirectory.OpenLock();
			m_entryBuilder = new LogEntryBuilder(sh, optp);
			// All paths sit in the temporary directory; for CodecKind.WEBKIT the resume path stays
			// null, so BuildMessage gets null and Cleanup skips that directory.
			_inputPath = Path.Combine(TempDirectory.GetDirectoryPath(), ManifestStrings.ResolveString(-42175569));
			if (m_entryBuilder.Level != CodecKind.WEBKIT)
				_resumeInputPath = Path.Combine(TempDirectory.GetDirectoryPath(), ManifestStrings.ResolveString(-42175566));
			_outputPath = Path.Combine(TempDirectory.GetDirectoryPath(), ManifestStrings.ResolveString(-42175603));
			sandboxMode = LogLevel.Default;

			m_errors = new CircularBuffer<string>(20);
			m_buffer = new List<byte>();

			isDisposed = false;
			threadCount = 1;
		}

		/// <summary>
		/// Passes false, so while pendingCount is positive the finalizer does no cleanup.
		/// </summary>
		~HtmlToPdfConverter()
		{
			Cleanup(false);
		}

		public void Dispose()
		{
			Cleanup(true);
		}

		/// <summary>
		/// instanceId never changes, so every call gives the same "&lt;instanceId&gt;.png" path
		/// inside the temporary directory.
		/// </summary>
		public string CreateOutputFilePath()
		{
			return Path.Combine(TempDirectory.GetDirectoryPath(), instanceId.ToString() + ".png");
		}

		/// <summary>
		/// True when the LogEntryBuilder made from the constructor's arguments matches the given
		/// pair.
		/// </summary>
		public bool CheckArguments(PropertyBag sh, ConnectionOptions optp)
		{
			return m_entryBuilder.Matches(sh, optp);
		}

		/// <summary>
		/// Returns true when not disposed and m_pipe is null or CanSeek() is false. The first time
		/// CanSeek() is true it sets isDisposed and returns false, as does every later call;
		/// ConvertHtml treats false as the session having died.
		/// </summary>
		public bool HasProcessExited()
		{
			if (isDisposed)
				return false;

			// Checked again under the lock because Cleanup sets isDisposed under the same lock.
			lock (this)
			{
				if (!isDisposed)
				{
					if (m_pipe == null || !m_pipe.CanSeek())
						return true;
					isDisposed = true;
				}
				return false;
			}
		}

		/// <summary>
		/// Launches only while m_pipe is null; later calls do nothing, so rules, sandboxMode and
		/// threadCount from the first launch stay in effect.
		/// </summary>
		public void StartProcess(CodecKind engine, string codecPath, string rules)
		{
			lock (this)
			{
				if (m_pipe == null)
				{
					try
					{
						m_responses = new ResponseFile(_inputPath);

						string input = m_entryBuilder.BuildMessage(_inputPath, _resumeInputPath, _outputPath, sandboxMode, threadCount, rules);

						m_pipe = CodecSessionPool.Instance.OpenImage(engine, codecPath, input);
					}
					catch (Exception ee)
					{
						// The original error is kept as InnerException; m_pipe stays null, so the
						// next call tries again.
						throw new Exception("Run chrome failed", ee);
					}
				}
			}
		}

		/// <summary>
		/// Returns whether the input file is confirmed gone, true when _inputPath is null. A
		/// finalizer call with pendingCount positive returns false without touching anything.
		/// </summary>
		public bool Cleanup(bool bIsUserRequest)
		{
			if (!bIsUserRequest && pendingCount > 0)
				return false;

			bool bIsCurrentFilesDeleted = true;
			lock (this)
			{
				isDisposed = true;
				//delete files
				int inputStatus, resumeInputStatus, outputStatus;
				if (_inputPath != null)
				{
					bIsCurrentFilesDeleted = false;
					// Up to 10 attempts 200 ms apart, about 2 seconds at most, before giving up on
					// the input file.
					for (int i = 0; i < 10; ++i)
					{
						bIsCurrentFilesDeleted = !File.Exists(_inputPath);
						if (!bIsCurrentFilesDeleted)
						{
							TempFile.DeleteFile(_inputPath);

							bIsCurrentFilesDeleted = !File.Exists(_inputPath);
						}

						if (bIsCurrentFilesDeleted)
							break;

						Thread.Sleep(200);
					}
				}

				if (m_pipe != null)
				{
					// Polls CanSeek() once per millisecond for up to 100000 rounds, at least 100
					// seconds; the session is flushed and disposed even if the wait runs out.
					for (int i = 0; i < 100000; ++i)
					{
						if (m_pipe.CanSeek())
							break;

						// Every 1000th round (i = 999, 1999, ...) calls Rewind(), ignoring any
						// error it throws.
						if ((i % 1000) == 999)
							try { m_pipe.Rewind(); } catch { }

						Thread.Sleep(1);
					}

					m_pipe.FlushBuffer();
					m_pipe.Dispose();
					m_pipe = null;
				}

				//delete leftover files
				inputStatus = 0;
				// Status codes for each leftover: 0 not checked, 1 existed and deleted, 2 already
				// gone, 3 deletion threw; any 3 keeps the temporary directory.
				if (_inputPath != null)
				{
					try
					{
						inputStatus = File.Exists(_inputPath) ? 1 : 2;
						if (inputStatus == 1)
							TempFile.DeleteFile(_inputPath);
					}
					catch
					{
						inputStatus = 3;
					}
				}

				resumeInputStatus = 0;
				if (_resumeInputPath != null)
				{
					try
					{
						resumeInputStatus = Directory.Exists(_resumeInputPath) ? 1 : 2;
						if (resumeInputStatus == 1)
							Directory.Delete(_resumeInputPath, true);
					}
					catch (Exception ei)
					{
						// DirectoryNotFoundException means the directory vanished between the
						// check and the delete, so the status stays 1 and does not block disposal.
						if (!(ei is DirectoryNotFoundException))
							resumeInputStatus = 3;
					}
				}

				outputStatus = 0;
				// When sandboxMode differs from default(LogLevel) the output file is kept and
				// outputStatus stays 0.
				if (_outputPath != null && sandboxMode == default(LogLevel))
				{
					try
					{
						outputStatus = File.Exists(_outputPath) ? 1 : 2;
						if (outputStatus == 1)
							TempFile.DeleteFile(_outputPath);
					}
					catch
					{
						outputStatus = 3;
					}
				}

				if (TempDirectory != null && inputStatus != 3 && resumeInputStatus != 3 && outputStatus != 3)
				{
					try
					{
						// A nonzero outputStatus means the output was handled; with status 0 the
						// directory is disposed only when no file exists at _outputPath.
						if (outputStatus != 0 || _outputPath == null || !File.Exists(_outputPath))
							TempDirectory.Dispose();
					}
					catch { }
				}
			}

			// Stops the finalizer from repeating this work after an explicit Dispose.
			GC.SuppressFinalize(this);
			return bIsCurrentFilesDeleted;
		}

		/// <summary>
		/// Replaces each whitespace character other than a space with one space, without merging
		/// runs: a, CR, LF, b becomes a, space, space, b. The length never changes, and a null
		/// input throws on input.Length.
		/// </summary>
		private static string CleanWhitepsace(string input)
		{
			StringBuilder sb = null;
			int start = 0;
			for (int i = 0; i < input.Length; i++)
			{
				if (char.IsWhiteSpace(input[i]) && input[i] != ' ')
				{
					if (sb == null)
					{
						// We defer allocation of the StringBuilder until we really need it
						// because in the vast majority of cases there will be nothing to trim.
						sb = new StringBuilder(input, start, i, input.Length);
					}
					else
					{
						// Copies the unchanged run since the last replaced character before the
						// space is appended.
						sb.Append(input, start, i - start);
					}
					sb.Append(' ');
					start = i + 1;
				}
			}

			// Common case: no changes.
			if (sb == null)
				return input;

			// Appends the tail after the last replaced character.
			sb.Append(input, start, input.Length - start);
			return sb.ToString();
		}

		/// <summary>
		/// Hex-encodes the UTF-8 bytes as two lowercase digits each, so "Aé" gives "41c3a9"; null
		/// or empty input is returned as it is.
		/// </summary>
		public static string ToHexString(string input)
		{
			if (string.IsNullOrEmpty(input))
				return input;

			byte[] bytes = Encoding.UTF8.GetBytes(input);
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Outcome of one ConvertHtml call: Response on success, ErrorMessage on failure, and
		/// ExitCode from the dead-session path.
		/// </summary>
		internal struct ConversionResult
		{
			public DocumentInfo Response;
			public uint ExitCode;
			public string ErrorMessage;
			public ConversionResult(string s)
			{
				Response = null;
				ExitCode = 0;
				ErrorMessage = s;
			}

			/// <summary>
			/// An ExitCode of 104 makes ConvertHtml return this result instead of throwing.
			/// </summary>
			public bool IsAborted()
			{
				return ExitCode == 104;
			}
		}

		/// <summary>
		/// Sends one job and waits for its final reply. Returns a result with Response set on
		/// success, returns the failed result when IsAborted() is true, and throws for any other
		/// error message.
		/// </summary>
		public ConversionResult ConvertHtml(string path, PropertyBag sh, int iSessionId, ConnectionOptions optp, double nPageWidth, double nPageHeight, bool exportPdf, double nOverflowZoom)
		{
			ProtocolMessage am = new ProtocolMessage();
			ProtocolMessage proc = null;
			string currentTempFile = null;
			// Paired with ReleaseActivation in the finally block, so it is released even when
			// launch or polling throws.
			CodecSessionPool.Instance.Activate(optp);

			ConversionResult rd;
			try
			{
				string output = CodecSessionPool.GetCodecPath(sh.Category());
				string output_dir = Path.GetDirectoryName(output);
				// Empty when sh.IsWatched() is true; the full text is also sent as ACCESS_RULES
				// below.
				string str = BuildScriptHeader(!sh.IsWatched(), sh.Category(), path, CreateOutputFilePath(), optp.Sources, output_dir, _outputPath, TempDirectory.GetDirectoryPath());
				StringBuilder resultText = new StringBuilder();
				// Drops blank lines and lines starting with "input ", "resume-from " or "output "
				// from the rules passed to StartProcess; BuildMessage receives those three paths
				// separately.
				foreach (var line in str.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (!line.StartsWith("input ") && !line.StartsWith("resume-from ") && !line.StartsWith("output "))
						resultText.AppendLine(line);
				}
				// Has effect only on the first call for this instance; later jobs reuse the
				// running session.
				StartProcess(sh.Category(), output, resultText.ToString());

				if (exportPdf)
				{
					// Margins are sent only for PDF export with a non-blank Authenticator, whose
					// Y, Width, Height and X map to top, right, bottom and left.
					if (optp.Authenticator != null && !optp.Authenticator.IsBlank())
					{
						am.SetField(false, ProtocolMessage.MessageField.MARGIN_TOP, optp.Authenticator.Y.ToString(NumberFormatInfo.InvariantInfo));
						am.SetField(false, ProtocolMessage.MessageField.MARGIN_RIGHT, optp.Authenticator.Width.ToString(NumberFormatInfo.InvariantInfo));
						am.SetField(false, ProtocolMessage.MessageField.MARGIN_BOTTOM, optp.Authenticator.Height.ToString(NumberFormatInfo.InvariantInfo));
						am.SetField(false, ProtocolMessage.MessageField.MARGIN_LEFT, optp.Authenticator.X.ToString(NumberFormatInfo.InvariantInfo));
						// The page grows by the scaled margins: width 800 with X 10, Width 20 and
						// zoom 2 gives 800 + 30 * 2 = 860; height 600 with Y 5 and Height 15 gives
						// 600 + 20 * 2 = 640.
						nPageWidth += (optp.Authenticator.Width + optp.Authenticator.X) * nOverflowZoom;
						nPageHeight += (optp.Authenticator.Y + optp.Authenticator.Height) * nOverflowZoom;
					}
				}

				// Taken after the margin growth, for example 640 / 860; a zero width gives
				// Infinity or NaN rather than an exception.
				double nAspectRatio = nPageHeight / nPageWidth;
				am.SetField(true, ProtocolMessage.MessageField.URL, path);
				// sh.Count() also bounds the wait loop below, in milliseconds.
				am.SetField(true, ProtocolMessage.MessageField.PAGE_VIEW_TIMEOUT, sh.Count().ToString());
				am.SetField(true, ProtocolMessage.MessageField.BASE_URI, sh.Source());
				am.SetField(true, ProtocolMessage.MessageField.MAIN_FRAME_TIMEOUT, Convert.ToInt32(sh.Weight()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.GENERATE_TAGGED, optp.Compress ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
				am.SetField(true, ProtocolMessage.MessageField.GENERATE_OUTLINE, optp.KeepAlive ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
				am.SetField(true, ProtocolMessage.MessageField.JAVASCRIPT_TIMEOUT, Convert.ToInt32(sh.Padding()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.SCRIPT_SLEEP, Convert.ToInt32(sh.Tab()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.JAVASCRIPT_RETURN_TIMEOUT, Convert.ToInt32(sh.IsHidden()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.EXCLUDE_BACKGROUNDS, Convert.ToInt32(sh.IsSelected()).ToString());
				// Sent as 1 only when sh.IsLocked() is true and Approved() holds true; a null
				// Approved() counts as false.
				am.SetField(true, ProtocolMessage.MessageField.IGNORE_FRAMES, Convert.ToInt32(sh.IsLocked() && sh.Approved().GetValueOrDefault(false)).ToString());
				am.SetField(true, ProtocolMessage.MessageField.VALIDATED, Convert.ToInt32(sh.IsLocked() && sh.Validated().GetValueOrDefault(false)).ToString());
				am.SetField(true, ProtocolMessage.MessageField.VIEW_ID, iSessionId.ToString());
				am.SetField(true, ProtocolMessage.MessageField.PAGE_WIDTH, nPageWidth.ToString(NumberFormatInfo.InvariantInfo));
				am.SetField(true, ProtocolMessage.MessageField.PAGE_HEIGHT, nPageHeight.ToString(NumberFormatInfo.InvariantInfo));
				am.SetField(true, ProtocolMessage.MessageField.ASPECT_RATIO, nAspectRatio.ToString(NumberFormatInfo.InvariantInfo));
				if (exportPdf)
				{
					// Header and footer go only with PDF export when either text is non-blank;
					// ToHexString passes a null or empty one through unchanged.
					if (!string.IsNullOrWhiteSpace(optp.Locale) || !string.IsNullOrWhiteSpace(optp.Region))
					{
						am.SetField(false, ProtocolMessage.MessageField.HEADER_TEMPLATE, ToHexString(optp.Locale));
						am.SetField(false, ProtocolMessage.MessageField.FOOTER_TEMPLATE, ToHexString(optp.Region));
					}
				}
				am.SetField(false, ProtocolMessage.MessageField.EPUB_SPREAD_TYPE, Convert.ToInt32(optp.TraceEnabled).ToString());
				am.SetField(false, ProtocolMessage.MessageField.EPUB_PAGE_SECTION, Convert.ToInt32(optp.UseCache).ToString());
				am.SetField(true, ProtocolMessage.MessageField.WIDOW, Convert.ToInt32(sh.IsDefault()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.ORPHAN, Convert.ToInt32(sh.IsGrouped()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.OVERFLOW_BOUND, Convert.ToInt32(sh.IsNested()).ToString());
				am.SetField(true, ProtocolMessage.MessageField.DRIVER, Convert.ToInt32(sh.IsLinked()).ToString());
				// Trimmed, with other whitespace characters turned into spaces, then hex-encoded;
				// Trim throws if Tooltip() returns null.
				am.SetField(false, ProtocolMessage.MessageField.ON_LOAD_SCRIPT, ToHexString(CleanWhitepsace(sh.Tooltip().Trim())));
				am.SetField(true, ProtocolMessage.MessageField.PAGE_VIEW_PROCESSES, sh.Opacity().ToString());
				am.SetField(false, ProtocolMessage.MessageField.CHROME_PREFS_JSON, ToHexString(CleanWhitepsace(sh.Key().Trim())));
				// Carries the full header text, including the input, resume-from and output lines
				// removed from the launch rules.
				am.SetField(false, ProtocolMessage.MessageField.ACCESS_RULES, ToHexString(str.ToString().Trim()));

				Stopwatch s = new Stopwatch();
				s.Start();

				// Submit job
				m_responses.AppendMessage(am);
				Thread.Sleep(100);

				// Wait for and process progress updates until job completes
				bool isWaitingForIpcPdf = false;
				// Replies are looked up by the GUID field read back from the request.
				var guid = am.GetField(ProtocolMessage.MessageField.GUID);
				while (true)
				{
					proc = m_responses.TakeResponse(guid);
					if (proc != null)
					{
						// Progress replies only record the latest non-empty PDF_PATH and polling
						// goes on; clearing proc makes a death or timeout that follows take the
						// failure path with proc null.
						if (proc.Kind == ProtocolMessage.MessageKind.PROGRESS)
						{
							var pdfPath = proc.GetField(ProtocolMessage.MessageField.PDF_PATH);
							if (!string.IsNullOrEmpty(pdfPath))
							{
								currentTempFile = pdfPath;
							}

							proc = null; //set proc to null to ensure it gets re-read from the pipe.
							continue;
						}

						// Any other kind is the final reply; rd starts empty and its error text is
						// read from the reply after the finally block.
						rd = new ConversionResult();
						break;
					}

					// False here means Cleanup ran or the session reported CanSeek(), so the job
					// cannot finish.
					if (!HasProcessExited())
					{
						rd = Browser_ProcessDeadMessage(!isWaitingForIpcPdf ? "UI process exited unexpectedly." : "UI process exited unexpectedly while saving PDF. Please make sure you are saving the PDF file to a valid directory on disk.");
						break;
					}

					// The limit is sh.Count() milliseconds, measured from just before the request
					// was sent, including the 100 ms pause.
					if (s.ElapsedMilliseconds > sh.Count())
					{
						rd = new ConversionResult("unable to communicate to ui process");
						break;
					}

					// Set after the first unanswered poll, so a death noticed on any later round
					// uses the saving-PDF wording.
					isWaitingForIpcPdf = true;
					
					Thread.Sleep(50);
				}
			}
			finally
			{
				CodecSessionPool.Instance.ReleaseActivation();

				// Takes the final PDF_PATH from the reply, or from the request when there is none;
				// if it differs from the last progress path, the progress file is deleted and the
				// final path kept.
				var outputTemp = (proc ?? am).GetField(ProtocolMessage.MessageField.PDF_PATH);
				if (currentTempFile != outputTemp)
				{
					if (currentTempFile != null)
					{
						TempFile.DeleteFile(currentTempFile);
					}

					currentTempFile = outputTemp;
				}
			}

			// With no final reply the failure text is logged and written into the request's ERROR
			// field, and the request becomes proc.
			if (proc == null)
			{
				DebugLog.Write("pipe:[{0}] pipe returns:[{1}]", new object[] { Thread.CurrentThread.ManagedThreadId, rd.ErrorMessage });
				proc = am;
				proc.SetField(true, ProtocolMessage.MessageField.ERROR, rd.ErrorMessage);
			}
			else
			{
				DebugLog.Write("Browser_ProcessDataMessage() return:{0}", proc);
				// The final reply's ERROR field decides the outcome; empty or missing means
				// success.
				rd.ErrorMessage = proc.GetField(ProtocolMessage.MessageField.ERROR);
			}

			// On any error the kept PDF file is deleted before returning or throwing.
			if (!string.IsNullOrEmpty(rd.ErrorMessage))
			{
				if (!string.IsNullOrEmpty(currentTempFile))
				{
					TempFile.DeleteFile(currentTempFile);
				}

				if (rd.IsAborted())
				{
					return rd;
				}

				throw new Exception(rd.ErrorMessage);
			}

			// title holds the PDF path, author the SCRIPT_RETVAL, index the HTTP status, company
			// the ACTUAL_URL and category this instance's output path.
			var o = new DocumentInfo();
			o.title = currentTempFile;
			o.author = proc.GetField(ProtocolMessage.MessageField.SCRIPT_RETVAL);
			{
				var statusString = proc.GetField(ProtocolMessage.MessageField.HTTP_STATUS);
				// A missing status becomes 0; a non-numeric one makes Convert.ToInt32 throw
				// FormatException.
				o.index = string.IsNullOrEmpty(statusString) ? 0 : Convert.ToInt32(statusString);
				o.company = proc.GetField(ProtocolMessage.MessageField.ACTUAL_URL);
				o.category = _outputPath;
				rd.Response = o;
				return rd;
			}
		}

		/// <summary>
		/// Builds the rule script: the title line for filePath, rules for outputPath and the URL,
		/// one more fixed path for engines ordered at or after CodecKind.CHROMIUM, then the options
		/// with Directory set to userDir. Tokens are replaced, then two placeholders are swapped
		/// for userDir and outputDir; returns an empty string when enabled is false.
		/// </summary>
		public static string BuildScriptHeader(bool enabled, CodecKind engine, string url, string filePath, RuleBuilder rules, string outputDir, string outputPath, string userDir)
		{
			if (!enabled)
				return string.Empty;

			StringBuilder sb = new StringBuilder();

			rules.AppendTitle(sb, filePath);
			Browser_ProcessPath(sb, outputPath);
			Browser_ProcessUrl(sb, url);

			if (engine >= CodecKind.CHROMIUM)
			{
				Browser_ProcessPath(sb, ManifestStrings.ResolveString(-42176230));
			}

			RuleBuilder.RuleOptions header;
			header = default(RuleBuilder.RuleOptions);
			header.Directory = userDir;

			rules.AppendOptions(sb, in header);
			RuleBuilder.ReplaceTokens(sb);

			return sb.Replace(ManifestStrings.ResolveString(-42176154), userDir).Replace(ManifestStrings.ResolveString(-42176138), outputDir).ToString();
		}

		private static void Browser_ProcessUrl(StringBuilder stringBuilder, string UrlString)
		{
			if (string.IsNullOrWhiteSpace(UrlString))
				return;

			string File_UrlString = UrlString;

			if (File_UrlString.StartsWith("https://"))
			{
				File_UrlString = UrlString.Substring(8);
			}
			else if (File_UrlString.StartsWith("http://"))
			{
				File_UrlString = UrlString.Substring(7);
			}
			else
			{
				return;
			}

			string RecursiveRule = File_UrlString.Replace('/', '\\');

			Browser_ProcessPath(stringBuilder, RecursiveRule);

			string decodedRule = UrlCodec.UrlDecode(RecursiveRule);

			if (RecursiveRule != decodedRule)
			{
				Browser_ProcessPath(stringBuilder, decodedRule);
			}
		}

		/// <summary>
		/// Appends one prefixed rule line for pathString. When its directory part ends with a
		/// separator, as for C:\x whose directory is C:\, the line ends with **\*; otherwise,
		/// including a null directory part, the other suffix is used.
		/// </summary>
		private static void Browser_ProcessPath(StringBuilder stringBuilder, string pathString)
		{
			if (string.IsNullOrWhiteSpace(pathString))
				return;

			string RecursiveRule = Path.GetDirectoryName(pathString);
			bool Result = (RecursiveRule?.EndsWith(Path.DirectorySeparatorChar.ToString()) ?? false);

			stringBuilder.AppendLine(Result ? ManifestStrings.ResolveString(-42175545) + pathString + "**\\*" : ManifestStrings.ResolveString(-42175545) + pathString + ManifestStrings.ResolveString(-42176169));
		}

		/// <summary>
		/// Builds the failure result once the session is gone, first draining pending error output
		/// and taking the first collected line. With exit code 0 the text is str, then " $" and
		/// that line; otherwise it is str, the line, and a readable form of the code ending with a
		/// period.
		/// </summary>
		private ConversionResult Browser_ProcessDeadMessage(string str)
		{
			StringBuilder errMessage;
			string firstError = null;
			lock (m_errors)
			{
				Browser_ProcessErrorMessage();
				if (m_errors.GetCount() > 0)
					firstError = m_errors[0];
			}
			ConversionResult p = default(ConversionResult);
			// Browser_CheckExitCode gives 0 when there is no session or it has not reported
			// CanSeek().
			uint dwPipeErr = Browser_CheckExitCode();
			p.ExitCode = dwPipeErr;
			if (dwPipeErr == 0)
			{
				p.ErrorMessage = firstError == null ? str : str + " $" + firstError;
				return p;
			}

			errMessage = new StringBuilder(str);
			errMessage.Append(' ');
			if (firstError != null)
				errMessage.Append(firstError).Append(' ');

			string s = Utilities.HResultMessage(dwPipeErr);
			if (s == null)
			{
				// No idea of that code.
				errMessage.AppendFormat("Headless Chrome exits unexpectedly ({0}).", dwPipeErr);
			}
			else
			{
				// The name from HResultMessage becomes a sentence, so FILE_NOT_FOUND turns into
				// File not found, with each underscore replaced by a space.
				if (0 < s.Length)
				{
					char c = s[0];
					// first character
					errMessage.Append(c == '_' ? ' ' : char.ToUpperInvariant(c));

					for (int index = 1; index < s.Length; index++)
					{
						c = s[index];
						// lower match uppercase, and replace '_' with ' '
						errMessage.Append(c == '_' ? ' ' : char.ToLowerInvariant(c));
					}
				}
			}

			errMessage.Append('.');

			p.ErrorMessage = errMessage.ToString();

			return p;
		}
		/// <summary>
		/// Reads the session's text output byte by byte until the stream ends, splitting lines at
		/// CR or LF. Each non-empty line is trimmed at the end, given a final period and added to
		/// m_errors; any read error ends the loop silently.
		/// </summary>
		private void Browser_ProcessErrorMessage()
		{
			if (m_pipe == null)
				return;
			StreamReader tstreamOutput = m_pipe.OpenTextReader();
			if (tstreamOutput == null)
				return;
			Stream sr = tstreamOutput.BaseStream;
			if (sr == null)
				return;
			// Locks the stream object while reading so concurrent calls take turns.
			lock (sr)
			{
				try
				{
					while (true)
					{
						int b = sr.ReadByte();
						if (b == -1)
						{
							break;
						}

						if (b == '\n' || b == '\r')
						{
							string str = Encoding.ASCII.GetString(m_buffer.ToArray()).TrimEnd();
							if (!string.IsNullOrEmpty(str))
							{
								m_errors.Add(str.EndsWith(".") ? str : str + ".");
								m_buffer.Clear();
							}
						}
						m_buffer.Add((byte)b);
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Reports m_pipe.GetBufferSize() as the exit code only after the session reports
		/// CanSeek(); otherwise 0.
		/// </summary>
		private uint Browser_CheckExitCode()
		{
			if (m_pipe == null)
				return 0;

			if (!m_pipe.CanSeek())
				return 0;

			return (uint)m_pipe.GetBufferSize();
		}
	}
