using static ManifestStrings;
using System;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	/// <summary>
	/// Element over a dictionary atom with two string attributes. Accept reports each key to the
	/// visitor and then passes its value on unless the value is null or one of the excluded
	/// strings.
	/// </summary>
	internal class SimpleElement2 : Element
	{
		#region Constructors and Destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SimpleElement2()
		{
		}
		
		/// <summary>
		/// Construct an element for the supplied atom and source.
		/// <para>Throws an exception if the supplied arguments are not valid for the element type.</para>
		/// </summary>
		public SimpleElement2( Atom atom, IndirectObject source ) : this()
		{
			// Rejects an atom and source pair that the element-type check refuses, so a
			// constructed instance always meets that check.
			if (!Initialize(atom,source))
			{
				throw new ArgumentException( ResolveString(-42071591) );
			}
		}
		
		/// <summary>
		/// Construct an element for the supplied source.
		/// <para>Throws an exception if the supplied arguments are not valid for the element type.</para>
		/// </summary>
		public SimpleElement2( IndirectObject source ) : this()
		{
			if (!Initialize(source))
			{
				throw new ArgumentException( ResolveString(-42070523) );
			}
		}
		
		/// <summary>
		/// Construct an element as a copy the supplied element.
		/// </summary>
		public SimpleElement2( Element element, CreateMode mode = CreateMode.Default ) : this()
		{
			// Only Record and MemberOfArray change atom ownership. Default keeps whatever the base
			// class decided.
			if (mode==CreateMode.Record) SetOwnsAtom(true);
			if (mode==CreateMode.MemberOfArray) SetOwnsAtom(false);
			AttachDocument(element.GetDocument());
		}
		#endregion

		#region Methods

		/// <summary>
		/// 
		/// </summary>
		/// <returns>true if and only if the element is derived from the provided source</returns>
		public override bool Initialize( Atom atom, IndirectObject source )
		{

			// Besides the base check, the atom must be a dictionary, because every value here is
			// read by dictionary key.
			return base.Initialize(atom,source) && GetAtom() is DictAtom;
		}

		public override ElementFlags GetKeyKind( string key ){
			// Keys the base class already knows take precedence. Only the two local keys are
			// added, as attributes.
			ElementFlags kind = base.GetKeyKind(key); if (kind!=ElementFlags.Missing) return kind;
			
			if( key==ResolveString(-42045466) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42070989) ){ kind = ElementFlags.Attribute; }
			return kind;
		}

		public override void Accept( ContentVisitor visitor ){
			// Any failure goes to the visitor instead of propagating. The finally always clears
			// the visitor and calls EndElement, even on an early return.
			try{
				// A false result means the visitor declines this element, so no keys are reported.
				if (!visitor.BeginElement(this)) return;
				base.Accept(visitor);
				SetVisitor( visitor );

				visitor.BeginKey(ResolveString(-42045466));
				string primary = GetPrimaryText();
				// A missing value and the excluded string are both treated as absent and produce
				// no operator.
				if( primary!=ResolveString(-42023296) && primary!=null ) visitor.ProcessOperator(primary);

				visitor.BeginKey(ResolveString(-42070989));
				string secondary = GetSecondaryText();
				// The secondary value has two excluded strings as well as null.
				if( secondary!=ResolveString(-42022467) && secondary!=ResolveString(-42009273) && secondary!=null ) visitor.ProcessOperator(secondary);
			}catch(Exception error){ visitor.ReportError( this, error ); }finally{ SetVisitor(null); visitor.EndElement(this); }
		}

		/// <summary>
		/// Only forwards to the base. Kept as an override point.
		/// </summary>
		public override void ResetElements()
		{
			base.ResetElements();
		}
		#endregion

		#region Properties

		public string GetPrimaryText()
		{ return GetStringValue(ResolveString(-42045466));	}

		public void SetPrimaryText( string value )
		{ SetStringValue( ResolveString(-42045466), value ); }

		public string GetSecondaryText()
		{ return GetStringValue(ResolveString(-42070989)); }

		public void SetSecondaryText( string value )
		{ SetStringValue( ResolveString(-42070989), value ); }
		#endregion
	}
