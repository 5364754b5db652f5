namespace WebAlvetor.ABCpdf9.Operations
{
	using System;
	using System.Text;
	using System.Collections.Generic;

	/// <summary>
	/// Node of the block tree. A leaf carries one TextRow and has null children. An interior block
	/// groups children along one axis and keeps the alignments they all share.
	/// </summary>
	internal sealed class TextBlock
	{
		// attributes
		public bool isMarked;
		public TextRow row;  // info from the doc text analysis
		public TextBlock parent;
		public Rectangle boundingBox;
		public bool isRowX = true;  // boolean indicating whether the block proceeds by row or by column
		public List<TextBlock> children = new List<TextBlock>();
		// alignments that still hold for all children of the block
		public bool isCheckLeft = true;
		public bool isCheckRight = true;
		public bool isCheckCenter = true;
		public bool isCheckTop = true;
		public bool isCheckBottom = true;
		public bool isCheckVCenter = true;

		/// <summary>
		/// Constructor -- see TextBlock.Convert for leaf blocks
		/// </summary>
		/// <param name="isXoverY">whether the block is X over Y or Y over X</param>
		public TextBlock(bool isXoverY)
		{
			this.isRowX = isXoverY;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		private TextBlock() { }

		/// <summary>
		/// Helper function for interior node blocks
		/// </summary>
		/// <param name="children">List of child text blocks that make up this block</param>
		/// <param name="isXoverY">Whether the combination of text blocks is X-over-Y (vertical)</param>
		public TextBlock(List<TextBlock> children, bool isXoverY)
		{
            this.children = children;
            foreach (var tb in this.children)
			{
                tb.parent = this;
                boundingBox.Union(tb.boundingBox);
            }
            this.isRowX = isXoverY;
		}

		public static List<TextBlock> Convert(List<TextRow> lines, int start, int length)
		{
			// convert a portion of a list of logical lines into leaf text blocks
			var output = new List<TextBlock>();
			for (int i = 0; i < length; i++)
			{
				TextRow row = lines[i + start];
				TextBlock block = new TextBlock();
				block.row = row;
				block.boundingBox = new Rectangle(row.GetBounds());
				// A null children list marks a leaf. Code that walks the tree checks for null
				// before recursing.
				block.children = null;  // not needed
				output.Add(block);
			}
			return output;
		}

		public int GetPage()
		{
			if (row != null)
			{
				return row.GetPage();
			}
			if (children.Count > 0)
			{
				return children[0].GetPage();
			}
			return 0;
		}

		public int GetChunkCount()
		{
			if (row == null)
			{
				return 0;
			}
			return row.GetChunkCount();
		}

		/// <summary>
		/// Convert a text block data structure back into text.
		/// </summary>
		public string ToUnicode()
		{
			return this.ToStringChunks(new StringBuilder()).ToString();
		}

		/// <summary>
		/// Test to see if blocks are close enough to already be contributing to a text block
		/// </summary>
		public bool WithinClusterX(TextBlock b)
		{
			// The tolerance scales with this block's own width, so wider blocks accept larger
			// offsets.
			double eps = AnalysisFormat.OffsetWithinLine * this.boundingBox.Width();
			if (isCheckLeft)
			{
				double diff_left = Math.Abs(b.boundingBox.Left() - this.boundingBox.Left());
				isCheckLeft = diff_left < eps;
			}
			if (isCheckRight)
			{
				double diff_right = Math.Abs(b.boundingBox.Right() - this.boundingBox.Right());
				isCheckRight = diff_right < eps;
			}
			if (isCheckCenter)
			{
				double c1 = b.boundingBox.Left() + b.boundingBox.Width() / 2;
				double c2 = this.boundingBox.Left() + this.boundingBox.Width() / 2;
				double diff_center = Math.Abs(c1 - c2);
				isCheckCenter = diff_center < eps;
			}
			// Each alignment that fails is switched off for good, so a block stays aligned only on
			// the edges that all of its children share.
			return isCheckLeft || isCheckRight || isCheckCenter;
		}

		/// <summary>
		/// Test to see if blocks should be grouped together into a shared text block.
		/// Generally indicates that two elements are on the same logical line in the text.
		/// </summary>
		public bool WithinClusterY(TextBlock b)
		{
			double eps = AnalysisFormat.OffsetWithinLine * this.boundingBox.Height();
			if (isCheckTop)
			{
				double diff_top = Math.Abs(b.boundingBox.Top() - this.boundingBox.Top());
				isCheckTop = diff_top < eps;
			}
			if (isCheckBottom)
			{
				double diff_bottom = Math.Abs(b.boundingBox.Bottom() - this.boundingBox.Bottom());
				isCheckBottom = diff_bottom < eps;
			}
			if (isCheckVCenter)
			{
				double c1 = b.boundingBox.Bottom() + b.boundingBox.Height() / 2;
				double c2 = this.boundingBox.Bottom() + this.boundingBox.Height() / 2;
				double diff_center = Math.Abs(c1 - c2);
				isCheckVCenter = diff_center < eps;
			}
			return isCheckTop || isCheckBottom || isCheckVCenter;
		}

		/// <summary>
		/// Tries to add a block to this one.  The block must be aligned with
		/// this block, and when a frame is given the grown block must not overlap
		/// any other block of the frame.  On failure the alignment state is restored.
		/// </summary>
		public bool AddX(TextBlock b, List<TextBlock> newFrame)
		{
			bool isOk = true;

			// Check contributing bits
			bool oldleft = isCheckLeft;
			bool oldright = isCheckRight;
			bool oldcenter = isCheckCenter;
			bool oldtop = isCheckTop;
			bool oldbottom = isCheckBottom;
			bool oldvcenter = isCheckVCenter;
			// The first child is accepted with no alignment test, and its bounds anchor the block.
			if (isOk && children.Count > 0)
			{
				// Update left bit
				bool isLeft = WithinClusterX(b);
				bool isTop = WithinClusterY(b);
				// A row-wise block needs horizontal alignment, and a column-wise block needs
				// vertical alignment.
				isOk = isRowX ? isLeft : isTop;
			}

			// Push new bounds
			Rectangle box = boundingBox;
			if (isOk) // anchored by the first child
			{
				box.Union(b.boundingBox);
			}

			// Check if the addition fits in the newFrame
			if (isOk && children.Count > 0 && newFrame != null)
			{
				foreach (TextBlock i in newFrame)
				{
					// The block's own children and the candidate are skipped. Any other
					// overlapping block in the frame rejects the addition.
					if ((i.parent != this) && (i != b))
					{
						isOk = !box.Overlaps(i.boundingBox);
						if (!isOk) break;
					}
				}
			}

			if (isOk)
			{
				children.Add(b);
				b.parent = this;
				this.boundingBox = box;
			}
			else
			{
				// The alignment tests above may have cleared flags. They are put back so a
				// rejected candidate leaves no trace.
				isCheckLeft = oldleft;
				isCheckRight = oldright;
				isCheckCenter = oldcenter;
				isCheckTop = oldtop;
				isCheckBottom = oldbottom;
				isCheckVCenter = oldvcenter;
			}

			return isOk;
		}

		/// <summary>
		/// Sort everything in the TextBlock so that it will be written in reading order
		/// to the final document.
		/// </summary>
		/// <param name="isXFlip">whether the block is "flipped" in the X axis (it will be normalized, and then flipped when we
		/// return to user coordinates).</param>
		/// <param name="isYFlip">whether the block is "flipped" in the Y axis (it will be normalized, and then flipped when we
		/// return to user coordinates).</param>
		public void SortReadingOrder(bool isXFlip, bool isYFlip)
		{

			if (children == null)
			{
				return;
			}
			foreach (TextBlock child in children)
			{
				child.SortReadingOrder(isXFlip, isYFlip);
			}
			if (isRowX)
			{
				// Sorted by descending top, then reversed unless flipped, so by default children
				// run from bottom to top.
				children.Sort(delegate(TextBlock a, TextBlock b)
				{
					double foo = b.boundingBox.Top() - a.boundingBox.Top();
					if (foo < 0.0) return -1;
					if (foo > 0.0) return 1;
					return 0;
				});
				if (!isYFlip) children.Reverse();
			}
			else
			{
				// Sorted by ascending left, then reversed unless flipped.
				children.Sort(delegate(TextBlock a, TextBlock b)
				{
					double foo = a.boundingBox.Left() - b.boundingBox.Left();
					if (foo < 0.0) return -1;
					if (foo > 0.0) return 1;
					return 0;
				});
				if (!isXFlip) children.Reverse();
			}
		}

		/// <summary>
		/// Obtain a representation of all of the text within this text block for
		/// export purposes.
		/// </summary>
		/// <param name="sb">Target in which to store the analysis result</param>
		public StringBuilder ToStringChunks(StringBuilder sb)
		{
			if (children != null)
			{
				foreach (TextBlock ptext in children)
				{
            ptext.ToStringChunks(sb);
				}
			}
			if (row != null)
			{
				sb.AppendLine(row.GetChunk());
			}
			return sb;
		}

		/// <summary>
		/// Retrieve a flattened list of text rows in order from the owning object
		/// </summary>
		public List<TextRow> ToRawTextArray(List<TextRow> ptsa)
		{
			if (children != null)
			{
				foreach (TextBlock ptext in children)
				{
            ptext.ToRawTextArray(ptsa);
				}
			}
			if (row != null)
			{
				ptsa.Add(row);
			}
			return ptsa;
		}

		/// <summary>
		/// Gets the maximum nesting depth of the block tree.
		/// </summary>
		public int GetRowCount()
		{
			// This is the tree depth, not a row count. A leaf returns 0 and a block of leaves
			// returns 1.
			int depth = 0;
			GetRowCount(this, 0, ref depth);
			return depth;
		}

		private static void GetRowCount(TextBlock b, int c, ref int depth)
		{
			if (c > depth)
			{
				depth = c;
			}
			if (b.children != null)
			{
				foreach (TextBlock ptext in b.children)
				{
					GetRowCount(ptext, c + 1, ref depth);
				}
			}
		}
	}
}
