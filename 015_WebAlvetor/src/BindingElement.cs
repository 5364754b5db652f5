/*
 * Writes one XML element whose only attribute is a key looked up in a ValueSource, with the base
 * FillElement's output nested inside it, and then passes the writer to ElementBase.egb. The
 * attribute holds the first key's value alone, or, once SetSecondKey has set a second key, both
 * looked-up values joined by fixed StringTable strings.
 */
using System;

/// <exclude/>
internal sealed class BindingElement : FillElement {

	private string firstKey;

	private string secondKey;

	/// <exclude/>
	public BindingElement(string key, System.Windows.Rect bounds, System.Windows.Rect target) {
		this.firstKey = key;

		this.scn(bounds);

		this.scr(target);
		return;
	}

	/// <exclude/>
	public BindingElement(string key, string bounds, string target) {
		this.firstKey = key;

		// Both strings go through NumberFormatter.aegj and then reach scn and scr in the same
		// order as in the Rect overload.
		this.scn(NumberFormatter.aegj(bounds));

		this.scr(NumberFormatter.aegj(target));
		return;
	}

	/// <summary>
	/// A missing first value throws InvalidOperationException, but a missing second value throws
	/// InvalidCastException, so a caller must catch both types.
	/// </summary>
	private string ResolveKey(ValueSource values) {
		string first = values[this.firstKey];
		if (first == null) {
			throw new InvalidOperationException(StringTable.adwg(1990332844)
			);
		}
		if (this.secondKey == null) {
			return first;
		}
		string second = values[this.secondKey];
		if (second == null) {
			throw new InvalidCastException(StringTable.adwg(1990332878)
			);
		}
		return StringTable.adwg(1990332912) + first + StringTable.adwg(1990514570) + second + StringTable.adwg(1990485108);
	}

	/// <exclude/>
	public override void WriteXml(ValueSource values, System.Xml.XmlWriter writer) {
		writer.WriteStartElement(StringTable.adwg(1990332437)
		);
		writer.WriteAttributeString(StringTable.adwg(1990332454)
			,
			this.ResolveKey(
				values
			)
		);
		// XmlWriter needs attributes before any child content, so the attribute must come before
		// the base output and WriteEndElement must come after it.
		base.WriteXml(values,
			writer
		);
		writer.WriteEndElement();
		ElementBase.egb(writer);
	}

	/// <exclude/>
	public string GetFirstKey() {
		return this.firstKey;
	}

	/// <exclude/>
	public string GetSecondKey() {
		return this.secondKey;
	}

	/// <exclude/>
	public void SetSecondKey(string value) {
		this.secondKey = value;
		return;
	}
}
