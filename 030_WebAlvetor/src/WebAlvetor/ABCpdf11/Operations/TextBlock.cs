/*
 * Builds a tree of laid-out text. Leaves wrap one LayoutFragment and its computed bounds, and
 * groups hold child blocks plus the union of their bounds. Callers grow groups with Add, AddMerge,
 * AddMergeColumn or AddBlock; each tests alignment, overlap or rise before adopting a child and
 * setting its parent. Arrange orders children by position, GetText, GetFragments and GetColumns
 * walk the tree depth-first, and Depth measures it. The six alignment flags only ever turn from
 * true to false, so each accepted block narrows the alignments later blocks must match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	sealed class TextBlock
	{
		public TextBlock(bool b) { isVert=b; }
		private TextBlock()
		{
		}
		/// <summary>
		/// Each child is pointed back to this group, and the group's bounds grow to cover it.
		/// </summary>
		public TextBlock(List<TextBlock> b,bool v)
		{
			blocks=b;
			isVert=v;
			foreach(TextBlock tb in blocks)
			{
				tb.parent=this;
				bounds.Union(tb.bounds);
			}
		}

		/// <summary>
		/// A leaf has blocks set to null, which is what stops the recursive walks below at this
		/// node.
		/// </summary>
		public static TextBlock CreateBlock(LayoutFragment f)
		{
			TextBlock tb=new TextBlock();

			tb.fragment=f;
			tb.bounds=new Bounds(f.CalcBounds());
			tb.blocks=null;
			
			return tb;
		}

		/// <summary>
		/// Takes length fragments starting at start, in order; start 2 and length 3 wraps f[2],
		/// f[3] and f[4].
		/// </summary>
		public static List<TextBlock> CreateBlocks(List<LayoutFragment> f,int start,int length)
		{
			List<TextBlock> ta=new List<TextBlock>();
			for(int i=0;i<length;i++)
			{
				TextBlock b=CreateBlock(f[i+start]);
				ta.Add(b);
			}
			return ta;
		}

		/// <summary>
		/// A group reports its first child's rise, recursively down to a leaf; an empty group gives
		/// 0.
		/// </summary>
		public int Rise()
		{
			if(fragment!=null) return fragment.CalcRise();
			if(blocks.Count>0) return blocks[0].Rise();
			else return 0;	
		}

		public int ColumnHash()
		{
			if(fragment==null) return 0;
			return fragment.ColumnHash();
		}
		

		public string Text()
		{
			return GetText(new StringBuilder()).ToString();
		}

		public Values.CubeDataType CubeType()
		{
			if(fragment!=null) return fragment.CubeType();
			if(blocks.Count>0) return blocks[0].CubeType();
			else return Values.CubeDataType.Unsupported;	
		}
		
		
		/// <summary>
		/// Measures the extent across the stacking direction: width for vertical stacks, height
		/// otherwise.
		/// </summary>
		public double Weight()
		{
			if(isVert) return bounds.Width();
			else return bounds.Height();
		}

		/// <summary>
		/// Leaves and empty groups give MaxValue. A vertical group 30 wide with 3 children gives
		/// 10.
		/// </summary>
		public double MeanWeight()
		{
			if(blocks==null || blocks.Count==0) return double.MaxValue;
			return Weight()/blocks.Count;
		}

		#region Stacking algorithim.
		/// <summary>
		/// Tolerance is FullMatchAccuracy times this block's height. A flag that is already false
		/// is not retested, so once an edge misses it stays out.
		/// </summary>
		public bool Full(TextBlock b)
		{
			double pixelLength=Values.FullMatchAccuracy*bounds.Height();
			if(isLeft)
			{
				double s=Math.Abs(b.bounds.Left()-bounds.Left());
				isLeft=s<pixelLength;
			}
			if(isRight)
			{
				double s=Math.Abs(b.bounds.Right()-bounds.Right());
				isRight=s<pixelLength;
			}				
			if(isCenter)
			{
				double bc=b.bounds.Left()+b.bounds.Height()/2.0;
				double c=bounds.Left()+bounds.Height()/2.0;
				double s=Math.Abs(bc-c);
				isCenter=s<pixelLength;
			}
			return isLeft || isRight || isCenter;
		}

		/// <summary>
		/// Mirrors Full on the other axis, with a tolerance scaled by this block's width.
		/// </summary>
		public bool Vertical(TextBlock b)
		{
			double pixelLength=Values.FullMatchAccuracy*bounds.Width();
			if(isTop)
			{
				double s=Math.Abs(b.bounds.Top()-bounds.Top());
				isTop=s<pixelLength;
			}
			if(isBottom)
			{
				double s=Math.Abs(b.bounds.Bottom()-bounds.Bottom());
				isBottom=s<pixelLength;
			}				
			if(isMiddle)
			{
				double bc=b.bounds.Bottom()+b.bounds.Width()/2.0;
				double c=bounds.Bottom()+bounds.Width()/2.0;
				double s=Math.Abs(bc-c);
				isMiddle=s<pixelLength;
			}
			return isTop || isBottom || isMiddle;
		}
		
		/// <summary>
		/// The flags are saved first so that a rejected block leaves them as they were. The first
		/// child is taken without any alignment test.
		/// </summary>
		public bool Add(TextBlock b,List<TextBlock> rem)
		{
			bool ok=true;
			bool bl=isLeft;
			bool br=isRight;
			bool bc=isCenter;
			bool bt=isTop;
			bool bb=isBottom;
			bool bm=isMiddle;

			if(ok && blocks.Count>0)
			{
				bool full=Full(b);
				bool vertical=Vertical(b);
				ok=isVert?full:vertical;
			}

			if(ok)
			{
				Bounds og=bounds;
				bounds.Union(b.bounds);
				// The candidate is refused if the grown bounds would overlap another block in rem.
				if(blocks.Count>0 && rem!=null) ok=GetIntersection(rem,b)==null;
				if(ok)
				{
					blocks.Add(b);
					b.parent=this;
				}
				else bounds=og;
			}

			if(!ok)
			{
				isLeft=bl;
				isRight=br;
				isCenter=bc;
				isTop=bt;
				isBottom=bb;
				isMiddle=bm;
			}
			return ok;
		}

		/// <summary>
		/// Skips this block, its direct children and b. The first overlapping block is returned,
		/// and null means the grown area is free.
		/// </summary>
		public TextBlock GetIntersection(IEnumerable<TextBlock> r,TextBlock b)
		{
			foreach(TextBlock rb in r)
			{
				if(rb!=this && rb.parent!=this && rb!=b)
				{
					if(bounds.Overlap(rb.bounds)) return rb;
				}
			}
			return null;
		}

		
		/// <summary>
		/// Accepts b only when horizontal extents overlap. Blocks in rem with fewer than
		/// MergeGlueFragmentHeight fragment children are absorbed instead of blocking, and each
		/// absorption enlarges the tested bounds.
		/// </summary>
		public bool AddMerge(TextBlock b,List<TextBlock> rem)
		{
			bool ok=true;
			if(ok && blocks.Count>0)
			{
				ok=!(bounds.Left()>b.bounds.Right() || bounds.Right()<b.bounds.Left());
			}
			if(ok)
			{
				Bounds nb=bounds;
				nb.Union(b.bounds);
				HashSet<TextBlock> merge=null;
				if(blocks.Count>0 && rem!=null)
				{
					for(int i=0;i<rem.Count;i++)
					{
						TextBlock rb=rem[i];
						if(rb!=this && rb!=b)
						{
							if(merge!=null && merge.Contains(rb)) continue;
							if(rb.TotalBlocks()<Values.MergeGlueFragmentHeight)
							{
								if(merge==null) merge=new HashSet<TextBlock>();
								merge.Add(rb);
								nb.Union(rb.bounds);
								// Going back to the start of the list makes blocks already passed
								// get tested against the enlarged bounds; the set stops them from
								// being absorbed twice.
								i=0;
								continue;
							}
							ok=!nb.Overlap(rb.bounds);
							if(!ok) break;
						}
					}
				}
				if(ok)
				{
					blocks.Add(b);
					b.parent=this;
					if(merge!=null)
					{
						foreach(TextBlock mb in merge)
						{
							blocks.Add(mb);
							mb.parent=this;
							// Absorbed blocks leave rem so the caller no longer treats them as
							// separate candidates.
							rem.Remove(mb);
						}
					}
					bounds=nb;
				}
			}
			return ok;
		}
		

		/// <summary>
		/// b must be a group, since its children are read. hm records the column keys gathered by
		/// each group; after the first child, b joins only if more than MergeColumnFragmentRatio of
		/// its children share a key. For example, 4 children at ratio 0.5 need at least 3 shared
		/// keys.
		/// </summary>
		public bool AddMergeColumn(TextBlock b,List<TextBlock> rm,Dictionary<TextBlock,HashSet<int>> hm)
		{
			bool ok=true;
			if(ok && blocks.Count>0)
			{
				// Requires the vertical extents of this group and b to overlap.
				ok=!(bounds.Top()<b.bounds.Bottom() || bounds.Bottom()>b.bounds.Top());
			}
			if(ok)
			{
				Bounds nb=bounds;
				nb.Union(b.bounds);
				if(blocks.Count>0 && rm!=null)
				{
					for(int i=0;i<rm.Count;i++)
					{
						TextBlock rb=rm[i];
						if(rb.parent!=this && rb!=b)
						{
							ok=!nb.Overlap(rb.bounds);
							if(!ok) break;
						}
					}
				}
				HashSet<int> nhb=null;
				HashSet<int> nm=null;
				if(ok)
				{
					nm=new HashSet<int>();
					foreach(TextBlock bb in b.blocks)
					{
						int h=(bb.fragment!=null)?bb.fragment.ColumnKey():-1;
						if (h>=0) nm.Add(h);
					}

					hm.TryGetValue(this,out nhb);
					if(blocks.Count>0)
					{
						// A non-empty group with no recorded keys refuses every block.
						ok=(nhb!=null);
						if(ok)
						{
							nm.IntersectWith(nhb);
							ok=nm.Count>(b.blocks.Count*Values.MergeColumnFragmentRatio);
						}
					}
				}
				if(ok)
				{
					blocks.Add(b);
					b.parent=this;
					bounds=nb;
					// The first accepted block stores its key set, and later blocks add to it.
					if(nhb==null) hm[this]=nm;
					else nhb.UnionWith(nm);
				}
			}
			return ok;
		}

		public bool AddBlock(TextBlock b)
		{
			// Only a nonzero rise that differs from the first child's is refused. With a first
			// child of rise 3, a block of rise 5 fails and one of rise 0 joins.
			if(b.Rise()!=0 && blocks.Count>0 && blocks[0].Rise()!=b.Rise()) return false;	
			bounds.Union(b.bounds);
			blocks.Add(b);
			b.parent=this;
			return true;
		}

		public TextBlock CreateBlock()
		{
			TextBlock b=new TextBlock(false);
			AddBlock(b);
			return b;
		}

		public void ClearBlock()
		{
			bounds=new Bounds();
			blocks.Clear();
		}

		public void CalcBlockBounds()
		{
			bounds=new Bounds();
			foreach(TextBlock b in blocks) bounds.Union(b.bounds);
		}
		#endregion Stacking algorithim.

		#region Sorting.
		public void Arrange(bool up,bool inOrder)
		{
			Arrange(up,inOrder,true);
		}

		/// <summary>
		/// Children are arranged before their parent. Vertical stacks put the highest Top first,
		/// and horizontal ones put the smallest Left first; each is reversed by its own flag.
		/// </summary>
		public void Arrange(bool up,bool inOrder,bool recurse)
		{
			if(blocks==null) return;
			if(recurse) foreach(TextBlock tb in blocks) tb.Arrange(up,inOrder);
			
			if(isVert)
			{
				blocks.Sort(delegate(TextBlock b1,TextBlock b2)
					{
						double d2=b2.bounds.Top()-b1.bounds.Top();
						if(d2<0) return -1;
						if(d2>0) return 1;
						return 0;                                        
					}
				);
				if(!inOrder) blocks.Reverse();
			}
			else
			{
				blocks.Sort(delegate(TextBlock b1,TextBlock b2)
					{
						double d2=b1.bounds.Left()-b2.bounds.Left();
						if(d2<0) return -1;
						if(d2>0) return 1;
						return 0;                                        
					}
				);
				if(!up) blocks.Reverse();
			}
		}

		/// <summary>
		/// Tops within accuracy count as level. Level blocks are then ordered by right edge
		/// descending when hz is set, else by left edge ascending.
		/// </summary>
		public static void SortTops(List<TextBlock> tb,double accuracy,bool hz)
		{
			double pixelLength=accuracy;
			bool horizontal=hz;
			tb.Sort(delegate(TextBlock b1,TextBlock b2)
				{
					double d1=b2.bounds.Top()-b1.bounds.Top();
					if(d1<-pixelLength) return -1;
					if(d1>pixelLength) return 1;
					double d2=(horizontal?(b2.bounds.Right()-b1.bounds.Right()):(b1.bounds.Left()-b2.bounds.Left()));
					if(d2<-pixelLength) return -1;
					if(d2>pixelLength) return 1;
					return 0;
				}
			);
		}

		

		public StringBuilder GetText(StringBuilder b)
		{
			return GetText(b,1000);
		}
		/// <summary>
		/// Once the depth budget of 1000 runs out, an explicit StackOverflowException is thrown
		/// instead of recursing further. Children are written before the block's own fragment, one
		/// line per fragment.
		/// </summary>
		public StringBuilder GetText(StringBuilder b,int depth)
		{
			if(depth--<=0) throw new StackOverflowException();
			if(blocks!=null)
			{
				foreach(TextBlock c in blocks) c.GetText(b,depth);
			}

			if(fragment!=null) 
			{
				b.AppendLine(fragment.GetText());
			}
			return b;
		}
		/// <summary>
		/// Returns the first fragment found in depth-first order.
		/// </summary>
		public LayoutFragment GetFragment()
		{
			if(fragment!=null) return fragment;
			for(int i=0;i<blocks.Count;i++)
			{
				LayoutFragment f=blocks[i].GetFragment();
				if(f!=null) return f;
			}
			
			return null;
		}
		public List<LayoutFragment> GetFragments(List<LayoutFragment> f)
		{
			GetFragments(f,null);
			return f;
		}
		/// <summary>
		/// Flattens the tree: the children are replaced by every fragment-holding block beneath,
		/// each reparented to this block.
		/// </summary>
		public void ClearBlocks()
		{
			List<TextBlock> list=new List<TextBlock>();
			GetFragments(null,list);
			blocks=list;
			for(int i=0;i<blocks.Count;i++) blocks[i].parent=this;
		}
		public void GetFragments(List<LayoutFragment> f,List<TextBlock> lt)
		{
			if(blocks!=null)
			{
				foreach(TextBlock c in blocks) c.GetFragments(f,lt);
			}
			if(fragment!=null)
			{
				if(f!=null) f.Add(fragment);
				if(lt!=null) lt.Add(this);
			}
		}

		public void GetColumns(Dictionary<int,List<TextBlock>> d,
			Dictionary<int,List<TextBlock>> mix)
		{
			bool lastMixed=false;
			GetColumns(d,mix,ref lastMixed);
		}
		/// <summary>
		/// Leaves are keyed by Rise. Runs of mixed fragments become glue groups inside the column
		/// list d, and other leaves go to mix. lastMixed is passed by reference so a run can span
		/// siblings, and opening a new column resets it.
		/// </summary>
		public void GetColumns(Dictionary<int,List<TextBlock>> d,
			Dictionary<int,List<TextBlock>> mix,ref bool lastMixed)
		{
			if(blocks!=null)
			{
				foreach(TextBlock c in blocks) c.GetColumns(d,mix,ref lastMixed);
			}
			if (fragment!=null) 
			{
				List<TextBlock> col=null;
				d.TryGetValue(Rise(),out col);
				if(col==null)
				{ 
					col=new List<TextBlock>(); 
					d[Rise()]=col; 
					lastMixed=false;
				}

				bool gl=false;
				bool ch=fragment.IsMixed();

				// A mixed leaf that starts a run opens a new group. Later mixed leaves join the
				// last group, and a further group is started if AddBlock refuses one because its
				// rise differs.
				if(!lastMixed && ch)
				{
					col.Add(new TextBlock());
					lastMixed=true;
					gl=true;
				}
				if(lastMixed && ch)
				{
					if(!col[col.Count-1].AddBlock(this))
					{
						col.Add(new TextBlock());
						col[col.Count-1].AddBlock(this);
					}
					gl=true;
				}
				lastMixed=ch;
				if(!gl)
				{
					List<TextBlock> nmix=null;
					mix.TryGetValue(Rise(),out nmix);
					if(nmix==null) 
					{ 
						nmix=new List<TextBlock>(); 
						mix[Rise()]=nmix;
					}
					nmix.Add(this);
				}
			}
		}
		#endregion Sorting.

		public int Depth()
		{
			int d=0,nb=0;
			Depth(this,0,ref d,ref nb,1000);
			return d;
		}
		public int TotalBlocks()
		{
			int d=0,nb=0;
			Depth(this,0,ref d,ref nb,1000);
			return nb;
		}
		public bool IsValid()
		{
			int d=0,nb=0;
			Depth(this,0,ref d,ref nb,1000);
			return d<1000;
		}
		

		/// <summary>
		/// d keeps the deepest level reached, capped at maximum, and nb counts children holding a
		/// fragment. IsValid is false when the cap of 1000 is reached.
		/// </summary>
		static void Depth(TextBlock b,int depth,ref int d,ref int nb,int maximum)
		{
			if(depth>d) d=depth;
			if(depth>=maximum) return;
			if(b.blocks!=null)
			{
				foreach(TextBlock c in b.blocks)
				{
					Depth(c,depth+1,ref d,ref nb,maximum);
					if(c.fragment!=null) nb++;
				}
			}
		}

		public int index;
		public LayoutFragment fragment;
		public TextBlock parent;
		/// <summary>
		/// Covers the fragment for a leaf, or the union of the children for a group.
		/// </summary>
		public Bounds bounds;
		public Bounds[] areas;
		public int order;
		public string label;
		/// <summary>
		/// Starts empty, but CreateBlock sets it to null for leaves.
		/// </summary>
		public List<TextBlock> blocks=new List<TextBlock>();
		
		public bool isVert=true;
		/// <summary>
		/// These start true, so the first alignment test can only clear them.
		/// </summary>
		public bool isLeft=true;
		public bool isRight=true;
		public bool isCenter=true;

		public bool isTop=true;
		public bool isBottom=true;
		public bool isMiddle=true;
	}
}
