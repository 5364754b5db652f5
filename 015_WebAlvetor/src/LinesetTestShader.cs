/*
 * Builds the text of the lineset test shader program into a StringBuilder. The constructor
 * registers the program kind with only the position mesh attribute and default uniforms.
 * WriteDeclarations emits the declaration section and WriteMain the entry section. Every emitted
 * line starts with writer.oca() and ends with writer.obr, and each block is opened with obx(1,
 * '{') and closed with oby(1, '}').
 */
using System.Text;

internal sealed class LinesetTestShader : ShaderBuilderBase
{
	public LinesetTestShader(ShaderFeatures features)
		: base(ShaderProgramKind.Lineset_Test, MeshAttributes.Position, default(MeshUniforms), features)
	{
	}

	public override void WriteDeclarations(StringBuilder builder, in IndentWriter writer)
	{
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368260)).Append(writer.obr).Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368283)).Append(StringTable.adwg(1990368305)).Append(';')
			.Append(writer.obr)
			.Append(writer.obr);
		// These three lines share one prefix entry with different name entries. The first
		// statement inside the block below reuses those names in reverse order, joined by entry
		// 1990365972.
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368377)).Append(';')
			.Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368395)).Append(';')
			.Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368365)).Append(StringTable.adwg(1990368420)).Append(';')
			.Append(writer.obr)
			.Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368465)).Append(writer.obr);
		builder.Append(writer.obx(1, '{'));
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368506)).Append(StringTable.adwg(1990368420))
			.Append(StringTable.adwg(1990365972))
			.Append(StringTable.adwg(1990368395))
			.Append(StringTable.adwg(1990365972))
			.Append(StringTable.adwg(1990368377))
			.Append(';')
			.Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990365982)).Append(StringTable.adwg(1990368305))
			.Append(StringTable.adwg(1990366014))
			.Append(writer.obr);
		builder.Append(writer.oby(1, '}'));
	}

	public override void WriteMain(StringBuilder builder, in IndentWriter writer)
	{
		// Repeats the first line and block header of WriteDeclarations but puts a single statement
		// inside the block.
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368260)).Append(writer.obr).Append(writer.obr);
		builder.Append(writer.oca()).Append(StringTable.adwg(1990368465)).Append(writer.obr);
		builder.Append(writer.obx(1, '{'));
		builder.Append(writer.oca()).Append(StringTable.adwg(1990366060)).Append(writer.obr);
		builder.Append(writer.oby(1, '}'));
	}
}
