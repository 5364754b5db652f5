/*
 * Abstract base whose only member is a Movie property that each subclass must supply.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfSpriteActions {
		protected SwfSpriteActions() {
		}
		
		public abstract SwfMovie Movie {
			get;
		}
	}
}
