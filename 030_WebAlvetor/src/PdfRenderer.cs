/*
 * Drives one external rendering process per instance. The constructor sets up a ProcessLauncher
 * workspace plus paths for a script, an originals folder and a rules file. RenderPdf builds an
 * access script, starts the process lazily through StartProcess, sends a RenderCommand over a
 * MessageChannel, and polls for a reply carrying the same GUID. Polling ends on a final reply, a
 * stopped process or the request's timeout, and failures become RenderResult errors built from the
 * exit code and recent output lines. ReleaseResources, reached from Dispose or the finalizer,
 * stops the process and deletes the workspace files. Locking on this instance serializes process
 * start, the abandonment check and cleanup.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class PdfRenderer : IDisposable
{
    //--------------------------------------------------------------------------------
    // Fields
    //--------------------------------------------------------------------------------

    public readonly ProcessLauncher Workspace;

    /// <summary>
    /// Gives each instance its own file name in the workspace through GetInstanceFilePath.
    /// </summary>
    public readonly Guid InstanceId = Guid.NewGuid();

    private ChildProcess process;
    private MessageChannel channel;
    private RenderConfig config;
    private string scriptPath;
    /// <summary>
    /// Stays null for source kind 2, which makes ReleaseResources skip the folder.
    /// </summary>
    private string originalsDirectory;
    private string rulesPath;
    /// <summary>
    /// ReleaseResources deletes the rules file only while Mode is 0.
    /// </summary>
    public LaunchMode Mode;
    /// <summary>
    /// While this is positive, the finalizer's call to ReleaseResources returns at once without
    /// cleaning up.
    /// </summary>
    public int PendingOperations;
    /// <summary>
    /// Holds at most 20 output lines; CreateFailureResult reads entry 0 as the last message.
    /// </summary>
    private BoundedQueue<string> recentLines;
    /// <summary>
    /// Bytes of the current unfinished output line, kept across DrainOutput calls until a line
    /// break arrives.
    /// </summary>
    private System.Collections.Generic.List<byte> lineBuffer;
    public bool IsFinished;
    public bool IsClosing;
    public int Concurrency;
    public long StartedTicks;

    //--------------------------------------------------------------------------------
    // Constructors
    //--------------------------------------------------------------------------------

    public PdfRenderer(PageRequest request, PrintSettings settings)
    {
        Workspace = new ProcessLauncher("{20F62CC7-F56B-4ecf-99F4-2B1A476207CC}", true);
        // krq and krs run before any path is built from krr().
        Workspace.krq(true);
        Workspace.krs();
        config = new RenderConfig(request, settings);
        scriptPath = Path.Combine(Workspace.krr(), "script.js");
        // Source kind 2 gets no originals folder.
        if (config.kbe != (SourceKind)2)
        {
            originalsDirectory = Path.Combine(Workspace.krr(), "originals");
        }
        rulesPath = Path.Combine(Workspace.krr(), "rules.txt");
        Mode = LaunchMode.Default;
        recentLines = new BoundedQueue<string>(20);
        lineBuffer = new System.Collections.Generic.List<byte>();
        IsFinished = false;
        Concurrency = 1;
    }

    ~PdfRenderer()
    {
        // Passing false lets cleanup yield while PendingOperations is positive, where Dispose
        // would not.
        ReleaseResources(false);
    }

    //--------------------------------------------------------------------------------
    // IDisposable Members
    //--------------------------------------------------------------------------------

    public void Dispose()
    {
        ReleaseResources(true);
    }

    //--------------------------------------------------------------------------------
    // Public Methods
    //--------------------------------------------------------------------------------

    public string GetInstanceFilePath()
    {
        // The GUID and the suffix are joined with no separator, e.g. "<guid>disposebot.exe".
        return Path.Combine(Workspace.krr(), InstanceId.ToString() + "disposebot.exe");
    }

    public bool CanHandle(PageRequest request, PrintSettings settings)
    {
        return config.kbj(request, settings);
    }

    /// <summary>
    /// Returns true while waiting can go on: the renderer is not finished and the process is either
    /// not started yet or lgr() reports false. Once lgr() is true it sets IsFinished and returns
    /// false, and RenderPdf then stops polling. The unlocked check lets a finished renderer skip
    /// the lock; the check is repeated under the lock.
    /// </summary>
    public bool TryMarkAbandoned()
    {
        if (IsFinished)
        {
            return false;
        }
        lock (this)
        {
            if (!IsFinished)
            {
                if (process == null || !process.lgr())
                {
                    return true;
                }
                IsFinished = true;
            }
        }
        return false;
    }

    public void StartProcess(SourceKind kind, string sourcePath, string script)
    {
        lock (this)
        {
            // Only the first call starts anything. The lock keeps concurrent callers from creating
            // two processes. The channel is opened on scriptPath before the command line is built
            // and the process launched.
            if (process == null)
            {
                try
                {
                    channel = new MessageChannel(scriptPath);
                    string commandLine = config.kbl(scriptPath, originalsDirectory, rulesPath, Mode, Concurrency, script);
                    process = RendererHost.apls.apmt(kind, sourcePath, commandLine);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to start MFC:", ex);
                }
            }
        }
    }

    /// <summary>
    /// Returns whether the script file is confirmed gone, and true when scriptPath is null. Script
    /// deletion is retried up to 10 times, 200 ms apart. The process is then polled for up to
    /// 100000 rounds of 1 ms sleeps, with fhx tried on every 1000th round (999, 1999, ...) and its
    /// exceptions ignored, before lgw and Dispose.
    /// </summary>
    public bool ReleaseResources(bool disposing)
    {
        if (!disposing && PendingOperations > 0)
        {
            return false;
        }
        bool deleted = true;
        lock (this)
        {
            IsFinished = true;
            if (scriptPath != null)
            {
                deleted = false;
                for (int attempt = 0; attempt < 10; attempt++)
                {
                    deleted = !File.Exists(scriptPath);
                    if (!deleted)
                    {
                        FileHelper.accp(scriptPath);
                        deleted = !File.Exists(scriptPath);
                    }
                    if (deleted)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(200);
                }
            }
            if (process != null)
            {
                for (int wait = 0; wait < 100000; wait++)
                {
                    if (process.lgr())
                    {
                        break;
                    }
                    if (wait % 1000 == 999)
                    {
                        try
                        {
                            process.fhx();
                        }
                        catch
                        {
                        }
                    }
                    System.Threading.Thread.Sleep(1);
                }
                process.lgw();
                process.Dispose();
                process = null;
            }
            // State codes for each file or folder: 0 means not applicable, 1 means it existed and
            // deletion was attempted, 2 means it was absent, 3 means deletion threw. The workspace
            // is disposed only when none of them is 3.
            int scriptState = 0;
            if (scriptPath != null)
            {
                try
                {
                    scriptState = (File.Exists(scriptPath) ? 1 : 2);
                    if (scriptState == 1)
                    {
                        FileHelper.accp(scriptPath);
                    }
                }
                catch
                {
                    scriptState = 3;
                }
            }
            int originalsState = 0;
            if (originalsDirectory != null)
            {
                try
                {
                    originalsState = (Directory.Exists(originalsDirectory) ? 1 : 2);
                    if (originalsState == 1)
                    {
                        Directory.Delete(originalsDirectory, true);
                    }
                }
                catch (System.Exception ex)
                {
                    // A folder that vanishes between the check and the delete keeps state 1, so it
                    // does not block workspace disposal.
                    if (!(ex is DirectoryNotFoundException))
                    {
                        originalsState = 3;
                    }
                }
            }
            int rulesState = 0;
            if (rulesPath != null && Mode == 0)
            {
                try
                {
                    rulesState = (File.Exists(rulesPath) ? 1 : 2);
                    if (rulesState == 1)
                    {
                        FileHelper.accp(rulesPath);
                    }
                }
                catch
                {
                    rulesState = 3;
                }
            }
            if (Workspace != null && scriptState != 3 && originalsState != 3 && rulesState != 3)
            {
                try
                {
                    // When the rules file was not handled here (Mode not 0 gives state 0), the
                    // workspace is disposed only once that file no longer exists.
                    if (rulesState != 0 || rulesPath == null || !File.Exists(rulesPath))
                    {
                        Workspace.Dispose();
                    }
                }
                catch
                {
                }
            }
        }
        GC.SuppressFinalize(this);
        return deleted;
    }

    /// <summary>
    /// Replaces each whitespace character other than a plain space with one space, one for one, so
    /// the length never changes, e.g. "a\tb\r\n" becomes "a b  ". The builder is created only at
    /// the first such character, so text without any is returned as the same instance.
    /// </summary>
    private static string NormalizeWhitespace(string text)
    {
        System.Text.StringBuilder builder = null;
        int start = 0;
        for (int index = 0; index < text.Length; index++)
        {
            switch (text[index])
            {
                default:
                    if (char.IsWhiteSpace(text[index]) && text[index] != ' ')
                    {
                        if (builder == null)
                        {
                            // The first builder starts from the untouched prefix text[0..index),
                            // with capacity for the full length.
                            builder = new System.Text.StringBuilder(text, start, index, text.Length);
                        }
                        else
                        {
                            builder.Append(text, start, index - start);
                        }
                        builder.Append(' ');
                        start = index + 1;
                    }
                    break;
            }
        }
        if (builder == null)
        {
            return text;
        }
        builder.Append(text, start, text.Length - start);
        return builder.ToString();
    }

    /// <summary>
    /// Encodes the UTF-8 bytes as lowercase two-digit hex, e.g. "é" becomes "c3a9". Null or empty
    /// input is returned unchanged.
    /// </summary>
    public static string ToHexString(string text)
    {
        if (String.IsNullOrEmpty(text))
        {
            return text;
        }
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        var builder = new System.Text.StringBuilder(bytes.Length * 2);
        foreach (byte value in bytes)
        {
            builder.Append(value.ToString("x2"));
        }
        return builder.ToString();
    }

    public RenderResult RenderPdf(string url, PageRequest request, int renderOption, PrintSettings settings, double width, double height, bool applyLayout, double marginScale)
    {
        var command = new RenderCommand();
        RenderCommand reply = null;
        string pdfPath = null;

        // Paired with apmn in the finally block, so the setting is undone however the render ends.
        RendererHost.apls.apmm(settings);
        RenderResult result;
        try
        {
            string sourcePath = RendererHost.apmd(request.nxm());
            string directoryName = Path.GetDirectoryName(sourcePath);
            // A disabled script (oag() true) comes back empty, which leaves both the command line
            // and ACCESS_RULES with no rules.
            string script = BuildScript(!request.oag(), request.nxm(), url, GetInstanceFilePath(), settings.abrd, directoryName, rulesPath, Workspace.krr());
            // Splitting on both '\n' and '\r' with RemoveEmptyEntries keeps CRLF from producing
            // blank lines. Lines carrying the rule markers are left out of the text passed to
            // StartProcess. The full script is still sent later as ACCESS_RULES.
            string[] lines = script.Split(new char[]
            {
                '\n',
                '\r'
            }, StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            foreach (string line in lines)
            {
                if (!line.StartsWith("PAGEBEGINrule"))
                {
                    if (!line.StartsWith("MA304instruction"))
                    {
                        if (!line.StartsWith("ENDruleMA304"))
                        {
                            stringBuilder.AppendLine(line);
                        }
                    }
                }
            }
            StartProcess(request.nxm(), sourcePath, stringBuilder.ToString());

            // Margins apply only with applyLayout set, abqy present and grg() false. The page
            // grows by the margin sums times marginScale, e.g. left and right margins of 10 each
            // with scale 0.5 add 10 to width.
            if (applyLayout && settings.abqy != null && !settings.abqy.grg())
            {
                command.alhk(false, RenderCommand.Field.MARGIN_TOP, settings.abqy.gre.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                command.alhk(false, RenderCommand.Field.MARGIN_RIGHT, settings.abqy.grd.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                command.alhk(false, RenderCommand.Field.MARGIN_BOTTOM, settings.abqy.grf.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                command.alhk(false, RenderCommand.Field.MARGIN_LEFT, settings.abqy.grc.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                width += (settings.abqy.grd + settings.abqy.grc) * marginScale;
                height += (settings.abqy.gre + settings.abqy.grf) * marginScale;
            }
            // Computed after the margin growth, so the ratio covers the enlarged page.
            double aspectRatio = height / width;

            command.alhk(true, RenderCommand.Field.URL, url);
            command.alhk(true, (RenderCommand.Field)5, request.nwq().ToString());
            command.alhk(true, RenderCommand.Field.BASE_URI, request.nvm());
            command.alhk(true, (RenderCommand.Field)12, Convert.ToInt32(request.nxo()).ToString());
            command.alhk(true, RenderCommand.Field.GENERATE_TAGGED, settings.abqw ? "1" : "0");
            command.alhk(true, RenderCommand.Field.GENERATE_OUTLINE, settings.abqx ? "1" : "0");
            command.alhk(true, (RenderCommand.Field)6, Convert.ToInt32(request.nzq()).ToString());
            command.alhk(true, (RenderCommand.Field)7, Convert.ToInt32(request.nzs()).ToString());
            command.alhk(true, (RenderCommand.Field)15, Convert.ToInt32(request.nvu()).ToString());
            command.alhk(true, (RenderCommand.Field)16, Convert.ToInt32(request.nvy()).ToString());
            // Fields 17 and 18 are 1 only when nvo() is true and the nullable flag is true; a null
            // flag counts as false.
            command.alhk(true, (RenderCommand.Field)17, Convert.ToInt32(request.nvo() && (request.nvq() ?? false)).ToString());
            command.alhk(true, (RenderCommand.Field)18, Convert.ToInt32(request.nvo() && (request.nvs() ?? false)).ToString());
            command.alhk(true, (RenderCommand.Field)19, Convert.ToInt32(renderOption).ToString());
            command.alhk(true, RenderCommand.Field.PAGE_WIDTH, width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            command.alhk(true, RenderCommand.Field.PAGE_HEIGHT, height.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            command.alhk(true, RenderCommand.Field.ASPECT_RATIO, aspectRatio.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));

            if (applyLayout)
            {
                if (!System.String.IsNullOrWhiteSpace(settings.abqz) || !System.String.IsNullOrWhiteSpace(settings.abra))
                {
                    command.alhk(false, RenderCommand.Field.HEADER_TEMPLATE, ToHexString(settings.abqz));
                    command.alhk(false, RenderCommand.Field.FOOTER_TEMPLATE, ToHexString(settings.abra));
                }
            }
            command.alhk(false, (RenderCommand.Field)30, Convert.ToInt32(settings.abrb).ToString());
            command.alhk(false, (RenderCommand.Field)31, Convert.ToInt32(settings.abrc).ToString());

            command.alhk(true, (RenderCommand.Field)8, Convert.ToInt32(request.nwy()).ToString());
            command.alhk(true, (RenderCommand.Field)32, Convert.ToInt32(request.nzu()).ToString());
            command.alhk(true, (RenderCommand.Field)33, Convert.ToInt32(request.nzw()).ToString());
            command.alhk(true, (RenderCommand.Field)9, Convert.ToInt32(request.nyc()).ToString());
            // The onload script and the preferences JSON are trimmed, flattened to single-line
            // whitespace, and hex-encoded before being added to the command.
            command.alhk(false, RenderCommand.Field.ON_LOAD_SCRIPT, ToHexString(NormalizeWhitespace(request.nxe().Trim())));
            command.alhk(true, (RenderCommand.Field)20, request.nzk().ToString());
            command.alhk(false, RenderCommand.Field.CHROME_PREFS_JSON, ToHexString(NormalizeWhitespace(request.oaa().Trim())));
            command.alhk(false, RenderCommand.Field.ACCESS_RULES, ToHexString(script.Trim()));
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            channel.agsq(command);
            // Sends the command, then pauses 100 ms before the first poll.
            System.Threading.Thread.Sleep(100);
            bool waited = false;
            // Replies are matched to this request by the command's GUID.
            string guid = command.alhj(RenderCommand.Field.GUID);
            while (true)
            {
                reply = channel.agsr(guid);
                if (reply != null)
                {
                    // Progress replies only record a non-empty PDF path and keep the loop waiting.
                    // Any other reply ends the loop with a default result, which is filled in
                    // after the loop.
                    if (reply.alhd == RenderCommand.MsgType.PROGRESS)
                    {
                        string progressPath = reply.alhj(RenderCommand.Field.PDF_PATH);
                        if (!String.IsNullOrEmpty(progressPath))
                        {
                            pdfPath = progressPath;
                        }
                        reply = null;
                        continue;
                    }
                    result = default(RenderResult);
                    break;
                }
                if (!TryMarkAbandoned())
                {
                    // waited is still false when the very first poll already finds the process
                    // gone, which selects the second message.
                    result = CreateFailureResult(waited ? "There was no matching error message on the incoming Stream." : "Both the incoming Stream and the Background process are unexpectedly closed or never existed.");
                    break;
                }
                // nwq() is compared with elapsed milliseconds, and it was also sent to the process
                // as field 5.
                if (stopwatch.ElapsedMilliseconds > request.nwq())
                {
                    result = new RenderResult("5003: Timeout waiting for filename");
                    break;
                }
                waited = true;
                System.Threading.Thread.Sleep(50);
            }
        }
        finally
        {
            RendererHost.apls.apmn();
            // The final path comes from the reply, or from the command when there is none. An
            // earlier progress path that differs from it is deleted, so at most one output file
            // remains.
            string finalPath = (reply ?? command).alhj(RenderCommand.Field.PDF_PATH);
            if (pdfPath != finalPath)
            {
                if (pdfPath != null)
                {
                    FileHelper.accp(pdfPath);
                }
                pdfPath = finalPath;
            }
        }
        // Without a reply, the error is copied onto the command and reply points at it, so reply
        // is never null below. With a reply, its ERROR field replaces result.Error.
        if (reply == null)
        {
            Logger.aptf("left over from xpdfb2h - looks to be no longer used. Seems to allow the building of a temp error file.", new object[]
            {
                System.Threading.Thread.CurrentThread.ManagedThreadId,
                result.Error
            });
            reply = command;
            reply.alhk(true, RenderCommand.Field.ERROR, result.Error);
        }
        else
        {
            Logger.aptg("not adding MA304error. Don't know why or what it is. Add <*messages*><MA304error>", reply);
            result.Error = reply.alhj(RenderCommand.Field.ERROR);
        }
        // Any error deletes the PDF. Only a result whose IsFatal() is true is returned; every
        // other error is thrown, including any error carried by a reply, because ExitCode stays 0
        // on that path.
        if (!string.IsNullOrEmpty(result.Error))
        {
            if (!String.IsNullOrEmpty(pdfPath))
            {
                FileHelper.accp(pdfPath);
            }
            if (result.IsFatal())
            {
                return result;
            }
            else
            {
                throw new Exception(result.Error);
            }
        }
        // An empty or missing HTTP status becomes 0 instead of failing in Convert.ToInt32.
        string httpStatus = reply.alhj(RenderCommand.Field.HTTP_STATUS);
        result.Response = new RenderResponse
        {
            jek = pdfPath,
            jem = reply.alhj(RenderCommand.Field.SCRIPT_RETVAL),
            jel = String.IsNullOrEmpty(httpStatus) ? 0 : Convert.ToInt32(httpStatus),
            jen = reply.alhj(RenderCommand.Field.ACTUAL_URL),
            jeo = rulesPath
        };
        return result;
    }

    /// <summary>
    /// Builds the rule text in a fixed order: npx with the instance file, the rules file, any
    /// file-URI rules, one extra rule when kind is 7 or more, npy with the workspace option, then
    /// nqa. Placeholder tokens are then replaced, "ENDrule" with workspace and "MA304instruction"
    /// with directory, so each AppendRule line ends in the workspace path followed by "MA304".
    /// </summary>
    public static string BuildScript(bool enabled, SourceKind kind, string url, string instanceFilePath, ScriptWriter writer, string directory, string rulesFile, string workspace)
    {
        if (!enabled)
        {
            return string.Empty;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        writer.npx(stringBuilder, instanceFilePath);
        AppendRule(stringBuilder, rulesFile);
        AppendFileUriRules(stringBuilder, url);
        if ((int)kind >= 7)
        {
            AppendRule(stringBuilder, StringTable.anny(1402850731));
        }
        var options = default(ScriptWriter.ScriptOptions);
        options.nqb = workspace;
        writer.npy(stringBuilder, ref options);
        ScriptWriter.nqa(stringBuilder);
        return stringBuilder.Replace("ENDrule", workspace).Replace("MA304instruction", directory).ToString();
    }

    private static void AppendFileUriRules(System.Text.StringBuilder builder, string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return;
        }
        string text = url;
        if (text.StartsWith("file:///"))
        {
            text = url.Substring(8);
        }
        else
        {
            if (!text.StartsWith("file://"))
            {
                return;
            }
            text = url.Substring(7);
        }
        string path = text.Replace('/', '\\');
        AppendRule(builder, path);
        string normalized = PathNormalizer.oni(path);
        if (path != normalized)
        {
            AppendRule(builder, normalized);
        }
    }

    /// <summary>
    /// Null or whitespace paths add nothing. A trailing backslash is inserted before the marker
    /// unless the directory name already ends with a separator. For example, "C:\a\b.html"
    /// (directory "C:\a") gets "\" added, while "C:\x.txt" (directory "C:\") does not.
    /// </summary>
    private static void AppendRule(System.Text.StringBuilder builder, string path)
    {
        if (!string.IsNullOrWhiteSpace(path))
        {
            string directoryName = System.IO.Path.GetDirectoryName(path);
            bool endsWithSeparator = directoryName != null && directoryName.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString());
            if (endsWithSeparator)
            {
                builder.AppendLine("PAGEBEGINrule" + path + "ENDruleMA304");
            }
            else
            {
                builder.AppendLine("PAGEBEGINrule" + path + "\\ENDruleMA304");
            }
        }
    }

    /// <summary>
    /// Drains pending output under the recentLines lock and then takes entry 0 as the last line. An
    /// exit code of 0, meaning no process or one still running, yields the message with an optional
    /// quoted last line.
    /// </summary>
    private RenderResult CreateFailureResult(string message)
    {
        string lastLine = null;
        lock (recentLines)
        {
            DrainOutput();
            if (recentLines.qxk() > 0)
            {
                lastLine = recentLines[0];
            }
        }
        var result = default(RenderResult);
        uint exitCode = GetExitCode();
        result.ExitCode = exitCode;
        if (exitCode == 0U)
        {
            result.Error = (lastLine == null) ? message : (message + " Last message: \"" + lastLine);
            return result;
        }

        var stringBuilder = new System.Text.StringBuilder(message);
        stringBuilder.Append(' ');
        if (lastLine != null)
        {
            stringBuilder.Append(lastLine).Append(' ');
        }
        // With a nonzero code, a missing name falls back to the number. Otherwise the name is
        // reformatted with underscores as spaces, the first letter upper case and the rest lower
        // case, e.g. "ACCESS_DENIED" becomes "Access denied". A period always ends the text.
        string codeName = AtomText.sad(exitCode);
        if (codeName == null)
        {
            stringBuilder.AppendFormat("Failed with return code {0}.", exitCode);
        }
        else if (codeName.Length > 0)
        {
            char c = codeName[0];
            stringBuilder.Append((c == '_') ? ' ' : char.ToUpperInvariant(c));
            for (int index = 1; index < codeName.Length; index++)
            {
                c = codeName[index];
                stringBuilder.Append((c == '_') ? ' ' : char.ToLowerInvariant(c));
            }
        }
        stringBuilder.Append('.');
        result.Error = stringBuilder.ToString();
        return result;
    }

    /// <summary>
    /// Reads bytes until ReadByte returns -1. At each CR or LF the buffered bytes are decoded as
    /// ASCII and trimmed at the end, and a non-empty line is queued padded to end in two spaces,
    /// after which the buffer is cleared. Exceptions are swallowed, and a partial line stays
    /// buffered for the next call.
    /// </summary>
    private void DrainOutput()
    {
        if (this.process == null)
        {
            return;
        }
        var streamReader = this.process.lgq();
        if (streamReader == null)
        {
            return;
        }
        System.IO.Stream baseStream = streamReader.BaseStream;
        if (baseStream == null)
        {
            return;
        }
        lock (baseStream)
        {
            try
            {
                int c;
                while ((c = baseStream.ReadByte()) != -1)
                {
                    if (c == 10 || c == 13)
                    {
                        string line = System.Text.Encoding.ASCII.GetString(this.lineBuffer.ToArray()).TrimEnd(new char[0]);
                        if (!String.IsNullOrEmpty(line))
                        {
                            this.recentLines.qxj(line.EndsWith("  ") ? line : (line + "  "));
                            this.lineBuffer.Clear();
                        }
                    }
                    this.lineBuffer.Add((byte)c);
                }
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// Returns 0 when there is no process or lgr() is false. Otherwise lgv()'s value is cast to
    /// uint, so -1 becomes 4294967295.
    /// </summary>
    private uint GetExitCode()
    {
        if (this.process == null)
        {
            return 0u;
        }
        if (!this.process.lgr())
        {
            return 0u;
        }
        return (uint)this.process.lgv();
    }

    /// <summary>
    /// Carries either an error with the process exit code or a successful response. IsFatal is true
    /// only for exit code 104, and RenderPdf returns such results instead of throwing.
    /// </summary>
    internal struct RenderResult
    {
        public RenderResult(string error) : this()
        {
            Error = error;
        }

        public bool IsFatal()
        {
            return (this.ExitCode == 104u);
        }

        public RenderResponse Response;
        public uint ExitCode;
        public string Error;
    }
}
