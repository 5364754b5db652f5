/*
 * Abstract base for SWF filters; each subclass reports its SwfFilterType.
 */
using WebAlvetor.FlashEngine.Internal;

namespace WebAlvetor.FlashEngine
{
	abstract class SwfFilter
	{
		protected SwfFilter()
		{
		}

		public abstract SwfFilterType FilterType
		{
			get;
		}		
	}
}
