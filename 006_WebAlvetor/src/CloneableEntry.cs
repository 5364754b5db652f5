/// <summary>
/// Entry atom whose copy is always a new CloneableEntry built through the source-copying
/// constructor.
/// </summary>
internal sealed class CloneableEntry : AtomBase {
     public CloneableEntry() {
     }
     public CloneableEntry(AtomBase source) : base(source) {
     }
     /// <summary>
     /// Copies through the base copy constructor, as the AtomBase overload above does.
     /// </summary>
     public CloneableEntry(CloneableEntry source) : base(source) {
     }
     public override ElementKind2 Holder() {
          return ElementKind2.Entry;
     }
     protected override AtomBase CreateCopy() {
          // Copies made through the base class also come out as CloneableEntry and keep the Entry
          // holder kind.
          return Clone();
     }
     public CloneableEntry Clone() {
          return new CloneableEntry(this);
     }
}
