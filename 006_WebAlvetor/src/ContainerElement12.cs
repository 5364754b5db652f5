/*
 * A dictionary-backed element with six attribute keys: two names, a child array, a cached element,
 * an offset and a scale. Initialization succeeds only when the base accepts the atom and the atom
 * is a DictAtom; otherwise the constructors throw ArgumentException. Accept reports the keys to
 * the visitor in a fixed order. It forwards names that are not defaults as operators and recurses
 * into the children and into array items. Exceptions are reported to the visitor rather than
 * propagated. ResetElements clears the two cached fields.
 */
using static ManifestStrings;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class ContainerElement12 : Element
	{
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		protected ArrayElement<Element> childElements;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		protected Element cachedElement;

		#region Constructors and Destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ContainerElement12()
		{
		}

		/// <summary>
		/// Construct an element for the supplied atom and source.
		/// <para>Throws an exception if the supplied arguments are not valid for the element type.</para>
		/// </summary>
		public ContainerElement12( Atom atom, IndirectObject source ) : this()
		{
			if (!Initialize(atom,source))
			{
				throw new ArgumentException( ResolveString(-42071591) );
			}
		}

		/// <summary>
		/// Construct an element for the supplied source.
		/// <para>Throws an exception if the supplied arguments are not valid for the element type.</para>
		/// </summary>
		public ContainerElement12( IndirectObject source ) : this()
		{
			if (!Initialize(source))
			{
				throw new ArgumentException( ResolveString(-42070523) );
			}
		}

		/// <summary>
		/// Construct an element as a copy the supplied element.
		/// </summary>
		public ContainerElement12( Element element, CreateMode mode = CreateMode.Default ) : this()
		{
			// Record makes the element own its atom, MemberOfArray makes it not own it, and
			// Default leaves ownership unchanged; only the document is taken from the source
			// element, and no keys are copied here.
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
			// The && short-circuits, so the DictAtom check runs only after base initialization
			// succeeds.
			return base.Initialize(atom,source) && GetAtom() is DictAtom;
		}

		internal override void CollectKeys( List<string> keys )
		{
			base.CollectKeys(keys);	keys.AddRange(new string[]{ResolveString(-42070989)});
		}

		public override ElementFlags GetKeyKind( string key ){
			// The base classification wins; only when it returns Missing are the six local keys
			// checked, each mapping to Attribute, and any other key stays Missing.
			ElementFlags kind = base.GetKeyKind(key); if (kind!=ElementFlags.Missing) return kind;

			if( key==ResolveString(-42045466) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42070989) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42070753) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42019563) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42070639) ){ kind = ElementFlags.Attribute; }
			else if( key==ResolveString(-42019486) ){ kind = ElementFlags.Attribute; }
			return kind;
		}

		public override void Accept( ContentVisitor visitor ){
			try{
				// Returning here still runs the finally block, so EndElement is called even when
				// BeginElement declines the element.
				if (!visitor.BeginElement(this)) return;
				base.Accept(visitor);
				SetVisitor( visitor );

				visitor.BeginKey(ResolveString(-42045466));
				string primary = GetPrimaryName();
				// The primary name is forwarded only when it is non-null and differs from one
				// fixed string.
				if( primary!=ResolveString(-42022023) && primary!=null ) visitor.ProcessOperator(primary);

				visitor.BeginKey(ResolveString(-42070989));
				string secondary = GetSecondaryName();
				// BeginBlock is called only when the secondary name is absent.
				if( secondary==null ) visitor.BeginBlock();
				// A secondary name in this fixed set of fifteen strings is treated as known and is
				// not forwarded.
				bool known = secondary!=null && (
					secondary==ResolveString(-42019461) || secondary==ResolveString(-42019405) ||
					secondary==ResolveString(-42019426) || secondary==ResolveString(-42019333) ||
					secondary==ResolveString(-42019361) || secondary==ResolveString(-42019827) ||
					secondary==ResolveString(-42019465) || secondary==ResolveString(-42019496) ||
					secondary==ResolveString(-42009575) || secondary==ResolveString(-42019411) ||
					secondary==ResolveString(-42030545) || secondary==ResolveString(-42030543) ||
					secondary==ResolveString(-42030565) || secondary==ResolveString(-42030482) ||
					secondary==ResolveString(-42030467) );
				if( secondary!=null && !known ) visitor.ProcessOperator(secondary);

				visitor.BeginKey(ResolveString(-42070753));
				// The count is read once before the loop; null children are skipped. The
				// childElements field holds the visitor during the loop and has it cleared in
				// finally, even if a child throws.
				ArrayElement<Element> children = GetChildElements();
				if( children!=null ){
					int count = children.Count;
					try{
						childElements.SetVisitor(GetVisitor());
						for( int i=0; i<count; i++ ){
							Element child = children[i];
							if( child!=null ) child.Accept(visitor);
						}
					}finally{ childElements.SetVisitor(null); }
				}

				visitor.BeginKey(ResolveString(-42019563));
				Element cached = GetCachedElement();
				// A cached name atom has its text forwarded unless the text is null or equals one
				// fixed string.
				if( cached!=null && cached.GetAtom() is NameAtom ){
					string text = ((NameAtom)cached.GetAtom()).Text;
					if( text!=ResolveString(-42070764) && text!=null ) visitor.ProcessOperator(text);
				}
				// Any closed ArrayElement<> type passes this check; each non-null item then
				// accepts the visitor.
				if( cached!=null && cached.GetType().IsGenericType && cached.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>) ){
					IList<Element> items = (IList<Element>)cached;
					if( items!=null ){
						int count = items.Count;
						for( int i=0; i<count; i++ ){
							Element item = items[i];
							if( item!=null ) item.Accept(visitor);
						}
					}
				}

				visitor.BeginKey(ResolveString(-42070639));
				// Offset and scale are only read here; nothing beyond BeginKey is sent to the
				// visitor for these two keys.
				GetOffset();

				visitor.BeginKey(ResolveString(-42019486));
				GetScale();
			}catch(Exception error){ visitor.ReportError( this, error ); }finally{ SetVisitor(null); visitor.EndElement(this); }
		}

		/// <summary>
		/// Drops both cached fields after the base reset.
		/// </summary>
		public override void ResetElements()
		{
			base.ResetElements();
			childElements = null;
			cachedElement = null;
		}
		#endregion

		#region Properties

		/// <summary>
		/// These accessors use the same key strings that GetKeyKind and Accept match on.
		/// </summary>
		public string GetPrimaryName()
		{ return GetStringValue(ResolveString(-42045466)); }

		public void SetPrimaryName( string value )
		{ SetStringValue( ResolveString(-42045466), value ); }

		public string GetSecondaryName()
		{ return GetStringValue(ResolveString(-42070989)); }

		public void SetSecondaryName( string value )
		{ SetStringValue( ResolveString(-42070989), value ); }

		public double? GetOffset()
		{ return GetDoubleValue(ResolveString(-42070639)); }

		public void SetOffset( double? value )
		{ SetDoubleValue( ResolveString(-42070639), value ); }

		public double? GetScale()
		{ return GetDoubleValue(ResolveString(-42019486)); }

		public void SetScale( double? value )
		{ SetDoubleValue( ResolveString(-42019486), value ); }
		#endregion

		/// <summary>
		/// A single static factory slot shared by all instances.
		/// </summary>
		private static class ElementCacheHolder
		{
			public static Element.ElementFactory Cache;
		}
	}
