/// <summary>
/// Drawable base for template nodes that carries a source, a slot index, a name, a depth and a scan
/// scope. The copy constructor copies the base part and then these five fields, so the copy shares
/// the Source and Scope references with the original. Cloning goes through CreateClone to the
/// subclass's Clone, and the slot index is also returned as the node's stack offset.
/// </summary>
internal abstract class TemplateNode
    : DrawableBase {
              public TemplateSource Source;
                    public ushort SlotIndex;
                                          public string Name;
                                                                public ushort Depth2;
                                                                                      public ScanState Scope;
                                                                                                            public abstract TemplateNode Clone();
                                                                                                                  public TemplateNode() {
    }


    public TemplateNode(DrawableBase source)
        : base(source) {
    }


    public TemplateNode(TemplateNode other)
        : base((DrawableBase) other) {
        Source = other.Source;
        SlotIndex = other.SlotIndex;
        Name = other.Name;
        Depth2 = other.Depth2;
        Scope = other.Scope; }


    [System.Runtime.CompilerServices.SpecialName]
    public override ushort GetStackOffset() {
        return SlotIndex; }


    protected override DrawableBase CreateClone() {
        return Clone(); } }
