/*
 * Holds an action type the engine does not run, along with its raw parameter bytes. ToString and
 * Execute both list those bytes through AppendParameters, and Execute returns the listing inside a
 * syntax error.
 */
using System.Text;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents an unsupported ActionScript operation that takes parameters.
	/// </summary>
	sealed class SwfParameterAction : SwfGenericAction
	{
		public byte[] Parameters;

		public SwfParameterAction(SwfActionType actionType)
			: base(actionType)
		{ }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(avt.ugq(1274229446));
			AppendParameters(sb);

			return sb.ToString();
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			StringBuilder builder = new StringBuilder(avt.ugq(1274229152));
			builder.AppendLine(ActionType.ToString()).Append(
				avt.ugq(1274229288));
			AppendParameters(builder);
			return context.NewSyntaxError(false, builder.ToString());
		}

		void AppendParameters(StringBuilder builder)
		{
			// Bytes are written in rows of 16, at most four rows. For example, 20 bytes give 16 on
			// one line, then a break indented by 12 spaces, then the 4 remaining bytes and a
			// closing '.'.
			if (Parameters.Length > 0)
			{
				for (int i = 0; i < 4; i++)
				{
					builder.Append(Parameters[i * 16].ToString(avt.ugq(1274199852)));

					for (int j = 1; j < 16; j++)
					{
						if (i * 16 + j >= Parameters.Length)
						{
							builder.Append('.');
							return;
						}

						builder.Append(' ').Append(
							Parameters[i * 16 + j].ToString(avt.ugq(1274199852)));
					}
					if ((i + 1) * 16 >= Parameters.Length)
					{
						builder.Append('.');
						return;
					}

					builder.AppendLine().Append(' ', 12);
				}

				// This line is reached only when there are more than 64 bytes, and bytes past the
				// 64th are not listed.
				builder.Append((Parameters.Length >= 64) ? avt.ugq(1274229271) : avt.ugq(1274211587));
			}
			else
				builder.Append(avt.ugq(1274229275));
		}
	}
}
