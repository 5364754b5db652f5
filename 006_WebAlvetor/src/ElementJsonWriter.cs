/*
 * Serializes mesh data and tiled image caches as JSON-style text into a StringBuilder. GetModeName
 * maps a StringId to the key text of each list. The list helpers write an indented quoted key
 * followed by a resolved opening string, then the items separated by commas, then a closing
 * bracket. The small wrappers only choose which MeshDataBuilder list goes under which key.
 * AppendProxyList walks a CacheStore and calls AppendProxyEntry for each item, which writes the
 * item number, padded size and base64 image data of that encoder.
 */
using System.Collections.Generic;
using System.Text;

static partial class ElementJsonWriter
{
	public static string GetModeName(StringId mode)
	{
		// Modes not listed below keep this default text.
		string t = ManifestStrings.ResolveString(-42281972);
		switch (mode)
		{
			case StringId.Mesh:
				t = ManifestStrings.ResolveString(-42043153);
				break;
			case StringId.Name:
				t = ManifestStrings.ResolveString(-42055422);
				break;
			case StringId.Material:
				t = ManifestStrings.ResolveString(-42287269);
				break;
			case StringId.Transform:
				t = ManifestStrings.ResolveString(-42287276);
				break;
			case StringId.Bounds:
				t = ManifestStrings.ResolveString(-42287193);
				break;
			case StringId.Vertices:
				t = ManifestStrings.ResolveString(-42287178);
				break;
			case StringId.Positions:
				t = ManifestStrings.ResolveString(-42287232);
				break;
			case StringId.PositionIndices:
				t = ManifestStrings.ResolveString(-42287216);
				break;
			case StringId.Faces:
				t = ManifestStrings.ResolveString(-42287134);
				break;
			case StringId.FaceIndices:
				t = ManifestStrings.ResolveString(-42287105);
				break;
			case StringId.Colors:
				t = ManifestStrings.ResolveString(-42287166);
				break;
			case StringId.ColorIndices:
				t = ManifestStrings.ResolveString(-42287146);
				break;
			case StringId.ColorSecondaries:
				t = ManifestStrings.ResolveString(-42288069);
				break;
			case StringId.Normals:
				t = ManifestStrings.ResolveString(-42288115);
				break;
			case StringId.PerMeshNormals:
				t = ManifestStrings.ResolveString(-42288099);
				break;
			case StringId.NormalIndices:
				t = ManifestStrings.ResolveString(-42288017);
				break;
			case StringId.TexCoordIndices:
				t = ManifestStrings.ResolveString(-42288004);
				break;
			case StringId.TexCoords:
				t = ManifestStrings.ResolveString(-42288064);
				break;
			case StringId.TexCoordSecondaries:
				t = ManifestStrings.ResolveString(-42288045);
				break;
			case StringId.Tangents:
				t = ManifestStrings.ResolveString(-42287968);
				break;
		}
		return t;
	}

	/// <summary>
	/// Each coordinate uses the same format string, and the parts are joined by commas with no
	/// spaces, giving x,y,z.
	/// </summary>
	public static void AppendPoint(Vector3D point, StringBuilder sb)
	{
		sb.Append(point.X.ToString(ManifestStrings.ResolveString(-42287949))).Append(',').Append(point.Y.ToString(ManifestStrings.ResolveString(-42287949))).Append(',').Append(point.Z.ToString(ManifestStrings.ResolveString(-42287949)));
	}

	/// <summary>
	/// Writes the three color channels and then the alpha channel unless omitAlpha is set. Channels
	/// 10, 20, 30, 255 give 10,20,30,255, or 10,20,30 with omitAlpha.
	/// </summary>
	public static void AppendBounds(ColorRgba color, StringBuilder sb, bool omitAlpha)
	{
		sb.Append(color.Red).Append(',').Append(color.Green).Append(',').Append(color.Blue);
		if (!omitAlpha)
			sb.Append(',').Append(color.Alpha);
	}

	public static void AppendPair(Vector22 pair, StringBuilder sb)
	{
		sb.Append(pair.X).Append(',').Append(pair.Y);
	}

	/// <summary>
	/// A comma is written only between items, so three points yield p0,p1,p2 with no trailing comma
	/// before the closing bracket. An empty list yields just the key prefix and the bracket.
	/// </summary>
	public static void AppendPointList(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent, List<Vector3D> points, StringId id)
	{
		sb.Append(indent.GetIndent()).Append('"').Append(GetModeName(id)).Append(ManifestStrings.ResolveString(-42287985));
		for (int j = 0; j < points.Count; j++)
		{
			AppendPoint(points[j], sb);
			if (j + 1 < points.Count)
				sb.Append(',');
		}
		sb.Append(']');
	}

	public static void AppendAbkaPoints(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPointList(mesh, sb, in indent, mesh.positions, StringId.Positions);
	}

	/// <summary>
	/// Writes position indices under their key in the same comma-separated form as AppendPointList.
	/// </summary>
	public static void AppendIntegerList(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		sb.Append(indent.GetIndent()).Append('"').Append(GetModeName(StringId.PositionIndices)).Append(ManifestStrings.ResolveString(-42287985));
		for (int i = 0; i < mesh.positionIndices.Count; i++)
		{
			sb.Append(mesh.positionIndices[i]);
			if (i + 1 < mesh.positionIndices.Count)
				sb.Append(',');
		}
		sb.Append(']');
	}

	public static void AppendKindPoints(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPointList(mesh, sb, in indent, mesh.perMeshNormals, StringId.PerMeshNormals);
	}

	public static void AppendKindQueue(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPointList(mesh, sb, in indent, mesh.texCoords, StringId.TexCoords);
	}

