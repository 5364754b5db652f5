/*
 * Static helpers around ScriptHost. They test whether script support exists, recognise a fixed set
 * of keys, and run a script method that writes a file. WriteFile runs callers one at a time under
 * a lock on the ScriptHost type, clears the target path, sets a message prefix on the host and
 * runs the script. Every failure leaves as an IGException, and WrapException unwraps reflection
 * exceptions to reach an inner IGException.
 */
using System;
using System.IO;
using System.Reflection;
using WebAlvetor.ImageGlue.Internal;

/// <exclude/>
internal static class ImageFileHelper {

	/// <exclude/>
	public static bool IsAvailable() {
		// A host is built with default CacheSettings and disposed right away, only to ask whether
		// script support exists.
		using (ScriptHost host = new ScriptHost(new CacheSettings())) {
			return host.HasScriptSupport();
		}
	}

	/// <exclude/>
	public static bool IsKnownKey(string key) {
		if (key == null) {
			return false;
		}
		// Branching on length, then on one character (the third for length 3, the first for length
		// 4), leaves at most four ordinal, case-sensitive comparisons. Any other length, including
		// empty, returns false.
		switch (key.Length) {
			case 3:
				switch (key[2]) {
					case 'c':
						if (string.Equals(key, StringTable.adwg(1990204472), StringComparison.Ordinal)) {
							return true;
						}
						break;
					case 's':
						if (string.Equals(key, StringTable.adwg(1990204565), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990318609), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990202133), StringComparison.Ordinal)
						) {
							return true;
						}
						break;
					case 't':
						if (string.Equals(key, StringTable.adwg(1990204575), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990318619), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990204665), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990202115), StringComparison.Ordinal)
						) {
							return true;
						}
						break;
					case 'f':
						if (string.Equals(key, StringTable.adwg(1990204500), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990318637), StringComparison.Ordinal)
						) {
							return true;
						}
						break;
					case 'd':
						if (string.Equals(key, StringTable.adwg(1990318647), StringComparison.Ordinal)) {
							return true;
						}
						break;
					case '1':
						if (string.Equals(key, StringTable.adwg(1990318649), StringComparison.Ordinal)) {
							return true;
						}
						break;
					case 'p':
						if (string.Equals(key, StringTable.adwg(1990318659), StringComparison.Ordinal)
							|| string.Equals(key, StringTable.adwg(1990318677), StringComparison.Ordinal)
						) {
							return true;
						}
						break;
				}
				break;
			case 4:
				switch (key[0]) {
					case 'd':
						if (string.Equals(key, StringTable.adwg(1990642470), StringComparison.Ordinal)) {
							return true;
						}
						break;
					case 'x':
						if (string.Equals(key, StringTable.adwg(1990204510), StringComparison.Ordinal)) {
							return true;
						}
						break;
					case 'p':
						if (string.Equals(key, StringTable.adwg(1990204577), StringComparison.Ordinal)) {
							return true;
						}
						break;
				}
				break;
		}

		return false;
	}

	internal static void WriteFile(string source, TempFile file, CacheSettings settings) {
		// Locking on the ScriptHost type makes every WriteFile call in the process run in turn.
		lock (typeof(ScriptHost)) {
			using (ScriptHost host = new ScriptHost(settings)) {
				if (!host.HasScriptSupport()) {
					throw IGException.Create(StringTable.adwg(1990318687)
					);
				}
				// The stream is opened and closed at once, and any file already at the path is
				// then deleted, so the script method starts with no file there.
				using (FileStream stream = file.GetStream()) {
					;
				}
				if (File.Exists(file.GetPath())) {
					File.Delete(file.GetPath());
				}
				host.SetPrefix(StringTable.adwg(1990318715));
				try {
					host.RunScriptMethod(source, file.GetPath());
				} catch (Exception ex) {
					// An IGException whose message already begins with the prefix is rethrown as
					// it is, keeping its stack and avoiding a second prefix. Every other exception
					// goes through WrapException.
					if (ex is IGException && ex.Message.StartsWith(StringTable.adwg(1990318715), StringComparison.Ordinal)) {
						throw;
					}
					throw WrapException(StringTable.adwg(1990318773), StringTable.adwg(1990318715), ex);
				}
			}
		}
	}

	public static Exception WrapException(string message, string prefix, Exception error) {
		IGException igError = error as IGException;
		// Only reflection invocation wrappers are peeled, and only one level. The inner exception
		// replaces the wrapper even when it is not an IGException, so the final wrap then carries
		// the inner exception.
		if (igError == null && error.InnerException != null) {
			if (error is TargetInvocationException || error is TargetParameterCountException || error is TargetException) {
				error = error.InnerException;
				igError = error as IGException;
			}
		}
		if (igError != null) {
			// The prefix is put before the IGException's message, and its HResult and inner
			// exception are kept; a message "X" becomes the prefix followed by "X".
			return IGException.Create(prefix + igError.Message, igError.HResult, igError.InnerException);
		}

		return IGException.Create(message, error);
	}
}
