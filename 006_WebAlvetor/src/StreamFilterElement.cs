/*
 * Models a styled element with two keys, one classified as an array of strings and one holding an
 * integer count. An element is built by calling Initialize and throwing on failure, or by
 * attaching to another element's document under an ownership mode. Accept walks the keys in order:
 * it marks the array key, reads every string through the indexer while the Values field carries
 * the visitor, then marks the count key and opens a block when the count is absent. Errors during
 * the walk go to the visitor's ReportError, and the finally block detaches the visitor and calls
 * EndElement.
 */
using System.Collections.Generic;

internal sealed partial class StreamFilterElement : StyledElement {
     [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
     protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Values;
     public StreamFilterElement() {
     }
     public StreamFilterElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) : this() {
          if (!Initialize(atom, document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
          }
     }
     public StreamFilterElement(IndirectObject document) : this() {
          if (!Initialize(document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
          }
     }
     public StreamFilterElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this() {
          if (mode == CreateMode.Owned) {
               SetOwnsAtom(true);
          }
          if (mode == CreateMode.Borrowed) {
               SetOwnsAtom(false);
          }
          AttachDocument(element.GetDocument());
     }
     internal override void CollectKeys(List<string> keys) {
          base.CollectKeys(keys);
          keys.AddRange(new string[]{ManifestStrings.ResolveString(-42019647), ManifestStrings.ResolveString(-42071027)});
     }
     public override ElementFlags GetKeyKind(string key) {
          // The base classification wins. Otherwise the first key is an array, the second is
          // simple, and any other key stays None.
          ElementFlags kind = base.GetKeyKind(key);
          if (kind != ElementFlags.None) {
               return kind;
          }
          if (key == ManifestStrings.ResolveString(-42019647)) {
               kind = ElementFlags.Array;
          } else if (key == ManifestStrings.ResolveString(-42071027)) {
               kind = ElementFlags.Simple;
          }
          return kind;
     }
     public override void Accept(ContentVisitor visitor) {
          try {
               if (!visitor.BeginElement(this)) {
                    return;
               }
               base.Accept(visitor);
               SetVisitor(visitor);
               visitor.BeginKey(ManifestStrings.ResolveString(-42019647));
               IList<string> values = GetValues();
               if (values != null) {
                    // The count is taken once before the loop. Each value read is discarded, so
                    // the loop exists only for the effect of the indexer while Values has the
                    // visitor attached.
                    int count = values.Count;
                    try {
                         Values.SetVisitor(GetVisitor());
                         for (int index = 0; index < count; index++) {
                              _ = values[index];
                         }
                    } finally {
                         // Detaches the visitor from Values even when a read throws, before the
                         // outer handler reports the exception.
                         Values.SetVisitor(null);
                    }
               }
               visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
               // A missing count opens a block, while a present count emits nothing further.
               if (!GetCount().HasValue) {
                    visitor.BeginBlock();
               }
          } catch (System.Exception exception) {
               visitor.ReportError(this, exception);
          } finally {
               SetVisitor(null);
               visitor.EndElement(this);
          }
     }
     public System.Nullable<int> GetCount() {
          return GetIntValue(ManifestStrings.ResolveString(-42071027));
     }
     public void SetCount(System.Nullable<int> count) {
          SetIntValue(ManifestStrings.ResolveString(-42071027), count);
     }
     public override void ResetElements() {
          base.ResetElements();
          Values = null;
     }
}
