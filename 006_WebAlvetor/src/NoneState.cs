/*
 * Singleton ElementHolder whose Holder() reports ElementKind2.None, with Instance as its only
 * object.
 */
using System.Runtime.CompilerServices;

internal sealed class NoneState : ElementHolder {
    


    private NoneState() {
    }
    

    public static readonly NoneState Instance=new NoneState();
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 Holder() {
        return ElementKind2.None;
    }
}
