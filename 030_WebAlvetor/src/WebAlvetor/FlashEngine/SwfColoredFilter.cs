/*
 * Base for filters with blur, strength and flag fields, where subclasses supply FilterType. The
 * explicit ISwfColoredFilter members turn the Fixed32 and Fixed16 fields into doubles through
 * Float. They also expose the pass count as Quality and KnockOut as Knockout.
 */
namespace WebAlvetor.FlashEngine
{
	internal abstract class SwfColoredFilter : ISwfColoredFilter, ISwfFilter
	{
		public Fixed32 BlurX;
		public Fixed32 BlurY;
		public Fixed16 Strength;
		public SwfFilterFlags FilterFlags;
		public abstract SwfFilterType FilterType
		{
			get;
		}
		double ISwfColoredFilter.BlurX
		{
			get
			{
				return this.BlurX.Float;
			}
		}
		double ISwfColoredFilter.BlurY
		{
			get
			{
				return this.BlurY.Float;
			}
		}
		double ISwfColoredFilter.Strength
		{
			get
			{
				return this.Strength.Float;
			}
		}
		int ISwfColoredFilter.Quality
		{
			get
			{
				return FilterFlags.PassCount;
			}
		}
		bool ISwfColoredFilter.Knockout
		{
			get
			{
				return this.FilterFlags.KnockOut;
			}
		}
	}
}
