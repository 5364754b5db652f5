internal sealed class TypeTagElement:MappingNodeBase {
    // Constructs a new element.
    public TypeTagElement():base()
    {
    }
    /// <summary>
    /// Returns the kind of this element.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialNameAttribute]
    public override ElementKind2 Holder(){
      // This element always reports the TypeTag kind.
      return ElementKind2.TypeTag;
    }
  }
