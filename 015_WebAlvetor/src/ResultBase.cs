/// <summary>
/// Abstract field spec that narrows GetOutput to a ProxyHolder of T0 and passes its source to the
/// base constructor.
/// </summary>
internal abstract class ResultBase<T0>
    : FieldSpec {
              public abstract override ProxyHolder<T0> GetOutput();
                                                                              protected ResultBase(FieldSource source)
        : base(source) {
    } }
