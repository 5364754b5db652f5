/// <summary>
/// Wraps a color-space value that is either a name atom or an array atom and maps it to a
/// ColorSpaceKind. An element is built either through Initialize, which rejects any other atom
/// type, or from another element through AttachDocument, which starts from an empty array in that
/// element's document. GetColorSpace passes the stored atom and document to the static
/// ResolveColorSpace. That method first follows indirect references and then hands the atom to the
/// array overload or the name overload, depending on its type. The array form reads the family name
/// from its first entry and recognises eleven families, while a bare name is matched against only
/// four.
/// </summary>
internal class ColorSpaceElement2 : WebAlvetor.IG.Elements.Element {
     public ColorSpaceElement2() {
     }
     public ColorSpaceElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) : this() {
          if (!Initialize(atom, document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
          }
     }
     public ColorSpaceElement2(IndirectObject document) : this() {
          if (!Initialize(document)) {
               throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
          }
     }
     /// <summary>
     /// Owned and Borrowed set atom ownership explicitly, and Default leaves whatever the base
     /// class set. Only the source element's document is taken, not its atom.
     /// </summary>
     public ColorSpaceElement2(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this() {
          if (mode == CreateMode.Owned) {
               SetOwnsAtom(true);
          }
          if (mode == CreateMode.Borrowed) {
               SetOwnsAtom(false);
          }
          AttachDocument(element.GetDocument());
     }
     /// <summary>
     /// Starts the element from a new, empty array atom, and the boolean returned by Initialize is
     /// discarded.
     /// </summary>
     protected override void AttachDocument(IndirectObject document) {
          Initialize(new ArrayAtom(), document);
     }
     public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
          // Both conditions must hold: the base must accept the atom, and the stored atom must be
          // an array or a name. Any other atom type yields false, which makes the throwing
          // constructors raise ArgumentException.
          return base.Initialize(atom, document) && (GetAtom() is ArrayAtom || GetAtom() is NameAtom);
     }
     public ColorSpaceKind GetColorSpace() {
          return ResolveColorSpace(GetDocument(), GetAtom());
     }
     internal static ColorSpaceKind ResolveColorSpace(IndirectObject document, WebAlvetor.IG.Atoms.Atom atom) {
          // Indirect references are followed first so that the type tests below see the target
          // object. Anything that is neither an array nor a name after resolution gives None.
          atom = document.ResolveAtom(atom);
          if (atom is ArrayAtom array) {
               return ResolveColorSpace(document, array);
          }
          if (atom is NameAtom name) {
               return ResolveColorSpace(document, name);
          }
          return ColorSpaceKind.None;
     }
     internal static ColorSpaceKind ResolveColorSpace(IndirectObject document, ArrayAtom array) {
          // Only the first entry is read to find the family, and later entries are not examined.
          // An empty array passes null to GetNameText, and a null or empty name text gives None.
          string name = WebAlvetor.IG.Atoms.Atom.GetNameText(array.Count > 0 ? document.ResolveAtom(array[0]) : null);
          if (string.IsNullOrEmpty(name)) {
               return ColorSpaceKind.None;
          }
          // The string comparisons are ordinal and case-sensitive, and the first match wins. A
          // name that matches none of the eleven looked-up strings falls through to None.
          if (name == ManifestStrings.ResolveString(-42045617)) {
               return ColorSpaceKind.DeviceGray;
          }
          if (name == ManifestStrings.ResolveString(-42065539)) {
               return ColorSpaceKind.DeviceRGB;
          }
          if (name == ManifestStrings.ResolveString(-42067375)) {
               return ColorSpaceKind.DeviceCMYK;
          }
          if (name == ManifestStrings.ResolveString(-42067273)) {
               return ColorSpaceKind.CalGray;
          }
          if (name == ManifestStrings.ResolveString(-42067219)) {
               return ColorSpaceKind.CalRGB;
          }
          if (name == ManifestStrings.ResolveString(-42067202)) {
               return ColorSpaceKind.ICCBased;
          }
          if (name == ManifestStrings.ResolveString(-42067255)) {
               return ColorSpaceKind.Lab;
          }
          if (name == ManifestStrings.ResolveString(-42065565)) {
               return ColorSpaceKind.Indexed;
          }
          if (name == ManifestStrings.ResolveString(-42067327)) {
               return ColorSpaceKind.Pattern;
          }
          if (name == ManifestStrings.ResolveString(-42067290)) {
               return ColorSpaceKind.Separation;
          }
          if (name == ManifestStrings.ResolveString(-42067309)) {
               return ColorSpaceKind.DeviceN;
          }
          return ColorSpaceKind.None;
     }
     internal static ColorSpaceKind ResolveColorSpace(IndirectObject document, NameAtom atom) {
          // A bare name maps only to the four families checked below. A name equal to one of the
          // array-only strings, such as the one mapped to ICCBased above, gives None here.
          string name = WebAlvetor.IG.Atoms.Atom.GetNameText(atom);
          if (string.IsNullOrEmpty(name)) {
               return ColorSpaceKind.None;
          }
          if (name == ManifestStrings.ResolveString(-42045617)) {
               return ColorSpaceKind.DeviceGray;
          }
          if (name == ManifestStrings.ResolveString(-42065539)) {
               return ColorSpaceKind.DeviceRGB;
          }
          if (name == ManifestStrings.ResolveString(-42067375)) {
               return ColorSpaceKind.DeviceCMYK;
          }
          if (name == ManifestStrings.ResolveString(-42067327)) {
               return ColorSpaceKind.Pattern;
          }
          return ColorSpaceKind.None;
     }
}
