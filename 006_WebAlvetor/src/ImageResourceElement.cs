internal sealed partial class ImageResourceElement : WebAlvetor.IG.Elements.Element {
     /// <summary>
     /// Child elements held on the instance, and ResetElements sets all three back to null.
     /// </summary>
     [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
     protected StyleRule ColorSpace;
     [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
     protected AppearanceStream Mask;
     [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
     protected WebAlvetor.IG.Elements.Element Resource;
     public ImageResourceElement() {
     }
     public ImageResourceElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) : this() {
          if (!Initialize(atom, document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
          }
     }
     public ImageResourceElement(IndirectObject document) : this() {
          if (!Initialize(document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
          }
     }
     /// <summary>
     /// Only the document of the given element is used. This class does not override
     /// AttachDocument, so the base implementation decides which atom is created.
     /// </summary>
     public ImageResourceElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this() {
          if (mode == CreateMode.Owned) {
               SetOwnsAtom(true);
          }
          if (mode == CreateMode.Borrowed) {
               SetOwnsAtom(false);
          }
          AttachDocument(element.GetDocument());
     }
     public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
          // Accepts only dictionary atoms. A false result makes the atom and document constructors
          // throw ArgumentException.
          return base.Initialize(atom, document) && GetAtom() is DictAtom;
     }
     internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
          // After the base keys, adds the key read by GetName15 and the key read by GetLength. The
          // color-space, mask and resource keys that Accept visits are not added here.
          base.CollectKeys(keys);
          keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42018472)});
     }
     public override ElementFlags GetKeyKind(string key) {
          // The base classification takes precedence. Only a key the base reports as None is
          // checked against the five keys below; each of those is Simple, and any other key stays
          // None.
          ElementFlags kind = base.GetKeyKind(key);
          if (kind != ElementFlags.None) {
               return kind;
          }
          if (key == ManifestStrings.ResolveString(-42045466)
               || key == ManifestStrings.ResolveString(-42018473)
               || key == ManifestStrings.ResolveString(-42018388)
               || key == ManifestStrings.ResolveString(-42018374)
               || key == ManifestStrings.ResolveString(-42018472)) {
               kind = ElementFlags.Simple;
          }
          return kind;
     }
     public override void Accept(ContentVisitor visitor) {
          try {
               // Returning here still runs the finally block, so SetVisitor(null) and EndElement
               // are called even when BeginElement declines the element.
               if (!visitor.BeginElement(this)) {
                    return;
               }
               base.Accept(visitor);
               SetVisitor(visitor);
               visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
               string name = GetName15();
               // A missing name opens a block. A present name is passed to ProcessOperator unless
               // it equals one particular looked-up string, in which case nothing is emitted for
               // it.
               if (name == null) {
                    visitor.BeginBlock();
               }
               if (!(name == ManifestStrings.ResolveString(-42022905)) && name != null) {
                    visitor.ProcessOperator(name);
               }
               visitor.BeginKey(ManifestStrings.ResolveString(-42018473));
               StyleRule colorSpace = GetColorSpace();
               if (colorSpace != null) {
                    // A color space without a reference gets an EndBlock before it visits itself,
                    // while one with a reference is visited directly; the mask below follows the
                    // same rule.
                    if (colorSpace.GetReference() == null && GetVisitor() != null) {
                         GetVisitor().EndBlock();
                    }
                    colorSpace.Accept(visitor);
               }
               visitor.BeginKey(ManifestStrings.ResolveString(-42018388));
               AppearanceStream mask = GetMask();
               if (mask != null) {
                    if (mask.GetReference() == null && GetVisitor() != null) {
                         GetVisitor().EndBlock();
                    }
                    mask.Accept(visitor);
               }
               visitor.BeginKey(ManifestStrings.ResolveString(-42018374));
               WebAlvetor.IG.Elements.Element resource = GetResource();
               // The resource itself is not visited; only its reference is handed to
               // ProcessResource.
               if (resource != null && GetVisitor() != null) {
                    GetVisitor().ProcessResource(resource.GetReference());
               }
               visitor.BeginKey(ManifestStrings.ResolveString(-42018472));
               // A missing length opens a block, in the same way a missing name does.
               if (!GetLength().HasValue) {
                    visitor.BeginBlock();
               }
          } catch (System.Exception exception) {
               // An exception from any step is reported to the visitor instead of being rethrown,
               // and the keys after the failing step are skipped.
               visitor.ReportError(this, exception);
          } finally {
               SetVisitor(null);
               visitor.EndElement(this);
          }
     }
     public string GetName15() {
          return GetStringValue(ManifestStrings.ResolveString(-42045466));
     }
     public void SetName(string name) {
          SetStringValue(ManifestStrings.ResolveString(-42045466), name);
     }
     public System.Nullable<int> GetLength() {
          return GetIntValue(ManifestStrings.ResolveString(-42018472));
     }
     public void SetLength(System.Nullable<int> length) {
          SetIntValue(ManifestStrings.ResolveString(-42018472), length);
     }
     public override void ResetElements() {
          // The base reset runs first, and then the three child fields are dropped.
          base.ResetElements();
          ColorSpace = null;
          Mask = null;
          Resource = null;
     }
}
