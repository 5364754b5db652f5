using System;
using System.IO;
using System.Text;

/// <summary>
/// Writes viewer settings to a script file.
/// </summary>
internal static class ConfigExporter
{
	public static bool Export(string directory, in ExportOptions options)
	{
		// A null or empty directory writes nothing and returns false.
		if (directory is null || directory.Length == 0)
				return false;
		string fileName = Path.Combine(directory, GetFileName());
		IndentWriter writer = IndentWriter.obu();
		StringBuilder stringBuilder = new StringBuilder();
		Write_Source(stringBuilder, in writer, in options);
		// Any existing file with this name is overwritten.
		File.WriteAllText(fileName, stringBuilder.ToString());
		return true;
	}

	public static string GetFileName()
	{
		return StringTable.adwg(1990380595);
	}

	private static void Write_Source(StringBuilder sb, in IndentWriter writer, in ExportOptions options)
	{
		string indent = writer.oca();
		string numberFormat = StringTable.adwg(1990380693);
		string decimalFormat = StringTable.adwg(1990202980);
		string lineEnd = StringTable.adwg(1990380739);

		string Quote(string text) =>
			text.Length == 0 ? StringTable.adwg(1990380653) : StringTable.adwg(1990515295) + text + StringTable.adwg(1990515295);

		// bool.ToString gives "True" or "False"; the script expects lower case.
		string Flag(bool value) => value.ToString().ToLower();

		void AppendText(string text) => sb.Append(indent).Append(text);

		void AppendValue(string label, string value) =>
			sb.Append(indent).Append(label).Append(value).Append(lineEnd);

		void AppendColor(string label, ColorValue color)
		{
			string separator = StringTable.adwg(1990520718);
			sb.Append(indent).Append(label)
				.Append(color.Red.ToString(numberFormat)).Append(separator)
				.Append(color.Green.ToString(numberFormat)).Append(separator)
				.Append(color.Blue.ToString(numberFormat)).Append(StringTable.adwg(1990380696));
		}

		AppendText(StringTable.adwg(1990380621));
		// The opening brace here is matched by the closing one written at the end of the method.
		sb.Append(writer.obx(1, '{'));

		string diffuseMap = Quote(options.diffuseMap);
		string normalMap = Quote(options.normalMap);
		string specularMap = Quote(options.specularMap);
		string emissiveMap = Quote(options.emissiveMap);

		AppendColor(StringTable.adwg(1990380662), options.position);
		AppendValue(StringTable.adwg(1990380706), Flag(options.smooth));
		AppendValue(StringTable.adwg(1990380756), Flag(options.shadows));
		AppendValue(StringTable.adwg(1990380780), Flag(options.transparent));
		AppendValue(StringTable.adwg(1990378242), Flag(options.depthTest));
		AppendValue(StringTable.adwg(1990378275), Flag(options.culling));
		AppendValue(StringTable.adwg(1990378299), options.fieldOfView.ToString(numberFormat));
		AppendValue(StringTable.adwg(1990378343), options.aspectRatio.ToString(numberFormat));
		AppendValue(StringTable.adwg(1990378366), options.farClip.ToString(numberFormat));
		AppendValue(StringTable.adwg(1990378388), options.nearClip.ToString(numberFormat));
		AppendValue(StringTable.adwg(1990378422), Flag(options.orthographic));
		AppendValue(StringTable.adwg(1990378453), Flag(options.animated));
		AppendValue(StringTable.adwg(1990378487), options.scale.ToString(numberFormat));
		AppendValue(StringTable.adwg(1990378001), diffuseMap);
		AppendValue(StringTable.adwg(1990378031), normalMap);
		AppendValue(StringTable.adwg(1990378053), specularMap);
		AppendValue(StringTable.adwg(1990378076), emissiveMap);
		AppendValue(StringTable.adwg(1990378097), Flag(options.showGrid));
		AppendValue(StringTable.adwg(1990378131), Flag(options.showAxes));
		// ToLower makes the output lower case, so an exponent letter "E" becomes "e".
		AppendValue(StringTable.adwg(1990378154), options.lineWidth.ToString(decimalFormat).ToLower());
		AppendValue(StringTable.adwg(1990378178), Flag(options.visible));
		AppendValue(StringTable.adwg(1990378201), options.pointSize.ToString(decimalFormat).ToLower());
		AppendColor(StringTable.adwg(1990378225), options.target);

		AppendText(StringTable.adwg(1990377738));
		AppendText(StringTable.adwg(1990377771));
		AppendText(StringTable.adwg(1990377817));
		AppendText(StringTable.adwg(1990377848));
		AppendText(StringTable.adwg(1990377880));
		AppendText(StringTable.adwg(1990377914));
		AppendText(StringTable.adwg(1990377957));
		AppendText(StringTable.adwg(1990377488));
		AppendText(StringTable.adwg(1990377543));
		AppendText(StringTable.adwg(1990377590));

		sb.Append(writer.oby(2, '}'));
	}

	internal struct ExportOptions
	{
		public ColorValue position;

		public bool smooth;

		public bool shadows;

		public bool transparent;

		public bool depthTest;

		public bool culling;

		public double fieldOfView;

		public double aspectRatio;

		public double farClip;

		public double nearClip;

		public bool orthographic;

		public bool animated;

		public double scale;

		public string diffuseMap;

		public string normalMap;

		public string specularMap;

		public string emissiveMap;

		public bool showGrid;

		public bool showAxes;

		public double lineWidth;

		public bool visible;

		public double pointSize;

		public ColorValue target;

		/// <summary>
		/// Defaults: field of view 45, aspect ratio 1, near clip 1200, far clip 10000, scale 50,
		/// empty map paths.
		/// </summary>
		public ExportOptions(in ColorValue initialPosition)
		{
			shadows = false;
			transparent = false;
			depthTest = false;
			showGrid = false;
			target = null;
			position = initialPosition;
			smooth = false;
			culling = false;
			fieldOfView = 45.0;
			aspectRatio = 1.0;
			farClip = 10000.0;
			nearClip = 1200.0;
			orthographic = false;
			animated = false;
			scale = 50.0;
			diffuseMap = string.Empty;
			normalMap = string.Empty;
			specularMap = string.Empty;
			emissiveMap = string.Empty;
			showAxes = false;
			lineWidth = 1.0;
			visible = false;
			pointSize = 1.0;
		}
	}
}
