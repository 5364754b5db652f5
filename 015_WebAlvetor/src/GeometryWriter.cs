using System;
using System.Linq;
using System.Text;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable CS0169, CS0414, CS0108, CS0219

/// <summary>
/// Writes geometry data as text.
/// </summary>
internal sealed class GeometryWriter
{
	/// <summary>
	/// Appends the three components separated by single spaces after a fixed prefix; all three use
	/// the same format string, so they are written with identical formatting.
	/// </summary>
	public static void AppendVector3(Vector3D obj, StringBuilder sb)
	{
		sb.Append(StringTable.Get(1990198829)).Append(obj.X.ToString(StringTable.Get(1990198838))).Append(' ').Append(obj.Y.ToString(StringTable.Get(1990198838))).Append(' ').Append(obj.Z.ToString(StringTable.Get(1990198838)));
	}

	public static void AppendVector2(Size2D obj, StringBuilder sb)
	{
		sb.Append(StringTable.Get(1990198842)).Append(obj.Width.ToString(StringTable.Get(1990198860))).Append(' ').Append(obj.Height.ToString(StringTable.Get(1990198860)));
	}

	/// <summary>
	/// Returns false and appends nothing when there are no points or no indexes, so a caller can
	/// skip the section without cleaning up partial output.
	/// </summary>
	public static bool WritePoints(UnitNode ms, StringBuilder sb, string perSectionComment, string perDataComment, int iFromIndexBase)
	{
		if (ms.Points.Count == 0 || ms.Indexes.Count == 0)
		{
			return false;
		}
		sb.Append(StringTable.Get(1990198867)).Append(ms.Points.Count).Append('\n');
		for (int i = 0; i < ms.Points.Count; i++)
		{
			AppendVector3(ms.Points[i], sb);
			sb.Append('\n');
		}
		// Output indexes are one-based and offset by the count already written; for example,
		// iFromIndexBase 10 turns stored index 0 into 11.
		int estimatedOutputBase = 1 + iFromIndexBase;
		sb.Append(StringTable.Get(1990198893)).Append(StringTable.Get(1990198910)).Append(perSectionComment).Append('\n').Append(StringTable.Get(1990198919)).Append(perDataComment).Append('\n');
		// One line is written per index, each naming a single point.
		for (int j = 0; j < ms.Indexes.Count; j++)
		{
			sb.Append(StringTable.Get(1990198933)).Append(ms.Indexes[j] + estimatedOutputBase).Append('\n');
		}
		return true;
	}

	/// <summary>
	/// Indexes are read as pairs, one pair per edge. An odd count reads one past the end on the
	/// last pair.
	/// </summary>
	public static bool WriteEdges(FixedLayoutElement ds, StringBuilder sb, string perSectionComment, string perDataComment, int iFromIndexBase)
	{
		if (ds.Points.Count == 0 || ds.Indexes.Count == 0)
		{
			return false;
		}
		sb.Append(StringTable.Get(1990198867)).Append(ds.Points.Count).Append('\n');
		for (int i = 0; i < ds.Points.Count; i++)
		{
			AppendVector3(ds.Points[i], sb);
			sb.Append('\n');
		}
		int estimatedOutputBase = 1 + iFromIndexBase;
		sb.Append(StringTable.Get(1990198942)).Append(StringTable.Get(1990198910)).Append(perSectionComment).Append('\n').Append(StringTable.Get(1990198919)).Append(perDataComment).Append('\n');
		// Steps by two so that each line names a start and an end point.
		for (int j = 0; j < ds.Indexes.Count; j += 2)
		{
			sb.Append(StringTable.Get(1990198958)).Append(ds.Indexes[j] + estimatedOutputBase).Append(' ').Append(ds.Indexes[j + 1] + estimatedOutputBase).Append('\n');
		}
		return true;
	}

