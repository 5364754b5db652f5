/*
 * Wraps a dictionary atom that carries one text entry beyond those of the base element, adds that
 * entry's key to key listing and classification, and replays its value to a content visitor.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class CaptionElement3 : Element {
	public CaptionElement3(){ SetOwnsAtom( true ); }
	public CaptionElement3( Atom a, IndirectObject b ) : this(){
		// Both constructors that take an atom or indirect object refuse input that Initialize
		// rejects, so a built instance always wraps an acceptable atom.
		if( !Initialize( a, b )) throw new ArgumentException( ManifestStrings.ResolveString( -42071591 ));
	}
	public CaptionElement3( IndirectObject a ) : this(){
		if( !Initialize( a )) throw new ArgumentException( ManifestStrings.ResolveString( -42070523 ));
	}
	/// <summary>
	/// CreateMode.Default keeps the owned flag set by the chained constructor; only Owned or
	/// Borrowed change it, and the new instance takes the given element's document.
	/// </summary>
	public CaptionElement3( Element a, CreateMode b =CreateMode.Default ) : this(){
		if( b == CreateMode.Owned ) SetOwnsAtom( true );
		if( b == CreateMode.Borrowed ) SetOwnsAtom( false );
		AttachDocument( a.GetDocument() );
	}
	
	public override bool Initialize( Atom p0, IndirectObject p1 ){
		return base.Initialize( p0, p1 ) && GetAtom() is DictAtom;
	}
	internal override void CollectKeys( List<string> a ){
		base.CollectKeys( a );
		a.AddRange( new string[]{ ManifestStrings.ResolveString( -42045466 )});
	}
	public override ElementFlags GetKeyKind( string a ){
		ElementFlags b =base.GetKeyKind( a );
		// A classification from the base wins; the text kind is only assigned when the base
		// returns zero for this key.
		if( b != 0 ) return b;
		if( a == ManifestStrings.ResolveString( -42045466 )) b = ElementFlags.Text;
		return b;
	}
	/// <summary>
	/// The early return sits inside try, so the finally block still clears the visitor and calls
	/// EndElement when BeginElement declines; errors are reported, not rethrown. A null text opens
	/// a block, and any other text except one fixed value goes on as an operator.
	/// </summary>
	public override void Accept( ContentVisitor a ){try{
			if( !a.BeginElement( this ) ) return;
			base.Accept( a );
			SetVisitor( a );
			a.BeginKey( ManifestStrings.ResolveString( -42045466 ) );
			string b = GetText();
			if( b == null ){
				a.BeginBlock();
			}
			if( b != ManifestStrings.ResolveString( -42072043 ) && b != null ){
				a.ProcessOperator( b );
			}
		}catch( Exception ex ){
			a.ReportError(this,ex);
		}finally{ SetVisitor( null );
			a.EndElement( this );
		}
	}
	public string GetText(){
		return GetStringValue( ManifestStrings.ResolveString( -42045466 ));
	}
	public void SetText( string a){
		SetStringValue( ManifestStrings.ResolveString( -42045466 ), a);
	}

	public override void ResetElements(){
		base.ResetElements();
	}
}
