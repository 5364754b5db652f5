/*
 * Shared base for both remove-object control tags, holding the depth to clear.
 */
using System;
namespace WebAlvetor.FlashEngine {
	internal abstract class SwfRemoveObjectBaseTag:SwfControlTag {
		public UInt16 Depth;
		protected SwfRemoveObjectBaseTag() {
		}
	}
}
