/*
 * Base for fill styles that also serve as their own morph style. By default OriginalStyle is the
 * style itself, Ratio is 0, and ToFillStyle returns the same object for every ratio. Default is a
 * shared instance.
 */
namespace WebAlvetor.FlashEngine
{
	abstract class SwfFillStyle : ISwfFillStyle, ISwfMorphFillStyle
	{
		private sealed class DefaultStyle : SwfFillStyle
		{
			public DefaultStyle() : base() { }
			public override SwfFillStyleType StyleType { get { return SwfFillStyleType.Default; } }
		}

		protected SwfFillStyle() : base() { }
		public abstract SwfFillStyleType StyleType { get; }
		public static readonly SwfFillStyle Default = new DefaultStyle();

		public virtual ISwfMorphFillStyle OriginalStyle
		{
			get { return this; }
		}

		public virtual ushort Ratio
		{
			get { return 0; }
		}

		ISwfFillStyle ISwfMorphFillStyle.ToFillStyle(ushort ratio)
		{
			return this;
		}
	}
}
