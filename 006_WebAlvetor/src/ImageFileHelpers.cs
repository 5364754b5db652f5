/*
 * Copies files through a ScriptHost under a process-wide lock and turns failures into IGException
 * with a resolved message prefix. It also reports whether the host is available and matches format
 * names against resource string ids.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Reflection;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

#nullable enable

internal static class ImageFileHelpers
{
	/// <summary>
	/// These ids are passed to ManifestStrings.ResolveString, and IsKnownFormatName compares the
	/// resolved strings rather than the numbers.
	/// </summary>
	private static readonly int[] KnownFormatIds =
	{
		-42300138,
		-42299973,
		-42251457,
		-42302917,
		-42299983,
		-42251467,
		-42299945,
		-42302931,
		-42300038,
		-42251517,
		-42251495,
		-42251497,
		-42251411,
		-42251397,
		-42182136,
		-42300048,
		-42300017,
	};

	public static bool CheckWriteAccess() {
		using ScriptHost host = new(new SessionOptions());
		return host.IsAvailable();
	}

	public static bool IsKnownFormatName(string? strType)
	{
		if (strType == null)
			return false;
		foreach (int id in KnownFormatIds)
		{
			if (strType == ManifestStrings.ResolveString(id))
				return true;
		}
		return false;
	}

	// The first argument is a file name, not file data!
	internal static void SaveImageFile(string strSourcePath, TempFile output, SessionOptions config)
	{
		// Locking on the ScriptHost type object serializes every call to this method within the
		// process.
		lock (typeof(ScriptHost))
		{
			using ScriptHost host = new(config);
			if (!host.IsAvailable())
				throw IGException.Create(ManifestStrings.ResolveString(-42251407));

			// Opening and disposing the output, then deleting any file at its path, leaves that
			// path free for ExecuteCopy.
			using (output.Open()) { }

			if (File.Exists(output.GetPath()))
				File.Delete(output.GetPath());

			host.SetPrefix(ManifestStrings.ResolveString(-42251435));
			try
			{
				host.ExecuteCopy(strSourcePath, output.GetPath());
			}
			catch (Exception ex)
			{
				// Errors that already carry the prefix are rethrown unchanged, so the prefix is
				// never added twice.
				if (ex is IGException && ex.Message.StartsWith(ManifestStrings.ResolveString(-42251435), StringComparison.Ordinal))
					throw;
				else
					throw WrapException(ManifestStrings.ResolveString(-42251365), ManifestStrings.ResolveString(-42251435), ex);
			}
		}
	}

	public static Exception WrapException(string generalMessage, string specificMessage, Exception e)
	{
		IGException? igException = e as IGException;
		if (igException == null)
		{
			if (e.InnerException != null)
			{
				// Reflection wrappers are unwrapped one level. If the inner exception is not an
				// IGException, the general message wraps that inner exception.
				if (e is TargetInvocationException || e is TargetParameterCountException || e is TargetException)
				{
					e = e.InnerException;
					igException = e as IGException;
				}
			}
		}
		if (igException != null)
			return IGException.Create(specificMessage + igException.Message, igException.HResult, igException.InnerException);
		else
			return IGException.Create(generalMessage, e);
	}
}