	/// <summary>
	/// Points are written first, then texture points if there are any, then faces built from
	/// consecutive index triples.
	/// </summary>
	public static bool WriteFaces(NormalGenerator ps, StringBuilder sb, string perSectionComment, string perDataComment, int iFromIndexBase, int iFromUVIndexBase)
	{
		// guard against no vertex data
		if (ps.Points.Count == 0 || ps.Indexes.Count == 0)
			return false;

		sb.Append(StringTable.Get(1990198867)).Append(ps.Points.Count).Append('\n');
		for (int i = 0; i < ps.Points.Count; i++)
		{
			AppendVector3(ps.Points[i], sb);
			sb.Append('\n');
		}
		// UV data is paired with a vertex only when texture points exist. Otherwise faces carry
		// plain vertex indexes.
		bool bHasUVSite = false;
		if (ps.TexturePoints.Count > 0)
		{
			bHasUVSite = true;
			sb.Append(StringTable.Get(1990198967)).Append(ps.TexturePoints.Count).Append('\n');
			for (int j = 0; j < ps.TexturePoints.Count; j++)
			{
				AppendVector2(ps.TexturePoints[j], sb);
				sb.Append('\n');
			}
		}
		// The vertex and UV offsets are separate because earlier sections may have written
		// different numbers of points and texture points.
		int estimatedOutputBase = 1 + iFromIndexBase;
		int estimatedOutputUVBase = 1 + iFromUVIndexBase;
		sb.Append(StringTable.Get(1990198997)).Append(StringTable.Get(1990198910)).Append(perSectionComment).Append('\n').Append(StringTable.Get(1990198919)).Append(perDataComment).Append('\n');
		// r counts position within the current triple (0, 1, 2). The prefix is written at 0 and
		// the newline after 2, so indexes 0..5 give two face lines.
		int r = 0;
		for (int k = 0; k < ps.Indexes.Count; k++)
		{
			if (r == 0)
			{
				sb.Append(StringTable.Get(1990199013));
			}
			if (bHasUVSite)
			{
				// The same stored index selects both the vertex and the texture point, each
				// shifted by its own base.
				sb.Append(ps.Indexes[k] + estimatedOutputBase).Append('/').Append(ps.Indexes[k] + estimatedOutputUVBase)
					.Append(' ');
			}
			else
			{
				sb.Append(ps.Indexes[k] + estimatedOutputBase).Append(' ');
			}
			if (r == 2)
			{
				sb.Append('\n');
			}
			r++;
			if (r > 2)
			{
				r = 0;
			}
		}
		return true;
	}

	/// <summary>
	/// Dispatches on the reported source kind and casts to the matching concrete type. Any other
	/// kind throws instead of writing nothing.
	/// </summary>
	public static bool WriteGeometry(Geometry obj, StringBuilder sb, string perSectionComment, string perDataComment, int iFromIndexBase, int iFromUVIndexBase)
	{
		switch (obj.GetSource())
		{
			case NativeInvoker2.Source.Points:
				return WritePoints((UnitNode)obj, sb, perSectionComment, perDataComment, iFromIndexBase);
			case NativeInvoker2.Source.Edges:
				return WriteEdges((FixedLayoutElement)obj, sb, perSectionComment, perDataComment, iFromIndexBase);
			case NativeInvoker2.Source.Faces:
				return WriteFaces((NormalGenerator)obj, sb, perSectionComment, perDataComment, iFromIndexBase, iFromUVIndexBase);
			default:
				throw new PathException(StringTable.Get(1990199022));
		}
	}

	/// <summary>
	/// Writes a named block whose colour components and intensity share one numeric format. The
	/// closing text is always appended, so the block is complete.
	/// </summary>
	public static void AppendCameraBlock(StringBuilder result, string lightName, ColorValue direction, double intensity)
	{
		result.Append(StringTable.Get(1990198564)).Append(lightName).Append('\n').Append(StringTable.Get(1990198570)).Append(StringTable.Get(1990198585)).Append(StringTable.Get(1990198615)).Append(direction.Red.ToString(StringTable.Get(1990198838))).Append(' ').Append(direction.Green.ToString(StringTable.Get(1990198838))).Append(' ')
			.Append(direction.Blue.ToString(StringTable.Get(1990198838)))
			.Append('\n')
			.Append(StringTable.Get(1990198617))
			.Append(StringTable.Get(1990198647))
			.Append(intensity.ToString(StringTable.Get(1990198838)))
			.Append('\n')
			.Append(StringTable.Get(1990198648));
	}

	/// <summary>
	/// Like AppendCameraBlock, but it references another light by name instead of writing a colour.
	/// </summary>
	public static void AppendLinkBlock(StringBuilder result, string lightName, string pointLight, double intensity)
	{
		result.Append(StringTable.Get(1990198564)).Append(lightName).Append('\n').Append(StringTable.Get(1990198570)).Append(StringTable.Get(1990198585)).Append(StringTable.Get(1990198664)).Append(StringTable.Get(1990198617)).Append(StringTable.Get(1990198694)).Append(pointLight)
			.Append('\n')
			.Append(StringTable.Get(1990198647))
			.Append(intensity.ToString(StringTable.Get(1990198838)))
			.Append('\n')
			.Append(StringTable.Get(1990198648));
	}
}
