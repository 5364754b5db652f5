/*
 * Builds and reorganises a tree of text blocks, where leaves wrap one text state (biv) with its
 * bounds and containers hold children whose bounds they merge into their own. Blocks are grouped
 * by bgsx, which accepts a candidate only while alignment flags stay true and the grown bounds do
 * not hit an unrelated block. Other methods reorder children, write leaf text out depth-first,
 * flatten the tree, split leaves into runs and singles by their bgsp key, and measure depth and
 * leaf count.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf10.Operations
{
	internal sealed class TextBlock
	{
		public TextBlock bgsc;	//parent
		public int bgry;
		public biv bgsa;	//text state
		public List<TextBlock> bgsb = new List<TextBlock>();	//child textblocks
		public bool bgrz = true;	//xy/yx
		public qv bgsd;	//boundblock
		public qv[] bgse;	//stringblocks - i.e. discrete readouts of text
		public int bgsf;	//string block index
		public string bgsg;
		/// <summary>
		/// These flags start true, are only turned false by bgsv and bgsw, and are put back by bgsx
		/// when a candidate is rejected.
		/// </summary>
		public bool bgsh = true, bgsi = true, bgsj = true;	//left, top, center are stable
		public bool bgsk = true, bgsl = true, bgsm = true;	//right, bottom, center are stable

		private TextBlock() {
		}
		public TextBlock(bool xyOrder) {
			bgrz = xyOrder;
		}
		/// <summary>
		/// Each child is re-parented to this block and its bounds are merged into bgsd.
		/// </summary>
		public TextBlock(List<TextBlock> children, bool xyOrder) : this() {
			bgsb = children;
			bgrz = xyOrder;
			foreach(TextBlock child in bgsb) {
				child.bgsc = this;
				bgsd.kso(child.bgsd);
			}
		}
		/// <summary>
		/// Creates one leaf per state in states[start] to states[start+count-1], in order.
		/// </summary>
		public static List<TextBlock> bgsn(List<biv> states, int start, int count) {
			List<TextBlock> blocks = new List<TextBlock>();
			for(int index=0; index < count; index++) {
				TextBlock block = bgso(states[index+start]);
				blocks.Add(block);
			}
			return blocks;
		}
		public static TextBlock bgso(biv state) {
			// Leaves get a null child list, which the recursive walkers check before iterating.
			return new TextBlock() { bgsa = state, bgsd = new qv(state.absa()), bgsb = null };
		}
		/// <summary>
		/// Uses this block's own state, else the first child's key recursively, so a container
		/// takes the key of its first leaf; 0 when nothing is found.
		/// </summary>
		public int bgsp() {
			if(bgsa != null) return bgsa.abrp();
			if(bgsb.Count>0) return bgsb[0].bgsp();
			return 0;
		}
		public int bgsq() {
			if(bgsa == null) return 0;
			return bgsa.abrs();
		}
		public string bgsr() {
			return bgtg(new StringBuilder()).ToString();
		}
		public cpj.cpk bgss() {
			if(bgsa != null) return bgsa.abro();
			if(bgsb.Count>0) return bgsb[0].bgss();
			return (cpj.cpk)0;
		}
		public double bgst() {
			if(bgrz) return bgsd.ksk();
			else return bgsd.ksj();
		}
		/// <summary>
		/// Average extent per child along the reading axis; for example, an extent of 120 over 4
		/// children gives 30.
		/// </summary>
		public double bgsu() {
			if(bgsb == null || bgsb.Count == 0) return double.MaxValue;
			return bgst() / bgsb.Count;
		}
		/// <summary>
		/// The tolerance scales with this block's ksj, and the result is true while at least one
		/// alignment survives.
		/// </summary>
		public bool bgsv(TextBlock other) {	//vertical stability class xy
			double tolerance = cpj.apls * bgsd.ksj();
			if(bgsh) bgsh = Math.Abs(other.bgsd.ksf() - bgsd.ksf()) < tolerance;
			if(bgsi) bgsi = Math.Abs(other.bgsd.ksg() - bgsd.ksg()) < tolerance;
			if(bgsj) bgsj = Math.Abs(other.bgsd.ksf() + other.bgsd.ksj() / 2 - (bgsd.ksf() + bgsd.ksj()/2)) < tolerance;
			return bgsh || bgsi || bgsj;
		}
		public bool bgsw(TextBlock other) {	//horizontal stability class yx
			double tolerance = cpj.apls * bgsd.ksk();
			if(bgsk) bgsk = Math.Abs(other.bgsd.ksh() - bgsd.ksh()) < tolerance;
			if(bgsl) bgsl = Math.Abs(other.bgsd.ksi() - bgsd.ksi()) < tolerance;
			if(bgsm) bgsm = Math.Abs(other.bgsd.ksi() + other.bgsd.ksk() / 2 - (bgsd.ksi() + bgsd.ksk()/2)) < tolerance;
			return bgsk || bgsl || bgsm;
		}
		/// <summary>
		/// Tries to adopt other. On rejection, bounds and all six flags are restored so a failed
		/// try leaves no trace.
		/// </summary>
		public bool bgsx(TextBlock other, List<TextBlock> others) {
			bool accepted = true;
			bool oldLeft = bgsh, oldTop = bgsi, oldCenter = bgsj;
			bool oldRight = bgsk, oldBottom = bgsl, oldMiddle = bgsm;
			// The first child skips the alignment test, so an empty container always accepts it.
			if(accepted && bgsb.Count > 0) {
				bool vertical = bgsv(other);
				bool horizontal = bgsw(other);
				accepted = bgrz ? vertical : horizontal;
			}
			if (accepted) {
				qv oldBounds = bgsd;
				bgsd.kso(other.bgsd);
				// With the bounds already grown, any block in others that now meets them rejects
				// the candidate.
				if(bgsb.Count>0 && others != null) accepted = bgsy(others,other) == null;
				if(accepted) {
					bgsb.Add(other);
					other.bgsc = this;
				}
				else bgsd = oldBounds;
			}
			if (!accepted) {
				bgsh = oldLeft; bgsi = oldTop; bgsj = oldCenter;
				bgsk = oldRight; bgsl = oldBottom; bgsm = oldMiddle;
			}
			return accepted;
		}

		/// <summary>
		/// Returns the first block whose bounds meet this block's, skipping itself, its direct
		/// children and exclude; null if none.
		/// </summary>
		public TextBlock bgsy(IEnumerable<TextBlock> blocks, TextBlock exclude) {
			foreach(TextBlock block in blocks) {
				if(block != this && block.bgsc != this && block != exclude && bgsd.ksn(block.bgsd)) return block;
			}
			return null;
		}
		public bool bgsz(TextBlock child) {
			// A child with a non-zero key is refused when it differs from the first child's key; a
			// zero-key child is always taken.
			if(child.bgsp() != 0 && bgsb.Count >0 && bgsb[0].bgsp() != child.bgsp()) return false;
			qv bounds = bgsd;
			bounds.kso(child.bgsd);
			bgsd = bounds;
			bgsb.Add(child);
			child.bgsc = this;
			return true;
		}
		public TextBlock bgta() {
			// The new child has no state and no children, so its key is 0 and bgsz always accepts
			// it.
			TextBlock child = new TextBlock(false);
			bgsz(child);
			return child;
		}
		public void bgtb() {
			bgsd = new qv();
			bgsb.Clear();
		}
		public void bgtc() {
			bgsd = new qv();
			foreach(TextBlock child in bgsb) bgsd.kso(child.bgsd);
		}
		public void bgtd(bool leftToRight, bool topToBottom) {
			bgte(leftToRight, topToBottom, true);
		}
		public void bgte(bool leftToRight, bool topToBottom, bool recurse) {
			if(bgsb == null) return;
			if(recurse) foreach(TextBlock child in bgsb) child.bgtd(leftToRight, topToBottom);
			if(bgrz) {
				// xy order sorts by ksh from largest to smallest, and the list is reversed
				// afterwards when not top to bottom.
				bgsb.Sort(delegate(TextBlock first, TextBlock second) { double diff = second.bgsd.ksh() - first.bgsd.ksh(); return diff < 0 ? -1 : (diff > 0 ? 1 : 0); });
				if(!topToBottom) bgsb.Reverse();
			}else{
				bgsb.Sort(delegate(TextBlock first, TextBlock second) { double diff = first.bgsd.ksf() - second.bgsd.ksf(); return diff < 0 ? -1 : (diff > 0 ? 1 : 0); });
				if(!leftToRight) bgsb.Reverse();
			}
		}
		/// <summary>
		/// Values within the tolerance count as equal. For example, with tolerance 2, ksh values of
		/// 100 and 99 fall through to comparing ksf.
		/// </summary>
		public static void bgtf(List<TextBlock> blocks, double tolerance) {
			blocks.Sort(delegate(TextBlock first, TextBlock second) {
				double dy = second.bgsd.ksh() - first.bgsd.ksh();
				if(dy < -tolerance) return -1;
				if(dy > tolerance) return 1;
				double dx = first.bgsd.ksf() - second.bgsd.ksf();
				if(dx < -tolerance) return -1;
				if(dx > tolerance) return 1;
				return 0;
			});
		}
		public StringBuilder bgtg(StringBuilder builder) {
			return bgth(builder, 1000);
		}
		public StringBuilder bgth(StringBuilder builder, int depthLimit) {
			// Each level decrements its own copy, so nesting deeper than 1000 levels throws
			// instead of exhausting the real stack.
			if(depthLimit-- <= 0) throw new StackOverflowException();
			if(bgsb != null) foreach(TextBlock child in bgsb) child.bgth(builder, depthLimit);
			if(bgsa != null) builder.AppendLine(bgsa.absb());
			return builder;
		}
		/// <summary>
		/// Returns the state found first in a pre-order walk: its own, else the first child that
		/// yields one.
		/// </summary>
		public biv bgti() {
			if(bgsa != null) return bgsa;
			for(int index=0; index < bgsb.Count; index++) {
				biv state = bgsb[index].bgti();
				if(state != null) return state;
			}
			return null;
		}
		public List<biv> bgtj(List<biv> states) {
			bgtl(states, null);
			return states;
		}
		/// <summary>
		/// Replaces the children with every text-bearing descendant in post-order, dropping
		/// intermediate containers and re-parenting the leaves to this block.
		/// </summary>
		public void bgtk() {
			List<TextBlock> leaves = new List<TextBlock>();
			bgtl(null, leaves);
			this.bgsb = leaves;
			for(int index=0; index < bgsb.Count; index++) bgsb[index].bgsc = this;
		}
		public void bgtl(List<biv> states, List<TextBlock> leaves) {
			if(bgsb != null) foreach(TextBlock child in bgsb) child.bgtl(states, leaves);
			if(bgsa != null) {
				if(states != null) states.Add(bgsa);
				if(leaves != null) leaves.Add(this);
			}
		}
		public void bgtm(Dictionary<int, List<TextBlock>> runs, Dictionary<int, List<TextBlock>> singles) {
			bool inRun = false;
			bgtn(runs, singles, ref inRun);
		}
		/// <summary>
		/// inRun is a single flag shared across all keys and follows the post-order walk of the
		/// leaves.
		/// </summary>
		public void bgtn(Dictionary<int, List<TextBlock>> runs, Dictionary<int, List<TextBlock>> singles, ref bool inRun) {
			if(bgsb != null) foreach(TextBlock child in bgsb) child.bgtn(runs, singles, ref inRun);
			if(bgsa != null) {
				List<TextBlock> runList = null;
				runs.TryGetValue(bgsp(), out runList);
				if(runList == null) {
					runList = new List<TextBlock>();
					runs[bgsp()] = runList;
					// A key seen for the first time always starts outside a run.
					inRun = false;
				}
				bool added = false;
				bool continues = bgsa.abrt();
				if(!inRun && continues) {
					runList.Add(new TextBlock());
					inRun = true;
					added = true;
				}
				if(inRun && continues) {
					if(!runList[runList.Count-1].bgsz(this)) {
						runList.Add(new TextBlock());
						runList[runList.Count-1].bgsz(this);
					}
					added = true;
				}
				// A leaf whose abrt is false ends the run and is filed under singles for its key.
				inRun = continues;
				if(!added) {
					List<TextBlock> singleList = null;
					singles.TryGetValue(bgsp(), out singleList);
					if(singleList == null) {
						singleList = new List<TextBlock>();
						singles[bgsp()] = singleList;
					}
					singleList.Add(this);
				}
			}
		}
		public int bgto() {
			int depth = 0, leafCount = 0;
			Measure(this, 0, ref depth, ref leafCount, 1000);
			return depth;
		}
		public int bgtp() {
			int depth = 0, leafCount = 0;
			Measure(this, 0, ref depth, ref leafCount, 1000);
			return leafCount;
		}
		/// <summary>
		/// True when Measure stopped before reaching its 1000-level cap.
		/// </summary>
		public bool bgtq() {
			int depth = 0, leafCount = 0;
			Measure(this, 0, ref depth, ref leafCount, 1000);
			return depth < 1000;
		}
		/// <summary>
		/// The root is level 0, and maxDepth never exceeds limit. Only children that have a state
		/// are counted as leaves, so the root itself is never counted.
		/// </summary>
		private static void Measure(TextBlock block, int level, ref int maxDepth, ref int leafCount, int limit) {
			if(level > maxDepth) maxDepth = level;
			if(level >= limit) return;
			if(block.bgsb != null){
				foreach(TextBlock child in block.bgsb) {
					Measure(child, level+1, ref maxDepth, ref leafCount, limit);
					if(child.bgsa != null) leafCount++;
				}
			}
		}
	}
}
