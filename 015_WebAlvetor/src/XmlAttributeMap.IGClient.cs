/*
 * Collects the allowed attributes of one XML element into a string map and answers lookups from
 * it, falling back to the context's resolver. ReadAttributes must run first, because it sets the
 * element name and fills the map that ResolveValue and GetAttributes read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

///<summary>
///Map of XML attributes.
///</summary>
internal sealed class XmlAttributeMap {
	///<summary>
	///Constructor.
	///</summary>
	public XmlAttributeMap(DocumentContext2 context) {
		Context = context;
	}

	///<summary>
	///Returns the attribute dictionary.
	///</summary>
	public Dictionary<string, string> GetAttributes() {
		return (Attributes);
	}
	///<summary>
	///Resolves a value by name.
	///</summary>
	public string ResolveValue(string name) {
		string value;
		// A key in the map wins. Otherwise value becomes the entry under the first KnownAttributes
		// key, or null if that entry is absent, and the resolver gets the element name, that value
		// and the requested name.
		if (Attributes.TryGetValue(name, out value)) return (value);
		Attributes.TryGetValue(StringTable.Lookup(1990212904), out value);
		return (Context.Resolver.Resolve(ElementName, value, name));
	}
	///<summary>
	///Reads the attributes of the current element.
	///</summary>
	public void ReadAttributes(XmlReader reader) {
		ElementName = reader.LocalName;
		if (reader.HasAttributes) {
			for (Int32 index = 0; index < reader.AttributeCount; index++) {
				// The reader stays on this attribute; nothing here moves it back to the element.
				reader.MoveToAttribute(index);
				if (Array.IndexOf(KnownAttributes, reader.LocalName, 0, KnownAttributes.Length) >= 0) {
					if (reader.LocalName == StringTable.Lookup(1990214874)) {
						SettingsParser parser = new SettingsParser(reader.Value);
						// Settings entries overwrite keys already in the map, while plain
						// attributes keep the first value seen.
						foreach (string key in parser.GetEntries().Keys) Attributes[key] = parser.GetEntries()[key];
					} else {
						if (!Attributes.ContainsKey(reader.LocalName)) Attributes.Add(reader.LocalName, reader.Value);
					}
				}
			}
		}
	}
	protected DocumentContext2 Context;
	/// <summary>
	/// ReadAttributes ignores any attribute whose local name is not in this list.
	/// </summary>
	protected static String[] KnownAttributes = {
		StringTable.Lookup(1990212904),
		StringTable.Lookup(1990518868),
		StringTable.Lookup(1990286004),
		StringTable.Lookup(1990286015),
		StringTable.Lookup(1990286026),
		StringTable.Lookup(1990286042),
		StringTable.Lookup(1990468097),
		StringTable.Lookup(1990286068),
		StringTable.Lookup(1990285573),
		StringTable.Lookup(1990285578),
		StringTable.Lookup(1990285601),
		StringTable.Lookup(1990285625),
		StringTable.Lookup(1990285655),
		StringTable.Lookup(1990285676),
		StringTable.Lookup(1990285700),
		StringTable.Lookup(1990285713),
		StringTable.Lookup(1990214874),
		StringTable.Lookup(1990285740),
		StringTable.Lookup(1990285754)
	};
	protected string ElementName;
	protected Dictionary<string, string> Attributes = new Dictionary<string, string>();
}