	public static void AppendKindRoute(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPointList(mesh, sb, in indent, mesh.texCoordSecondaries, StringId.TexCoordSecondaries);
	}

	public static void AppendRectList(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		sb.Append(indent.GetIndent()).Append('"').Append(GetModeName(StringId.Faces)).Append(ManifestStrings.ResolveString(-42287985));
		// A null faces list is written as an empty list: key prefix and closing bracket only.
		if (mesh.faces != null)
			for (int i = 0; i < mesh.faces.Count; i++)
			{
				// Faces are written with alpha, so each one contributes four comma-joined numbers.
				AppendBounds(mesh.faces[i], sb, false);
				if (i + 1 < mesh.faces.Count)
					sb.Append(',');
			}
		sb.Append(']');
	}

	public static void AppendHandleList(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		sb.Append(indent.GetIndent()).Append('"').Append(GetModeName(StringId.FaceIndices)).Append(ManifestStrings.ResolveString(-42287985));
		// Null face indices also produce an empty list.
		if (mesh.faceIndices != null)
			for (int i = 0; i < mesh.faceIndices.Count; i++)
			{
				sb.Append(mesh.faceIndices[i]);
				if (i + 1 < mesh.faceIndices.Count)
					sb.Append(',');
			}
		sb.Append(']');
	}

	public static void AppendPairList(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent, List<Vector22> pairs, StringId id)
	{
		sb.Append(indent.GetIndent()).Append('"').Append(GetModeName(id)).Append(ManifestStrings.ResolveString(-42287985));
		// Null pairs give an empty list, and each pair is written as x,y.
		if (pairs != null)
			for (int j = 0; j < pairs.Count; j++)
			{
				AppendPair(pairs[j], sb);
				if (j + 1 < pairs.Count)
					sb.Append(',');
			}
		sb.Append(']');
	}

	public static void AppendIssuePairs(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPairList(mesh, sb, in indent, mesh.colors, StringId.Colors);
	}

	public static void AppendOffsetPairs(MeshDataBuilder mesh, StringBuilder sb, in Indenter indent)
	{
		AppendPairList(mesh, sb, in indent, mesh.colorSecondaries, StringId.ColorSecondaries);
	}

	/// <summary>
	/// Rejects a negative item number or a null encoder with CacheException before anything is
	/// written. It then writes an opening brace line and indented lines for the item number, padded
	/// width, padded height and base64 image data, each followed by name. A closing brace line ends
	/// the entry.
	/// </summary>
	public static void AppendProxyEntry<ProxyFactoryT, PathT>(TiledImageEncoder<ProxyFactoryT, PathT> encoder, in ImageOutput.ExportOptions options, ImageFormat2 format, StringBuilder returnSb, in Indenter indent, int itemNum, string name)
		where ProxyFactoryT : PdfImageSupport.ICodec<ProxyFactoryT, PathT>, new()
	{
		if (itemNum < 0)
			throw new CacheException(ManifestStrings.ResolveString(-42287974));
		if (encoder == null)
			throw new CacheException(ManifestStrings.ResolveString(-42287935));

		returnSb.Append(indent.BulletLine(1, '{'));
		returnSb.Append(indent.GetIndent())
		.Append(ManifestStrings.ResolveString(-42287862))
		.Append(itemNum)
		.Append(ManifestStrings.ResolveString(-42287854))
		.Append(name)
		.Append(indent.GetIndent())
		.Append(ManifestStrings.ResolveString(-42287765))
		.Append(encoder.GetPaddedWidth())
		.Append(',')
		.Append(name)
		.Append(indent.GetIndent())
		.Append(ManifestStrings.ResolveString(-42287749))
		.Append(encoder.GetPaddedHeight())
		.Append(',')
		.Append(name)
		.Append(indent.GetIndent())
		.Append(ManifestStrings.ResolveString(-42287800))
		.Append(encoder.EncodeToBase64(true, in options, format)).Append('"').Append(name);
		returnSb.Append(indent.ItemText(0, '}'));
	}

	/// <summary>
	/// Wraps the entries in a brace-enclosed block that holds a bracketed list. The indenter is
	/// deepened by depth only when depth is between 1 and 15; zero, negative or larger depths keep
	/// the base indentation.
	/// </summary>
	public static void AppendProxyList<ProxyFactoryT, PathT>(CacheStore<ProxyFactoryT, PathT> array, in ImageOutput.ExportOptions options, ImageFormat2 format, StringBuilder returnSb, string name, int depth)
		where ProxyFactoryT : PdfImageSupport.ICodec<ProxyFactoryT, PathT>, new()
	{
		Indenter indent = new Indenter(name, 4);
		if (depth > 0 && depth < 16)
			indent.Indent(depth);
		returnSb.Append(name)
			.Append(indent.BulletLine(1, '{'))
			.Append(indent.GetIndent())
			.Append(ManifestStrings.ResolveString(-42287784))
			.Append(name)
			.Append(indent.BulletLine(1, '['));
		if (array.Count() > 0)
		{
			// n counts the entries written and is passed as each entry's number, so entries are
			// numbered from 0 in store order.
			int n = 0;
			for (int i = 0; i < array.Count(); i++)
			{
				// The separator goes before every entry except the first, so separators appear
				// only between entries.
				if (n > 0)
					returnSb.Append(ManifestStrings.ResolveString(-42047742) + name);
				AppendProxyEntry<ProxyFactoryT, PathT>(array.Get(i), in options, format, returnSb, in indent, n, name);
				n++;
			}
		}
		returnSb.Append(name);
		returnSb.Append(indent.ItemText(1, ']'));
		returnSb.Append(indent.ItemText(1, '}'));
	}
}
