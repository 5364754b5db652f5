/*
 * Pops a string and pushes the numeric code of its first character, or NaN if the string is empty.
 * Execute only forwards to the static ExecuteStatic.
 */
using System.Runtime.CompilerServices;
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCharToAsciiAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274242762);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.CharToAscii;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			return SwfCharToAsciiAction.ExecuteStatic(context);
		}
		public static SwfData ExecuteStatic(SwfContext context)
		{
			string s;
			SwfData d = context.PopString(out s);
			if (d != null)
			{
				return context.PushUndefinedIfSilent(d);
			}
			if (s.Length <= 0)
			{
				return context.PushNaN();
			}
			// For example, "Ab" pushes 65; s[0] is a UTF-16 unit, so for a surrogate pair only the
			// high surrogate is pushed.
			return context.Push((int)s[0]);
		}
	}
}
