internal sealed partial class JsValue
{
    internal System.IntPtr agxe => this.handle;
}
