/*
 * A Doc whose native document can be swapped. Reincarnate adopts an existing NDoc and reruns
 * Initialize, and Dispose puts a fresh NDoc in place before the base disposal runs.
 */
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf8.Internal {
	internal sealed class ReincarnatedDoc : Doc {

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0#")]
		public ReincarnatedDoc() : base(new NDoc()) {
		}

		public void Reincarnate(NDoc inDoc) {
			mDoc = inDoc;
			Initialize();
		}

		protected override void Dispose(bool disposing) {
			mDoc = new NDoc();
			base.Dispose(disposing);
		}

	}

}
