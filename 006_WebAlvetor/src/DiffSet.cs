/*
 * Keeps an ordered set of clip-region entries keyed by each entry's `_renderMode`, plus an
 * optional root command, and changes that set by replaying runs of items from a lookup table. Each
 * public Apply method builds a short-lived Applier bound to this set, an evaluator and a
 * container, then calls one operation on it. Several entries at one key are stacked into a
 * ChainedEntry, which holds an optional operand head and an ordered list of further entries.
 * Whenever an entry is added or dropped, Applier's Register and Release methods add session blocks
 * to the evaluator's source-block list, but only when an evaluator is present. MergeEntries walks
 * both sets' ascending keys in step to turn this set into another.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class DiffSet : IEnumerable<KeyValuePair<int, IClipRegion>>, IEnumerable
{
	/// <summary>
	/// Root command: set when ApplyRun meets a Command item, taken from the other set by both
	/// merges, and cleared by ClearAll.
	/// </summary>
	private OperatorCommand _command;
	/// <summary>
	/// Sorted by key. NextKey and MergeEntries both rely on ascending key order. Keys come from the
	/// stored entry's `_renderMode`.
	/// </summary>
	private SortedDictionary<int, IClipRegion> _entries;
	/// <summary>
	/// Only stored and handed back here. The copy constructor does not carry it over, so a copied
	/// set starts with null groups.
	/// </summary>
	private List<List<PathBuilder2>> _groups;

	/// <summary>
	/// Shares the other set's command reference but gives each entry its own copy via `Copy()`, so
	/// later changes to either set's entries do not reach the other.
	/// </summary>
	public DiffSet(DiffSet other)
	{
		_command = other._command;
		_entries = new SortedDictionary<int, IClipRegion>();
		foreach (KeyValuePair<int, IClipRegion> pair in other._entries)
		{
			_entries.Add(pair.Key, pair.Value.Copy());
		}
	}

	public DiffSet()
	{
		_entries = new SortedDictionary<int, IClipRegion>();
	}

	/// <summary>
	/// Empties the set through ClearAll, which releases entries below the cutoff key one by one.
	/// </summary>
	public void Apply(Evaluator2 evaluator, NamedChildContainer container)
	{
		Applier applier = new Applier(this, evaluator, container);
		applier.ClearAll();
	}

	public OperatorCommand GetRoot()
	{
		return _command;
	}

	/// <summary>
	/// Gives null when no command is set, otherwise the command's Payload.
	/// </summary>
	public Color32? GetRootLevel()
	{
		if (_command != null)
			return new Color32?(_command.Payload);
		return default(Color32?);
	}

	public IEnumerable<IClipRegion> GetValues()
	{
		return _entries.Values;
	}

	public int GetCount()
	{
		return _entries.Count;
	}

	public IClipRegion this[int key]
	{
		get
		{
			return _entries[key];
		}
	}

	public IEnumerator<KeyValuePair<int, IClipRegion>> GetEnumerator()
	{
		return _entries.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public List<List<PathBuilder2>> GetGroups()
	{
		return _groups;
	}

	public void SetGroups(List<List<PathBuilder2>> groups)
	{
		_groups = groups;
	}

	/// <summary>
	/// Keys are enumerated in ascending order, so this ends as the largest key plus one. For
	/// example, keys {3, 7} give 8, and an empty set gives 0.
	/// </summary>
	public int NextKey()
	{
		int next = 0;
		foreach (int key in _entries.Keys)
		{
			next = key + 1;
		}
		return next;
	}

	/// <summary>
	/// `Codes` is read as ascending end offsets into `Items`. The run covers `Codes[previous]` up
	/// to `Codes[index]`, and the threshold `Codes[index-1]` marks where the current slice starts.
	/// Example: Codes {2,5,9}, previous 0, index 2 replays items 2..8 with threshold 5, so Provider
	/// items at 2..4 are skipped. The return value is the new `previous`. An out-of-range index
	/// changes nothing and gives back the old one.
	/// </summary>
	public int ApplyRange(Evaluator2 evaluator, SequenceNode node, LookupTable table, int index, int previous)
	{
		if (index >= table.Codes.Length)
		{
			return previous;
		}
		Applier applier = new Applier(this, evaluator, node);
		applier.ApplyRun(table.Items, (previous < 0) ? 0 : table.Codes[previous], table.Codes[index], (index <= 0) ? 0 : table.Codes[index - 1]);
		return index;
	}

	/// <summary>
	/// Takes over the other set's command and brings this set's entries into line with the other's.
	/// </summary>
	public void ApplyMerge(Evaluator2 evaluator, NamedChildContainer container, DiffSet other)
	{
		Applier applier = new Applier(this, evaluator, container);
		applier.MergeFrom(other);
	}

	/// <summary>
	/// Like the plain merge, but also queues the providers found in table slice `index`. An
	/// out-of-range index returns false before anything is touched.
	/// </summary>
	public bool ApplyMerge(Evaluator2 evaluator, NamedChildContainer container, DiffSet other, LookupTable table, int index)
	{
		if (index >= table.Codes.Length)
		{
			return false;
		}
		Applier applier = new Applier(this, evaluator, container);
		applier.MergeFromRange(other, table.Items, (index <= 0) ? 0 : table.Codes[index - 1], table.Codes[index]);
		return true;
	}

	/// <summary>
	/// Stores the entry object itself, with no copy, so later changes to it show in the set.
	/// </summary>
	public void ApplyAttribute(Evaluator2 evaluator, SequenceNode node, CloneableEntry entry)
	{
		Applier applier = new Applier(this, evaluator, node);
		applier.InsertItem(entry);
	}

	public void ApplyGroup(Evaluator2 evaluator, SequenceNode node, BaseOperand operand)
	{
		Applier applier = new Applier(this, evaluator, node);
		applier.InsertEntry(operand);
	}

	/// <summary>
	/// Passes no target record, so the record replaces whatever sits at its key, even when that
	/// entry is not closed.
	/// </summary>
	public void ApplyHandle(Evaluator2 evaluator, SequenceNode node, ObjectRecord record)
	{
		Applier applier = new Applier(this, evaluator, node);
		applier.InsertHandle(record);
	}

	/// <summary>
	/// Removes the entry at the atom's key only if that entry's painter is the same object as the
	/// atom's painter. Returns whether anything was removed.
	/// </summary>
	public bool ApplyHit(Evaluator2 evaluator, NamedChildContainer container, AtomBase atom)
	{
		Applier applier = new Applier(this, evaluator, container);
		return applier.HasMatch(atom);
	}

	internal sealed partial class ElementNode : DiffSet.NodeBase
	{
		/// <summary>
		/// Its owner and its bound node are the same sequence node, so children released through it
		/// are removed from that node.
		/// </summary>
		public ElementNode(ushort index, SequenceNode node)
		{
			Index = index;
			binding = node;
		}

		public override ElementKind2 Holder()
		{
			return ElementKind2.Element;
		}

		public override ElementBinding GetNode()
		{
			return binding;
		}

		public override NamedChildContainer GetOwner()
		{
			return binding;
		}
	}

	internal sealed partial class GroupNode : DiffSet.TargetedNode
	{
		/// <summary>
		/// Derives from TargetedNode but not NodeBase, so it has no owner container, and Release
		/// never treats it as an element node.
		/// </summary>
		public GroupNode(ushort index, RichTextElement element)
		{
			Index = index;
			this.element = element;
		}

		public override ElementKind2 Holder()
		{
			return ElementKind2.Group;
		}

		public override ElementBinding GetNode()
		{
			return element;
		}
	}

	internal sealed partial class LineNode : DiffSet.NodeBase
	{
		/// <summary>
		/// Same shape as ElementNode, but bound to a stateful node.
		/// </summary>
		public LineNode(ushort index, StatefulNode node)
		{
			Index = index;
			this.node = node;
		}

		public override ElementKind2 Holder()
		{
			return ElementKind2.Line;
		}

		public override ElementBinding GetNode()
		{
			return node;
		}

		public override NamedChildContainer GetOwner()
		{
			return node;
		}
	}

	/// <summary>
	/// Stacks several entries that share one key. `Head` is an optional operand, and `Rest` holds
	/// the entries in the order they were added.
	/// </summary>
	internal sealed class ChainedEntry : CoreBase, IClipRegion
	{
		public BaseOperand Head;
		public List<CloneableEntry> Rest;

		/// <summary>
		/// Keeps both arguments as given; nothing is cloned.
		/// </summary>
		public ChainedEntry(BaseOperand head, CloneableEntry item)
		{
			Rest = new List<CloneableEntry>();
			Rest.Add(item);
			Head = head;
		}

		/// <summary>
		/// Used when a second plain entry lands on a key, so `Head` stays null.
		/// </summary>
		public ChainedEntry(CloneableEntry first, CloneableEntry second)
		{
			Rest = new List<CloneableEntry>();
			Rest.Add(first);
			Rest.Add(second);
		}

		public ChainedEntry(DiffSet.ChainedEntry other) : this(other.Head, other.Rest, 0)
		{
		}

		/// <summary>
		/// Clones `items` from `start` onward and copies `head` when it is present. `start` must
		/// not exceed `items.Count`, or the capacity goes negative and the list constructor throws.
		/// </summary>
		public ChainedEntry(BaseOperand head, List<CloneableEntry> items, int start)
		{
			int count = items.Count;
			Rest = new List<CloneableEntry>(count - start);
			for (int index = start; index < count; index++)
			{
				Rest.Add(items[index].Clone());
			}
			if (head != null)
			{
				Head = head.Copy();
			}
		}

		public override ElementKind2 Holder()
		{
			return ElementKind2.Chained;
		}

		/// <summary>
		/// Only the newest piece decides: the last item if there is one, else the head. A chain
		/// with neither counts as closed.
		/// </summary>
		public bool IsClosed()
		{
			int count = Rest.Count;
			if (count > 0)
			{
				return Rest[count - 1].IsClosed();
			}
			return Head == null || Head.IsClosed();
		}

		/// <summary>
		/// Stricter than IsClosed, because the head and every item must be closed.
		/// </summary>
		public bool IsComplete()
		{
			if (Head != null && !Head.IsClosed())
			{
				return false;
			}
			for (int index = 0, count = Rest.Count; index < count; index++)
			{
				if (!Rest[index].IsClosed())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reports a difference from a single incoming atom with the given paint index. This
		/// happens if the head is clipped or its width differs, if any items exist while the index
		/// is nonzero, or if any item is clipped. Example: no head, one unclipped item and paint
		/// index 0 gives false.
		/// </summary>
		public bool HasChanges(ushort paintIndex)
		{
			if (Head != null)
			{
				if (Head._isClipped || Head.Width != paintIndex)
				{
					return true;
				}
			}
			int count = Rest.Count;
			if (count > 0 && paintIndex != 0)
			{
				return true;
			}
			for (int index = 0; index < count; index++)
			{
				if (Rest[index]._isClipped)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A missing head counts as width 0 on either side. Only this chain's clipped flags are
		/// checked; the other chain's items are never inspected.
		/// </summary>
		public bool HasChangesAgainst(DiffSet.ChainedEntry other)
		{
			if (Head == null)
			{
				if (other.Head != null && other.Head.Width != 0)
				{
					return true;
				}
			}
			else
			{
				if (Head._isClipped)
				{
					return true;
				}
				int otherWidth = (other.Head != null) ? other.Head.Width : 0;
				if (Head.Width != otherWidth)
				{
					return true;
				}
			}
			for (int index = 0, count = Rest.Count; index < count; index++)
			{
				if (Rest[index]._isClipped)
				{
					return true;
				}
			}
			return false;
		}

		IClipRegion IClipRegion.Copy()
		{
			return new DiffSet.ChainedEntry(this);
		}

		/// <summary>
		/// Joins the head's and items' bounds. The first non-null rectangle is widened in place by
		/// `ExpandToInclude`. Returns null when no piece has bounds.
		/// </summary>
		public Rectangle2 Intersect(Evaluator2 evaluator, AffineMatrix3 matrix)
		{
			Rectangle2 bounds = (Head == null) ? null : Head.Intersect(evaluator, matrix);
			for (int index = 0, count = Rest.Count; index < count; index++)
			{
				Rectangle2 itemBounds = Rest[index].Intersect(evaluator, matrix);
				if (itemBounds != null)
				{
					if (bounds == null)
					{
						bounds = itemBounds;
					}
					else
					{
						bounds.ExpandToInclude(itemBounds);
					}
				}
			}
			return bounds;
		}

		/// <summary>
		/// True as soon as the head or any item contains the point; checked head first, then items
		/// in order.
		/// </summary>
		public bool Contains(Evaluator2 evaluator, double x, double y)
		{
			if (Head != null && Head.Contains(evaluator, x, y))
			{
				return true;
			}
			for (int index = 0, count = Rest.Count; index < count; index++)
			{
				if (Rest[index].Contains(evaluator, x, y))
				{
					return true;
				}
			}
			return false;
		}

		public bool Contains(Evaluator2 evaluator, Rectangle2 rect)
		{
			if (Head != null && Head.Contains(evaluator, rect))
			{
				return true;
			}
			for (int index = 0, count = Rest.Count; index < count; index++)
			{
				if (Rest[index].Contains(evaluator, rect))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Hit testing goes to the bound element. The paint index argument is ignored.
	/// </summary>
	internal abstract class TargetedNode : GeometryBase
	{
		public abstract ElementBinding GetNode();

		protected TargetedNode()
		{
		}

		public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort paintIndex, AffineMatrix3 matrix)
		{
			return GetNode().GetHitResult(evaluator, matrix);
		}

		public override bool ContainsPoint(Evaluator2 evaluator, ushort paintIndex, double x, double y)
		{
			return GetNode().HitTest(evaluator, x, y);
		}

		public override bool IntersectsRect(Evaluator2 evaluator, ushort paintIndex, Rectangle2 rect)
		{
			return GetNode().HitTest(evaluator, rect);
		}
	}

	/// <summary>
	/// Adds the owning container, which ElementNode and LineNode supply.
	/// </summary>
	internal abstract class NodeBase : DiffSet.TargetedNode
	{
		public abstract NamedChildContainer GetOwner();

		protected NodeBase()
		{
		}
	}

	/// <summary>
	/// Holds no state of its own beyond three references. Each copy of the struct works on the same
	/// DiffSet, so it is built afresh for every operation.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct Applier
	{
		private DiffSet _set;
		private Evaluator2 _evaluator;
		private NamedChildContainer _container;

		public Applier(DiffSet set, Evaluator2 evaluator, NamedChildContainer container)
		{
			_set = set;
			_evaluator = evaluator;
			_container = container;
		}

		/// <summary>
		/// Handles items `start` up to `end` by their kind. Provider items count only at positions
		/// at or past `threshold`, while Shape items are queued at any position. Both need an
		/// evaluator and a SequenceNode container. Kinds not listed are skipped.
		/// </summary>
		public void ApplyRun(List<CoreBase> items, int start, int end, int threshold)
		{
			for (int index = start; index < end; index++)
			{
				CoreBase item = items[index];
				switch (item.Holder())
				{
					case ElementKind2.Entry:
						AddCopy((CloneableEntry)item);
						continue;
					case ElementKind2.NodeKind:
						ApplyNodeKind((NodeKindRecord)item);
						continue;
					case ElementKind2.Record:
						ApplyRecord((ObjectRecord)item);
						continue;
					case ElementKind2.SpecialCode:
						RemoveByCode((SpecialCodeRecord)item);
						continue;
					case ElementKind2.TypeCode:
						RemoveByType((TypeCodeOperator)item);
						continue;
					case ElementKind2.Provider:
						if (index < threshold || _evaluator == null)
							continue;
						SequenceNode sequenceNode = _container as SequenceNode;
						if (sequenceNode == null)
							continue;
						_evaluator.GetSourceBlocks().Add(new NodeWithChildren(sequenceNode, ((KindProvider3)item).Items));
						continue;
					case ElementKind2.Shape:
						if (_evaluator == null)
							continue;
						SequenceNode shapeTarget = _container as SequenceNode;
						if (shapeTarget == null)
							continue;
						_evaluator.GetSourceBlocks().Add(new ForwardingProvider(shapeTarget, (ShapeElement2)item));
						continue;
					case ElementKind2.Command:
						// Later Command items in the same run overwrite earlier ones, so the last
						// one wins.
						_set._command = (OperatorCommand)item;
						continue;
					default:
						continue;
				}
			}
		}

		public void ClearAll()
		{
			_set._command = null;
			// Works on a snapshot of the keys because RemoveEntry changes the dictionary, and
			// changing it while enumerating the live key collection would throw. Keys ascend, so
			// once one reaches 1064960 all the rest do too. Those are dropped together by Clear,
			// with no Release calls.
			foreach (int key in new List<int>(_set._entries.Keys))
			{
				if (key >= 1064960)
				{
					_set._entries.Clear();
					return;
				}
				// With `closedOnly` false and no filter, every atom and whole chain is removed and
				// released, whatever its state.
				RemoveEntry(false, key, null);
			}
		}

		public void MergeFrom(DiffSet other)
		{
			_set._command = other._command;
			MergeEntries(other);
		}

		public void MergeFromRange(DiffSet other, List<CoreBase> items, int start, int end)
		{
			// Copies the command first and merges the entries, so even without an evaluator the
			// set ends up matching `other`. The provider loop needs the evaluator.
			_set._command = other._command;
			MergeEntries(other);
			if (_evaluator == null)
				return;
			List<SessionBase> blocks = _evaluator.GetSourceBlocks();
			// Unlike ApplyRun, every provider in the slice is queued, with no threshold.
			for (int index = start; index < end; index++)
			{
				KindProvider3 provider = items[index] as KindProvider3;
				if (provider != null)
				{
					SequenceNode sequence = _container as SequenceNode;
					if (sequence != null)
					{
						blocks.Add(new NodeWithChildren(sequence, provider.Items));
					}
				}
			}
		}

		/// <summary>
		/// Two-pointer walk over a snapshot of this set's ascending keys against `other`'s
		/// ascending entries. Own keys below the incoming key are removed. Equal keys are updated
		/// in place when the states line up, and otherwise released and replaced by a copy. Keys
		/// only in `other` are copied in, and leftover own keys are removed. Example: own {1,4,6}
		/// and other {4,5}: 1 is removed, 4 is reconciled, 5 is copied and 6 is removed. Meeting
		/// any key of 16384 or more, on either side, ends the merge at once and leaves that key and
		/// later ones as they are.
		/// </summary>
		private void MergeEntries(DiffSet other)
		{
			SortedDictionary<int, IClipRegion> entries = _set._entries;
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			int position = 0;
			foreach (KeyValuePair<int, IClipRegion> pair in other._entries)
			{
				int key = pair.Key;
				if (position < keys.Length)
				{
					int current = keys[position];
					while (current < key)
					{
						if (current >= 16384)
						{
							return;
						}
						RemoveEntry(false, current, null);
						// When own keys run out here, `current` stays below `key`, so the
						// equal-key branch is skipped and the incoming entry is copied in.
						if (++position >= keys.Length)
							break;
						current = keys[position];
					}
					if (current == key)
					{
						if (current >= 16384)
						{
							return;
						}
						position++;
						IClipRegion existing;
						if (!entries.TryGetValue(current, out existing))
						{
							entries[current] = CopyEntry(pair.Value);
							continue;
						}
						// An unclipped operand survives only if its width equals the incoming
						// paint index (for an atom) or the incoming head's width, with 0 when
						// there is no head (for a chain). Any other case releases it and falls
						// through to the plain copy.
						BaseOperand operand = existing as BaseOperand;
						if (operand != null)
						{
							if (!operand._isClipped)
							{
								AtomBase incomingAtom = pair.Value as AtomBase;
								if (incomingAtom != null)
								{
									if (operand.Width == incomingAtom.GetPaintIndex())
									{
										ApplyState(operand, incomingAtom);
										continue;
									}
								}
								else
								{
									ChainedEntry incomingChain = pair.Value as ChainedEntry;
									if (incomingChain != null)
									{
										int incomingWidth = (incomingChain.Head != null) ? incomingChain.Head.Width : 0;
										if (operand.Width == incomingWidth)
										{
											int count = incomingChain.Rest.Count;
											// When the incoming chain has no head, its first
											// item's state goes into the operand, which becomes
											// the head. So cloning starts at item 1. Example:
											// incoming Rest [a, b], no head: merged gets [b'] and
											// the operand takes a's state.
											ChainedEntry merged = new ChainedEntry(null, incomingChain.Rest, (incomingChain.Head != null) ? 0 : Math.Min(1, count));
											if (incomingChain.Head != null)
											{
												ApplyState(operand, incomingChain.Head);
											}
											else if (count > 0)
											{
												ApplyState(operand, incomingChain.Rest[0]);
											}
											merged.Head = operand;
											entries[current] = merged;
											for (int k = 0; k < merged.Rest.Count; k++)
											{
												Register(merged.Rest[k]);
											}
											continue;
										}
									}
								}
							}
							Release(operand);
						}
						else
						{
							ChainedEntry chain = existing as ChainedEntry;
							if (chain != null)
							{
								AtomBase incomingAtom = pair.Value as AtomBase;
								if (incomingAtom != null)
								{
									// If the chain matches the single incoming atom, its first
									// piece takes the atom's state and all other items are
									// released and dropped. `keep` is 1 when there is no head, so
									// the first item is the piece that stays. Example: no head,
									// [a,b,c] leaves [a] with the new state.
									if (!chain.HasChanges(incomingAtom.GetPaintIndex()))
									{
										List<CloneableEntry> items = chain.Rest;
										int keep = (chain.Head == null) ? 1 : 0;
										int count = items.Count;
										if (chain.Head != null)
										{
											ApplyState(chain.Head, incomingAtom);
										}
										else if (count > 0)
										{
											ApplyState(items[0], incomingAtom);
										}
										if (keep >= count)
											continue;
										for (int k = keep; k < count; k++)
										{
											Release(items[k]);
										}
										items.RemoveRange(keep, count - keep);
										continue;
									}
								}
								else
								{
									ChainedEntry incomingChain = pair.Value as ChainedEntry;
									if (incomingChain != null && !chain.HasChangesAgainst(incomingChain))
									{
										List<CloneableEntry> items = chain.Rest;
										List<CloneableEntry> incomingItems = incomingChain.Rest;
										int count = items.Count;
										int incomingCount = incomingItems.Count;
										// `total` is how many incoming items this chain's pieces
										// line up with, after allowing for a head on one side
										// only. Extra own items past that point are released and
										// cut. Missing ones are copied from `incomingItems[total]`
										// on. Existing pieces keep their state in this branch.
										// Example: own head plus 2 items against no head and 5
										// items gives total 3, so incoming[3] and [4] are
										// appended.
										int offset = (chain.Head != null ? 1 : 0) - (incomingChain.Head != null ? 1 : 0);
										int total = count + offset;
										if (total > incomingCount)
										{
											int start = incomingCount - offset;
											// A negative start means this chain's head has no
											// incoming counterpart at all; the chain is then left
											// exactly as it is.
											if (start < 0)
												continue;
											for (int k = start; k < count; k++)
											{
												Release(items[k]);
											}
											items.RemoveRange(start, count - start);
											continue;
										}
										if (total >= incomingCount)
											continue;
										items.Capacity += incomingCount - total;
										for (int k = total; k < incomingCount; k++)
										{
											items.Add(CopyEntry(incomingItems[k]));
										}
										continue;
									}
								}
								Release(chain);
							}
							else
							{
								AtomBase atom = existing as AtomBase;
								if (atom != null)
								{
									// An unclipped plain atom is kept only when the incoming value
									// is a single piece with the same paint index: an atom, a
									// head-only chain, or a head-less chain of one item. It then
									// takes that piece's state.
									if (!atom._isClipped)
									{
										AtomBase incomingAtom = pair.Value as AtomBase;
										if (incomingAtom != null)
										{
											if (atom.GetPaintIndex() == incomingAtom.GetPaintIndex())
											{
												ApplyState(atom, incomingAtom);
												continue;
											}
										}
										else
										{
											ChainedEntry incomingChain = pair.Value as ChainedEntry;
											if (incomingChain != null)
											{
												int incomingWidth = (incomingChain.Head != null) ? incomingChain.Head.Width : 0;
												if (atom.GetPaintIndex() == incomingWidth)
												{
													int count = incomingChain.Rest.Count;
													if (count <= 0 || (count <= 1 && incomingChain.Head == null))
													{
														if (incomingChain.Head != null)
														{
															ApplyState(atom, incomingChain.Head);
															continue;
														}
														if (count <= 0)
															continue;
														ApplyState(atom, incomingChain.Rest[0]);
														continue;
													}
												}
											}
										}
									}
									Release(null, atom, ProcessingState.CreateEmpty());
								}
							}
						}
					}
				}
				// Reached both for keys missing from this set and after a failed in-place update.
				// The existing value has been released by then, so it is simply overwritten.
				if (key >= 16384)
				{
					return;
				}
				entries[key] = CopyEntry(pair.Value);
			}
			for (; position < keys.Length; position++)
			{
				int remaining = keys[position];
				if (remaining >= 16384)
				{
					return;
				}
				RemoveEntry(false, remaining, null);
			}
		}

		/// <summary>
		/// Copies fill and stroke. For an operand target it also sets the color-transform and
		/// matrix flags, either from the source's flags or from whether the source has each paint.
		/// The painter binding changes only when the target is not overprint and is not already a
		/// TargetedNode with the source painter's Index. In that case the old binding is released
		/// before the new painter is registered.
		/// </summary>
		private void ApplyState(AtomBase target, AtomBase source)
		{
			BaseOperand operand = target as BaseOperand;
			if (operand != null)
			{
				BaseOperand sourceOperand = source as BaseOperand;
				if (sourceOperand == null)
				{
					operand.Target.SetHasColorTransform(source._fillPaint != null);
					operand.Target.SetHasMatrix(source._strokePaint != null);
				}
				else
				{
					operand.Target.SetHasColorTransform(sourceOperand.Target.GetHasColorTransform());
					operand.Target.SetHasMatrix(sourceOperand.Target.GetHasMatrix());
				}
			}
			target._fillPaint = source._fillPaint;
			target._strokePaint = source._strokePaint;
			if (target._isOverprint)
			{
				return;
			}
			TargetedNode node = target._painter as TargetedNode;
			if (node != null && node.Index == source._painter.Index)
			{
				return;
			}
			if (operand != null)
			{
				Release(operand);
			}
			else
			{
				Release(null, target, ProcessingState.CreateEmpty());
			}
			target._painter = source._painter;
			Register(target);
		}

		/// <summary>
		/// Every copy placed in the set is registered, so the evaluator receives a block for the
		/// new object rather than the source's.
		/// </summary>
		private CloneableEntry CopyEntry(CloneableEntry entry)
		{
			CloneableEntry copy = entry.Clone();
			Register(copy);
			return copy;
		}

		/// <summary>
		/// Only atoms and chains are registered. A copy of any other region kind is returned
		/// without notifying the evaluator.
		/// </summary>
		private IClipRegion CopyEntry(IClipRegion entry)
		{
			IClipRegion copy = entry.Copy();
			AtomBase atom = copy as AtomBase;
			if (atom != null)
			{
				Register(atom);
				return copy;
			}
			ChainedEntry chain = copy as ChainedEntry;
			if (chain != null)
			{
				Register(chain);
				return copy;
			}
			return copy;
		}

		public void InsertItem(CloneableEntry entry)
		{
			StoreItem(entry, null);
		}

		public void InsertEntry(BaseOperand operand)
		{
			StoreOperand(operand, null);
		}

		public void InsertHandle(ObjectRecord record)
		{
			StoreRecord(record, null);
		}

		public bool HasMatch(AtomBase atom)
		{
			SameRefFilter filter = new SameRefFilter();
			filter.Needle = atom;
			return RemoveEntry(false, filter.Needle._renderMode, new Predicate<GeometryBase>(filter.MatchesNode));
		}

		/// <summary>
		/// Passing the entry as its own target keeps StoreItem from copying fields, so this stores
		/// the same instance just like InsertItem.
		/// </summary>
		public void AppendItem(CloneableEntry entry)
		{
			StoreItem(entry, entry);
		}

		/// <summary>
		/// Unlike InsertHandle, a non-null target means an existing entry that is not closed blocks
		/// the store. CopyOperand then skips copying because both references are the same object.
		/// </summary>
		public void AppendHandle(ObjectRecord record)
		{
			StoreRecord(record, record);
		}

		/// <summary>
		/// Adds an ExpressionWrapper for this container only when the painter is one of the four
		/// listed kinds. Other painters need no evaluator block.
		/// </summary>
		private void Register(AtomBase atom)
		{
			if (_evaluator == null)
				return;
			if (atom._painter is StubResolver || atom._painter is ValueVisitorBase || atom._painter is FieldBinding || atom._painter is TargetedNode)
			{
				_evaluator.GetSourceBlocks().Add(new ExpressionWrapper(_container, atom));
			}
		}

		private void Register(ChainedEntry chain)
		{
			if (chain.Head != null)
			{
				Register(chain.Head);
			}
			for (int count = chain.Rest.Count, index = 0; index < count; index++)
			{
				Register(chain.Rest[index]);
			}
		}

		private void Release(CloneableEntry entry)
		{
			Release(null, entry, ProcessingState.CreateEmpty());
		}

		/// <summary>
		/// Passes the operand's Label, so a labelled operand's named child is also removed from the
		/// container.
		/// </summary>
		private void Release(BaseOperand operand)
		{
			Release(operand.Label, operand, operand.Format);
		}

		private void Release(ChainedEntry chain)
		{
			if (_evaluator == null)
				return;
			if (chain.Head != null)
			{
				Release(chain.Head);
			}
			List<CloneableEntry> items = chain.Rest;
			for (int index = 0, count = items.Count; index < count; index++)
			{
				Release(items[index]);
			}
		}

		/// <summary>
		/// An ElementNode painter gets a ChainedScope for its binding, and its named child is
		/// removed when `name` is given. A StubResolver painter whose state lacks HasUnload2
		/// instead cancels its own pending registration. That slot is set to null rather than
		/// removed, so other block positions do not shift. Otherwise the stub is resolved to an
		/// ElementNode through ScriptDocument and handled as above. Any other painter needs
		/// nothing.
		/// </summary>
		private void Release(string name, AtomBase atom, ProcessingState state)
		{
			if (_evaluator == null)
				return;
			List<SessionBase> blocks = _evaluator.GetSourceBlocks();
			ElementNode node = atom._painter as ElementNode;
			if (node == null)
			{
				if (!(atom._painter is StubResolver))
					return;
				if (!state.Header.HasUnload2())
				{
					int index = blocks.Count;
					while (index > 0)
					{
						index--;
						ExpressionWrapper wrapper = blocks[index] as ExpressionWrapper;
						if (wrapper != null && object.ReferenceEquals(wrapper.Atom, atom))
						{
							blocks[index] = null;
							return;
						}
					}
					return;
				}
				node = ScriptDocument.ResolveValue(_evaluator, _container, atom, null) as ElementNode;
				if (node == null)
				{
					return;
				}
			}
			blocks.Add(new ChainedScope(node.binding, state));
			if (name != null)
			{
				_container.RemoveChild(name, node.binding);
			}
		}

		private void AddCopy(CloneableEntry entry)
		{
			// Stores a fresh entry with the run item's four fields copied, so the set never holds
			// the table's own item object.
			StoreItem(entry, new CloneableEntry());
		}

		/// <summary>
		/// A null target means the entry itself is stored, and a distinct target gets the entry's
		/// key, painter and paints. At an occupied key, a chain gets the target appended. A plain
		/// entry becomes a chain with the previous entry first. An operand becomes the chain's
		/// head. Any other atom is released and replaced. The stored target is always registered at
		/// the end.
		/// </summary>
		private void StoreItem(CloneableEntry entry, CloneableEntry target)
		{
			if (target == null)
			{
				target = entry;
			}
			else if (target != entry)
			{
				target._renderMode = entry._renderMode;
				target._painter = entry._painter;
				target._fillPaint = entry._fillPaint;
				target._strokePaint = entry._strokePaint;
			}
			IClipRegion existing;
			if (!_set._entries.TryGetValue(entry._renderMode, out existing))
			{
				_set._entries[entry._renderMode] = target;
			}
			else
			{
				ChainedEntry chain = existing as ChainedEntry;
				if (chain != null)
				{
					chain.Rest.Add(target);
				}
				else
				{
					CloneableEntry previous = existing as CloneableEntry;
					if (previous != null)
					{
						_set._entries[entry._renderMode] = new ChainedEntry(previous, target);
					}
					else
					{
						BaseOperand operand = existing as BaseOperand;
						if (operand != null)
						{
							_set._entries[entry._renderMode] = new ChainedEntry(operand, target);
						}
						else
						{
							AtomBase atom = existing as AtomBase;
							if (atom != null)
							{
								Release(null, atom, ProcessingState.CreateEmpty());
							}
							_set._entries[entry._renderMode] = target;
						}
					}
				}
			}
			Register(target);
		}

		private void ApplyNodeKind(NodeKindRecord record)
		{
			ApplyOperand(record);
		}

		private void ApplyOperand(BaseOperand operand)
		{
			ObjectRecord record;
			AtomBase atom;
			ChainedEntry chain;
			CloneableEntry item;
			ChainedEntry chained;
			IClipRegion existing;
			BaseOperand previous;
			// Replace stores a new record only over a closed entry. Modify patches a closed
			// entry's paints in place. Combine builds a record that merges the operand with the
			// closed entry it replaces. Other actions do nothing.
			switch (operand.Target.GetObjectAction())
			{
				default:
					{
						return;
					}
				case ObjectAction.Replace:
					{
						StoreOperand(operand, new ObjectRecord());
						return;
					}
				case ObjectAction.Modify:
					{
						// Only a closed entry can be modified; an open one, or an empty key, is
						// left alone. For a chain, the last item takes the paints, or the head
						// when there are no items.
						if (_set._entries.TryGetValue(operand._renderMode, out existing) && existing.IsClosed())
						{
							BaseOperand current = existing as BaseOperand;
							if (current != null)
							{
								OverrideState(current, operand);
								return;
							}
							item = existing as CloneableEntry;
							if (item == null)
							{
								chained = existing as ChainedEntry;
								if (chained != null)
								{
									int count = chained.Rest.Count;
									if (count > 0)
									{
										item = chained.Rest[count - 1];
									}
									else if (chained.Head != null)
									{
										OverrideState(chained.Head, operand);
									}
								}
							}
							if (item != null)
							{
								if (operand._fillPaint != null)
								{
									item._fillPaint = operand._fillPaint;
								}
								if (operand._strokePaint != null)
								{
									item._strokePaint = operand._strokePaint;
									return;
								}
							}
						}
						break;
					}
				case ObjectAction.Combine:
					{
						// `record` set here means the merged record is already in place. `atom`
						// set means a plain entry (or a chain's last item) whose paints fill
						// whatever the operand lacks in the new record below. A previous entry
						// that is not closed or complete ends the Combine with no change.
						record = null;
						atom = null;
						IClipRegion value;
						if (_set._entries.TryGetValue(operand._renderMode, out value))
						{
							previous = value as BaseOperand;
							if (previous != null)
							{
								if (!previous.IsClosed())
								{
									break;
								}
								record = new ObjectRecord();
								_set._entries[operand._renderMode] = record;
								MergeRecord(record, previous, operand);
							}
							else
							{
								atom = value as AtomBase;
								if (atom != null)
								{
									if (!atom.IsClosed())
									{
										break;
									}
									Release(null, atom, ProcessingState.CreateEmpty());
								}
								else
								{
									chain = value as ChainedEntry;
									if (chain != null)
									{
										if (!chain.IsComplete())
										{
											break;
										}
										int count = chain.Rest.Count;
										if (count > 0)
										{
											atom = chain.Rest[count - 1];
											Release(chain);
										}
										else if (chain.Head != null)
										{
											// A head-only chain keeps its place in the set, but
											// its head is swapped for the merged record.
											record = new ObjectRecord();
											MergeRecord(record, chain.Head, operand);
											chain.Head = record;
										}
									}
								}
							}
						}
						if (record == null)
						{
							record = new ObjectRecord();
							_set._entries[operand._renderMode] = record;
							if (atom == null)
							{
								CopyOperand(record, operand);
							}
							else
							{
								// Same field copy as CopyOperand, except that Height, Format and
								// the record-only fields are not taken, and each missing paint
								// comes from the replaced atom.
								record._renderMode = operand._renderMode;
								record._painter = operand._painter;
								record._fillPaint = operand._fillPaint ?? atom._fillPaint;
								record.Target = operand.Target;
								record._strokePaint = operand._strokePaint ?? atom._strokePaint;
								record.Width = operand.Width;
								record.Label = operand.Label;
								Register(record);
							}
							record.Target.SetHasMove(false);
						}
						break;
					}
			}
		}

		/// <summary>
		/// With no record, the operand itself replaces whatever is at its key, open or not. With a
		/// record, an entry that is not closed (or a chain that is not complete) stops the store
		/// entirely. Otherwise the old entry is released before the record is filled.
		/// </summary>
		private void StoreOperand(BaseOperand operand, ObjectRecord record)
		{
			IClipRegion existing;
			if (_set._entries.TryGetValue(operand._renderMode, out existing))
			{
				BaseOperand current = existing as BaseOperand;
				if (current != null)
				{
					if (record != null && !current.IsClosed())
					{
						return;
					}
					Release(current);
				}
				else
				{
					ChainedEntry chain = existing as ChainedEntry;
					if (chain != null)
					{
						if (record != null && !chain.IsComplete())
						{
							return;
						}
						Release(chain);
					}
					else
					{
						AtomBase atom = existing as AtomBase;
						if (atom != null)
						{
							if (record != null && !atom.IsClosed())
							{
								return;
							}
							Release(null, atom, ProcessingState.CreateEmpty());
						}
					}
				}
			}
			if (record == null)
			{
				_set._entries[operand._renderMode] = operand;
				Register(operand);
				return;
			}
			_set._entries[operand._renderMode] = record;
			CopyOperand(record, operand);
		}

		/// <summary>
		/// Skips the field copy when both references are the same object, but always registers the
		/// record.
		/// </summary>
		private void CopyOperand(ObjectRecord record, BaseOperand operand)
		{
			if (record != operand)
			{
				record._renderMode = operand._renderMode;
				record._painter = operand._painter;
				record._fillPaint = operand._fillPaint;
				record.Target = operand.Target;
				record._strokePaint = operand._strokePaint;
				record.Width = operand.Width;
				record.Label = operand.Label;
				record.Height = operand.Height;
				record.Format = operand.Format;
				ObjectRecord source = operand as ObjectRecord;
				if (source != null)
				{
					record.Name = source.Name;
					record.Items = source.Items;
					record.Parent = source.Parent;
					record.Flags = source.Flags;
				}
			}
			Register(record);
		}

		/// <summary>
		/// Only values the source actually carries (non-null paints, or a set ratio flag) override
		/// the target, and each one also sets its matching flag.
		/// </summary>
		private void OverrideState(BaseOperand target, BaseOperand source)
		{
			if (source._fillPaint != null)
			{
				target.Target.SetHasColorTransform(true);
				target._fillPaint = source._fillPaint;
			}
			if (source._strokePaint != null)
			{
				target.Target.SetHasMatrix(true);
				target._strokePaint = source._strokePaint;
			}
			if (source.Target.GetHasRatio())
			{
				target.Target.SetHasRatio(true);
				target.Width = source.Width;
			}
		}

		/// <summary>
		/// Releases `previous`, copies the operand into the record, then fills each field the
		/// operand left unset from `previous` along with its flag. The filters, blend-mode and
		/// cache-as-bitmap fields are filled only when `previous` is itself an ObjectRecord.
		/// </summary>
		private void MergeRecord(ObjectRecord record, BaseOperand previous, BaseOperand operand)
		{
			Release(previous);
			CopyOperand(record, operand);
			if (record._fillPaint == null)
			{
				record.Target.SetHasColorTransform(previous.Target.GetHasColorTransform());
				record._fillPaint = previous._fillPaint;
			}
			if (record._strokePaint == null)
			{
				record.Target.SetHasMatrix(previous.Target.GetHasMatrix());
				record._strokePaint = previous._strokePaint;
			}
			if (!record.Target.GetHasRatio())
			{
				record.Target.SetHasRatio(previous.Target.GetHasRatio());
				record.Width = previous.Width;
			}
			if (record.Label == null)
			{
				record.Target.SetHasName(previous.Target.GetHasName());
				record.Label = previous.Label;
			}
			if (!record.Target.GetHasClipDepth())
			{
				record.Target.SetHasClipDepth(previous.Target.GetHasClipDepth());
				record.Height = previous.Height;
			}
			if (record.Format.lanes == null)
			{
				record.Target.SetHasClipActions(previous.Target.GetHasClipActions());
				record.Format = previous.Format;
			}
			ObjectRecord previousRecord = previous as ObjectRecord;
			if (previousRecord != null)
			{
				if (record.Items == null)
				{
					record.Target.SetHasFilters(previousRecord.Target.GetHasFilters());
					record.Items = previousRecord.Items;
				}
				if (!record.Target.GetHasBlendMode())
				{
					record.Target.SetHasBlendMode(previousRecord.Target.GetHasBlendMode());
					record.Parent = previousRecord.Parent;
				}
				if (!record.Target.GetHasCacheAsBitmap())
				{
					record.Target.SetHasCacheAsBitmap(previousRecord.Target.GetHasCacheAsBitmap());
					record.Flags = previousRecord.Flags;
				}
			}
		}

		private void ApplyRecord(ObjectRecord record)
		{
			ApplyOperand(record);
		}

		private void StoreRecord(ObjectRecord record, ObjectRecord target)
		{
			StoreOperand(record, target);
		}

		private bool RemoveByCode(SpecialCodeRecord code)
		{
			ByProbeFilter filter = new ByProbeFilter();
			filter.Probe = code;
			// Removes, closed entries only, a piece whose painter Index equals the Index of the
			// code's Owner.
			return RemoveEntry(true, filter.Probe.Index, new Predicate<GeometryBase>(filter.MatchesElement));
		}

		private bool RemoveByType(TypeCodeOperator command)
		{
			// Removes closed pieces at the key whatever their painter. The match-all predicate is
			// created on first use and cached in a static field.
			return RemoveEntry(true, command.Index, MatchAllFilter.AnyPredicate ?? (MatchAllFilter.AnyPredicate = new Predicate<GeometryBase>(MatchAllFilter.Instance.Accept)));
		}

		/// <summary>
		/// Returns whether a whole atom, a filtered piece, or the whole key was removed. A plain
		/// atom goes only if it passes both `closedOnly` and the filter. Without a filter, a chain
		/// is removed whole when `closedOnly` is false. With `closedOnly` true, only its closed
		/// pieces go, and true comes back only if that empties the key.
		/// </summary>
		private bool RemoveEntry(bool closedOnly, int key, Predicate<GeometryBase> filter)
		{
			IClipRegion existing;
			if (!_set._entries.TryGetValue(key, out existing))
			{
				return false;
			}
			AtomBase atom = existing as AtomBase;
			if (atom != null)
			{
				if ((closedOnly && !atom.IsClosed()) || (filter != null && !filter(atom._painter)))
				{
					return false;
				}
				_set._entries.Remove(key);
				BaseOperand operand = atom as BaseOperand;
				if (operand != null)
				{
					Release(operand);
				}
				else
				{
					Release(null, atom, ProcessingState.CreateEmpty());
				}
				return true;
			}
			ChainedEntry chain = existing as ChainedEntry;
			if (chain != null)
			{
				List<CloneableEntry> items = chain.Rest;
				if (filter == null)
				{
					if (!closedOnly)
					{
						Release(chain);
						_set._entries.Remove(key);
						return true;
					}
					int index = items.Count;
					while (index > 0)
					{
						index--;
						CloneableEntry item = items[index];
						if (item.IsClosed())
						{
							Release(item);
							items.RemoveAt(index);
						}
					}
					if (chain.Head != null && chain.Head.IsClosed())
					{
						Release(chain.Head);
						chain.Head = null;
					}
					if (chain.Head == null && items.Count <= 0)
					{
						_set._entries.Remove(key);
						return true;
					}
				}
				else
				{
					// Scans from the newest item back and acts only on the first match. If that
					// match is open while `closedOnly` is set, nothing is removed and earlier
					// matches are not tried. Removing the last item of a head-less chain drops the
					// key instead of leaving an empty chain.
					int position = items.Count;
					while (position > 0)
					{
						position--;
						CloneableEntry item = items[position];
						if (filter(item._painter))
						{
							if (closedOnly && !item.IsClosed())
							{
								return false;
							}
							Release(item);
							if (chain.Head == null && items.Count <= 1)
							{
								_set._entries.Remove(key);
							}
							else
							{
								items.RemoveAt(position);
							}
							return true;
						}
					}
					// The head is checked only after no item matched. If it goes while items
					// remain, the chain stays as a head-less chain.
					if (chain.Head != null && filter(chain.Head._painter))
					{
						if (closedOnly && !chain.Head.IsClosed())
						{
							return false;
						}
						Release(chain.Head);
						if (items.Count <= 0)
						{
							_set._entries.Remove(key);
						}
						else
						{
							chain.Head = null;
						}
						return true;
					}
				}
				return false;
			}
			return false;
		}

		internal sealed class ByProbeFilter
		{
			public SpecialCodeRecord Probe;

			public ByProbeFilter()
			{
			}

			/// <summary>
			/// Compares Index values rather than references, so any painter with the owner's Index
			/// matches.
			/// </summary>
			internal bool MatchesElement(GeometryBase element)
			{
				return element.Index == Probe.Owner.Index;
			}
		}

		[Serializable]
		internal sealed class MatchAllFilter
		{
			public static Predicate<GeometryBase> AnyPredicate;
			public static readonly MatchAllFilter Instance = new MatchAllFilter();

			public MatchAllFilter()
			{
			}

			internal bool Accept(GeometryBase element)
			{
				return true;
			}
		}

		internal sealed class SameRefFilter
		{
			public AtomBase Needle;

			public SameRefFilter()
			{
			}

			/// <summary>
			/// Matches only the very painter object of the needle atom, not an equal one.
			/// </summary>
			internal bool MatchesNode(GeometryBase element)
			{
				return object.ReferenceEquals(element, Needle._painter);
			}
		}
	}
}
