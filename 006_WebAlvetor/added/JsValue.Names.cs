// Restored for the build: PropertyDefinition's JSGet/JSSet hand the engine the getter/setter value's native
// function handle as `value.agxe` (CallbackHost.WriteProperty writes it into the getter/setter slot); a JsValue's
// one native handle is its field `handle` (GetNativeHandle returns it): a getter of that name.
internal sealed partial class JsValue
{
    internal System.IntPtr agxe => this.handle;
}
