/*
 * Emits source text for a TriangleSet_Test shader that uses only the Position attribute and no
 * uniforms. Both overrides append to the caller's StringBuilder and use the IndentWriter passed by
 * read-only reference.
 */
using System.Text;

internal sealed class TriangleSetTextWriter : ShaderBuilderBase
{
	public TriangleSetTextWriter(ShaderBuilderBase.ShaderFeatures features)
		: base(ShaderProgramKind.TriangleSet_Test, MeshAttributes.Position, MeshUniforms.None, features)
	{
	}

	public override void WriteDeclarations(StringBuilder sb, in IndentWriter state)
	{
		// Every line starts with state.oca() and ends with state.obr, and a doubled obr separates
		// groups.
		sb.Append(state.oca()).Append(StringTable.adwg(1990368260)).Append(state.obr)
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368283)).Append(StringTable.adwg(1990368305))
			.Append(';')
			.Append(state.obr)
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368377))
			.Append(';')
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368395))
			.Append(';')
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368420))
			.Append(';')
			.Append(state.obr)
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368465)).Append(state.obr);
		// obx(1, '{') opens the one block and oby(1, '}') below closes it.
		sb.Append(state.obx(1, '{'));
		// Joins the three names declared just above with the same separator string, in reverse
		// declaration order.
		sb.Append(state.oca()).Append(StringTable.adwg(1990368506)).Append(StringTable.adwg(1990368420))
			.Append(StringTable.adwg(1990365972))
			.Append(StringTable.adwg(1990368395))
			.Append(StringTable.adwg(1990365972))
			.Append(StringTable.adwg(1990368377))
			.Append(';')
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990365982)).Append(StringTable.adwg(1990368305))
			.Append(StringTable.adwg(1990366014))
			.Append(state.obr);
		sb.Append(state.oby(1, '}'));
	}

	/// <summary>
	/// Repeats the opening line and block header of WriteDeclarations, with a single-line body.
	/// </summary>
	public override void WriteMain(StringBuilder sb, in IndentWriter state)
	{
		sb.Append(state.oca()).Append(StringTable.adwg(1990368260)).Append(state.obr)
			.Append(state.obr);
		sb.Append(state.oca()).Append(StringTable.adwg(1990368465)).Append(state.obr);
		sb.Append(state.obx(1, '{'));
		sb.Append(state.oca()).Append(StringTable.adwg(1990366060)).Append(state.obr);
		sb.Append(state.oby(1, '}'));
	}
}
