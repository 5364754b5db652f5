/*
 * Collects errors reported from native code per thread and turns them into exceptions. Begin saves
 * the thread's suppression flag and sets it. Report then either throws at once when not
 * suppressed, or records the message, code and any chained exception. End restores the saved flag
 * and throws whatever was recorded. Because the state is thread-static, a Begin and its End must
 * run on the same thread.
 */
#define NONWINDOWS

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;
using int32 = System.Int32;

internal partial struct ErrorTrap {
    private struct ErrorState {
        public bool isSuppressed;
        public bool hasError;
        public string errorMessage;
        public int32 errorCode;
        public Exception errorException;

        public void Clear() {
            hasError = false;
            errorMessage = null;
            errorCode = 0;
            errorException = null;
        }

        public Exception CreateException(CallOutcome outcome) {
            IGException.dka settings = new IGException.dka { akfh = outcome == CallOutcome.PassThrough };
            // The message falls back from the stored message, to the stored exception's message,
            // to a resource string.
            return settings.akfk(errorMessage ?? errorException?.Message ?? ResourceStrings.kbv(-1749220779), errorCode, errorException);
        }

        /// <summary>
        /// A caller message takes precedence, but the stored code wins whenever a stored message
        /// exists, and that stored error then becomes the inner exception. For example, message A
        /// with code 5 against stored B with code 7 gives A with code 7 and inner B.
        /// </summary>
        public Exception CreateException(string message, int32 code, CallOutcome outcome) {
            IGException.dka settings = new IGException.dka { akfh = outcome == CallOutcome.PassThrough };
            return settings.akfk(message ?? errorMessage ?? errorException?.Message ?? ResourceStrings.kbv(-1749220779), errorMessage != null ? errorCode : code, message != null && errorMessage != null ? CreateException(outcome) : errorException);
        }
    }

    internal delegate void ErrorHandler([MarshalAs(UnmanagedType.LPWStr)] string message, int32 code, int32 flags, nint context);

    public bool wasEnabled;

    [ThreadStatic]
    private static ErrorState state;

    public ErrorTrap(bool unused) {
        // Saving the previous flag lets End restore it, so traps can nest.
        wasEnabled = state.isSuppressed;
        state.isSuppressed = true;
    }

    public static ErrorTrap Begin() {
        return new ErrorTrap(false);
    }

    /// <summary>
    /// With NONWINDOWS defined here, calls made in this file, such as those from End&lt;T&gt; and
    /// PassThrough, are kept. Calls from files that do not define it are dropped under Conditional.
    /// </summary>
    [Conditional("NONWINDOWS")]
    public void End(CallOutcome outcome) {
        state.isSuppressed = wasEnabled;
        if (state.hasError) {
            ErrorState pending = state;
            // Clearing before throwing keeps a later End on this thread from throwing the same
            // error again.
            state.Clear();
            throw pending.CreateException(outcome);
        }
    }

    public T End<T>(T value) {
        End(CallOutcome.Default);
        return value;
    }

    public T PassThrough<T>(T value) {
        End(CallOutcome.PassThrough);
        return value;
    }

    internal static bool TryCaptureError(IGException error) {
        bool captured = aiv.ntk(0);
        if (captured) {
            state.errorException = error;
        }
        return captured;
    }

    internal static void Report(string message, int32 code, int32 flags, nint context) {
        // A non-zero context points at a callback target. The pending message replaces the
        // incoming one, and the state is cleared before the callback runs.
        if (context != nint.Zero) {
            rk target = new rk(MediaWriter.jdr(context));
            nint argument = target.irm == nint.Zero ? nint.Zero : MediaWriter.jdr(context, Marshal.SizeOf(typeof(nint)));
            string pendingMessage = target.irm != nint.Zero ? (state.errorMessage ?? state.errorException?.Message) : null;

            message = pendingMessage;
            state.Clear();
            if (target.irm != nint.Zero) {
                try {
                    NativeHandle2.akph(target, argument, message);
                }
                catch (IGException ex) {
                    if (!TryCaptureError(ex)) {
                        throw;
                    }
                }
            }
        }
        else {
            // The sign bit asks for any stored exception to be dropped, and the bit is then
            // removed from flags.
            if ((flags & (-2147483648)) != 0) {
                flags &= 0x7fffffff;
                state.errorException = null; // wipe any current error message
            }

            if (!state.isSuppressed) {
                ErrorState pending = state;
                state.Clear();
                throw pending.CreateException(message, code, CallOutcome.Default);
            }

            // When suppressed with a message already pending, that message becomes an exception
            // that the new one chains. If building it throws and TryCaptureError takes the
            // exception, the old state is restored and the new message is dropped.
            if (state.errorMessage != null) {
                ErrorState pending = state;
                state.Clear();
                try {
                    state.errorException = pending.CreateException(CallOutcome.Default);
                }
                catch (IGException ex) {
                    if (!TryCaptureError(ex)) {
                        throw;
                    }
                    state = pending;
                    return;
                }
            }

            state.hasError = message != null || state.errorException != null;
            state.errorMessage = message;
            state.errorCode = code;
        }
    }
}
