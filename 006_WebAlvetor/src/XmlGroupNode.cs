/*
 * Holds a group's origin, visibility, enabled state and child items, and serializes them as one
 * XML element with the children nested inside.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;

internal sealed class XmlGroupNode : XmlElement2 {
	private Point origin;
	private bool visible;
	private IEnumerable<ToggleBase> children;
	/// <summary>
	/// Enabled defaults to true, while visible defaults to false.
	/// </summary>
	private bool enabled =true;

	public XmlGroupNode(){}

	public override void WriteElement( XpsResourceCache cache, XmlWriter writer ){
		writer.WriteStartElement( ManifestStrings.ResolveString( -42432594 ));
		writer.WriteAttributeString( ManifestStrings.ResolveString( -42434051 ), InvariantConverter.PointToString( GetOrigin() ));
		writer.WriteAttributeString( ManifestStrings.ResolveString( -42432577 ), InvariantConverter.BoolToString( GetVisible() ));
		writer.WriteAttributeString( ManifestStrings.ResolveString( -42432626 ), InvariantConverter.BoolToString( GetEnabled() ));
		// Children must be set before writing, since a foreach over a null sequence throws.
		foreach( ToggleBase child in GetChildren() ){
			child.WriteElement( cache, writer );
		}
		writer.WriteEndElement();
		// The header is written after the end element, outside the group element.
		XmlElement2.WriteHeader( writer );
	}
	public Point GetOrigin(){
		return origin;
	}
	public void SetOrigin( Point value ){
		origin =value;
	}
	public bool GetVisible(){
		return visible;
	}
	public void SetVisible( bool value ){
		visible =value;
	}
	public bool GetEnabled(){
		return enabled;
	}
	public void SetEnabled( bool value ){
		enabled =value;
	}
	public IEnumerable<ToggleBase> GetChildren(){
		return children;
	}
	public void SetChildren( IEnumerable<ToggleBase> value ){
		children =value;
	}
}
