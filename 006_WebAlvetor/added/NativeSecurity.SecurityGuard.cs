// The guard the Office hosts hold while they open a document.
internal partial class NativeSecurity
{
	internal sealed partial class SecurityGuard
	{
		private readonly ProductKind product;
		private readonly System.IntPtr window;
		private readonly int processId;
		private readonly bool flag;

		public SecurityGuard(ProductKind product, System.IntPtr window, int processId, bool flag)
		{
			this.product = product;
			this.window = window;
			this.processId = processId;
			this.flag = flag;
		}
	}
}
