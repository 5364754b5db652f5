using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Collects the recognized attributes of one XML element into a dictionary. Entries from the style
/// attribute are expanded into separate keys.
/// </summary>
internal sealed class AttributeReader2
{
	/// <summary>
	/// Constructs a reader using a scene loader.
	/// </summary>
	/// <param name="args1">Loader used to resolve values.</param>
	public AttributeReader2(XmlSceneLoader args1) {
		context = args1; }
	protected XmlSceneLoader context;
	/// <summary>
	/// This list is shared by all instances. Attributes whose local name is not listed are ignored.
	/// </summary>
	protected static string[] knownAttributes = new string[] {ManifestStrings.ResolveString(-42292218), ManifestStrings.ResolveString(-42043014), ManifestStrings.ResolveString(-42218598), ManifestStrings.ResolveString(-42218607), ManifestStrings.ResolveString(-42218524), ManifestStrings.ResolveString(-42218508), ManifestStrings.ResolveString(-42028241), ManifestStrings.ResolveString(-42218534), ManifestStrings.ResolveString(-42219477), ManifestStrings.ResolveString(-42219484), ManifestStrings.ResolveString(-42219505), ManifestStrings.ResolveString(-42219497), ManifestStrings.ResolveString(-42219399), ManifestStrings.ResolveString(-42219454), ManifestStrings.ResolveString(-42219350), ManifestStrings.ResolveString(-42219329), ManifestStrings.ResolveString(-42281484), ManifestStrings.ResolveString(-42219390), ManifestStrings.ResolveString(-42219372)};
	protected string elementName;
	protected Dictionary<string, string> attributes = new Dictionary<string, string>();
	/// <summary>
	/// Gets a dictionary of the attributes found.
	/// </summary>
	/// <returns>Updated attribute list.</returns>
	public Dictionary<string, string> GetAttributes() {
		return attributes; }
	/// <summary>
	/// Gets the value of the given attribute.
	/// </summary>
	/// <param name="args1">Name of the attribute to get.</param>
	/// <returns>Value, after conversion.</returns>
	public string ResolveValue(string args1) {
		string var_out;
		// An attribute read from the element wins. Otherwise the loader resolves the value from
		// the element name, the first listed attribute (null when absent) and the requested name.
		if (attributes.TryGetValue(args1, out var_out)) {
			return var_out; }
		attributes.TryGetValue(ManifestStrings.ResolveString(-42292218), out var_out);
		return context.processingInstructions.FindValue(
			elementName, var_out, args1); }
	/// <summary>
	/// Reads the known attributes of the current element.
	/// </summary>
	/// <param name="args1">XmlReader positioned on the element.</param>
	public void ReadAttributes(XmlReader args1) {
		// Nothing clears the dictionary, so repeated calls accumulate attributes. The reader is
		// left on the last attribute visited, not on the element.
		elementName = args1.LocalName;
		if (args1.HasAttributes) {
			for (int f = 0; f < args1.AttributeCount; f++) {
				args1.MoveToAttribute(f);
				// Matching uses LocalName, so a namespace prefix does not affect recognition.
				if (Array.IndexOf(knownAttributes, args1.LocalName, 0, knownAttributes.Length) >= 0) {
					if (args1.LocalName == ManifestStrings.ResolveString(-42281484)) {
						KeyValueParser style = new KeyValueParser(args1.Value);
						var ss = style.GetEntries();
						foreach (string key in ss.Keys) {
							// Style entries overwrite existing keys, including direct attributes
							// that came earlier in the element.
							attributes[key] = ss[key]; } }
					else {
						// A direct attribute never replaces an existing key. A style entry that
						// came before it therefore wins.
						if (!attributes.ContainsKey(args1.LocalName)) { attributes.Add(args1.LocalName, args1.Value); } } } } }
		return; }
}
