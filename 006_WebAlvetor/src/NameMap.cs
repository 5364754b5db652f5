/*
 * Maps names to aliases and back through fixed pairs of resolved strings, and keeps a lock-guarded
 * forest of nodes in which merging two nodes moves their entries, key buckets and cache bounds
 * onto one LockRoot. Each node operation first locks the node's chain of root links up to its top
 * (LockToRoot or LockPair), then works on the top nodes' dictionaries. It then walks back with
 * UnlockUntil, which also points each node it passes straight at the new top. Entries are ILinked
 * items whose tokens may be Subscriptions; a Subscription records its owning node and the
 * KeyBucket that lists it under an Int64 order value.
 */
using System;
using System.Collections.Generic;
internal static class NameMap {
	/// <summary>
	/// Compares name by value against twelve resolved strings in turn and returns the string paired
	/// with the first match; a null name or a name with no match gives null. ResolveString is
	/// called again for each comparison on every call.
	/// </summary>
	public static String MapToAlias(String name) {
		if (name == null) return null;
		if (name == ManifestStrings.ResolveString(-42065727)) return ManifestStrings.ResolveString(-42181274);
		if (name == ManifestStrings.ResolveString(-42065808)) return ManifestStrings.ResolveString(-42181383);
		if (name == ManifestStrings.ResolveString(-42065891)) return ManifestStrings.ResolveString(-42188053);
		if (name == ManifestStrings.ResolveString(-42065821)) return ManifestStrings.ResolveString(-42181486);
		if (name == ManifestStrings.ResolveString(-42065849)) return ManifestStrings.ResolveString(-42181414);
		if (name == ManifestStrings.ResolveString(-42065746)) return ManifestStrings.ResolveString(-42188069);
		if (name == ManifestStrings.ResolveString(-42065784)) return ManifestStrings.ResolveString(-42181317);
		if (name == ManifestStrings.ResolveString(-42065763)) return ManifestStrings.ResolveString(-42181368);
		if (name == ManifestStrings.ResolveString(-42065691)) return ManifestStrings.ResolveString(-42181345);
		if (name == ManifestStrings.ResolveString(-42065730)) return ManifestStrings.ResolveString(-42188000);
		if (name == ManifestStrings.ResolveString(-42065708)) return ManifestStrings.ResolveString(-42181303);
		if (name == ManifestStrings.ResolveString(-42065602)) return ManifestStrings.ResolveString(-42181290);
		return null;
	}
	/// <summary>
	/// Reverse lookup over fourteen pairs; unlike MapToAlias, an alias with no match comes back
	/// unchanged, so only a null alias yields null.
	/// </summary>
	public static String MapFromAlias(String alias) {
		if (alias == null) return null;
		if (alias == ManifestStrings.ResolveString(-42181197)) return ManifestStrings.ResolveString(-42065891);
		if (alias == ManifestStrings.ResolveString(-42181234)) return ManifestStrings.ResolveString(-42065821);
		if (alias == ManifestStrings.ResolveString(-42181243)) return ManifestStrings.ResolveString(-42065808);
		if (alias == ManifestStrings.ResolveString(-42181232)) return ManifestStrings.ResolveString(-42065849);
		if (alias == ManifestStrings.ResolveString(-42181137)) return ManifestStrings.ResolveString(-42065746);
		if (alias == ManifestStrings.ResolveString(-42181126)) return ManifestStrings.ResolveString(-42065784);
		if (alias == ManifestStrings.ResolveString(-42181135)) return ManifestStrings.ResolveString(-42065763);
		if (alias == ManifestStrings.ResolveString(-42181172)) return ManifestStrings.ResolveString(-42065691);
		if (alias == ManifestStrings.ResolveString(-42181157)) return ManifestStrings.ResolveString(-42065730);
		if (alias == ManifestStrings.ResolveString(-42181162)) return ManifestStrings.ResolveString(-42065727);
		if (alias == ManifestStrings.ResolveString(-42184147)) return ManifestStrings.ResolveString(-42065708);
		if (alias == ManifestStrings.ResolveString(-42184136)) return ManifestStrings.ResolveString(-42065602);
		if (alias == ManifestStrings.ResolveString(-42184137)) return ManifestStrings.ResolveString(-42175117);
		if (alias == ManifestStrings.ResolveString(-42184190)) return ManifestStrings.ResolveString(-42028069);
		return alias;
	}
	/// <summary>
	/// Top node that Merge uses as its target; it carries the merged CacheGroup in bounds, and
	/// because its GetBounds always returns null, Merge reads a LockRoot's bounds from this field
	/// instead of from a TempFileCache.
	/// </summary>
	internal sealed class LockRoot<T0> : NameMap.LockNode<T0> where T0 : class, NameMap.ILinked {
		public TempFileCache.CacheGroup bounds;
		public LockRoot() {
		}

		override internal TempFileCache GetBounds() {
			return null;
		}
	}
	/// <summary>
	/// Base node of the lock forest; entries and groups matter only on a top node, since Merge
	/// moves both onto the target and sets them to null on the nodes it links below.
	/// </summary>
	internal abstract class LockNode<T0> where T0 : class, NameMap.ILinked {
		/// <summary>
		/// Static in a generic class, so there is one counter per closed T0 type, shared by all its
		/// nodes and incremented atomically when ids are built.
		/// </summary>
		private static Int32 idCounter;
		/// <summary>
		/// Ordering key for LockPair: the low 32 bits hold the hash code and the high 32 bits a
		/// per-construction counter value.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public readonly Int64 id;
		/// <summary>
		/// Items keyed by FontHandle; on a merge the larger dictionary is kept and the other's
		/// items are copied into it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public Dictionary<FontHandle, T0> entries;
		/// <summary>
		/// Buckets per string key; each bucket tracks Subscriptions by order.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public Dictionary<String, NameMap.LockNode<T0>.KeyBucket> groups;
		/// <summary>
		/// Parent link; null marks a top node. It is typed as LockRoot, so only a LockRoot can be a
		/// parent.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public NameMap.LockRoot<T0> root;
		abstract internal TempFileCache GetBounds();
		public LockNode() {
			// Casting the hash code through UInt32 zero-extends it, so a negative hash cannot
			// touch the high half; e.g. hash -1 and counter 3 give 0x00000003FFFFFFFF. The
			// following loop runs only when the id came out zero and keeps OR-ing in counter
			// values until it is not.
			id = (System.UInt32)GetHashCode() | (Int64)System.Threading.Interlocked.Increment(ref idCounter) << 32;
			while (id == 0L) id |= (Int64)System.Threading.Interlocked.Increment(ref idCounter) << 32;
		}

		/// <summary>
		/// Enters this node's monitor when lockSelf is set, then enters every ancestor along the
		/// root chain and returns the top; the caller must release the same monitors later, as
		/// Merge does through UnlockUntil.
		/// </summary>
		public NameMap.LockNode<T0> LockToRoot(Boolean lockSelf) {
			if (lockSelf) System.Threading.Monitor.Enter(this);
			NameMap.LockNode<T0> node = this;
			while (node.root != null) {
				node = node.root;
				System.Threading.Monitor.Enter(node);
			}
			return node;
		}

		/// <summary>
		/// While both sides are still climbing, the side whose current node has the smaller id is
		/// entered and moved up first; once one side reaches its top, the other side is locked all
		/// the way up with LockToRoot. On return left and right hold the two tops, which are the
		/// same node if the chains meet. With enter false the starting nodes are not entered; every
		/// later node is. Monitors are reentrant, so an ancestor reached from both sides is entered
		/// twice and must be exited twice.
		/// </summary>
		public static void LockPair(ref NameMap.LockNode<T0> left, ref NameMap.LockNode<T0> right, Boolean enter) {
			Boolean lockLeft = enter;
			Boolean lockRight = enter;
			while (true) {
				// Ties go to left; e.g. with ids 5 and 9, node 5 is locked first and its parent is
				// then compared with 9.
				if (left.id <= right.id) {
					if (lockLeft) System.Threading.Monitor.Enter(left);
					lockLeft = true;
					if (left.root == null) {
						right = right.LockToRoot(lockRight);
						break;
					}
					left = left.root;
				} else {
					if (lockRight) System.Threading.Monitor.Enter(right);
					lockRight = true;
					if (right.root == null) {
						left = left.LockToRoot(lockLeft);
						break;
					}
					right = right.root;
				}
			}
		}

		public void UnlockUntil(Boolean unlockSelf, NameMap.LockNode<T0> stop, Boolean unlockStop) {
			if (this == stop) {
				// Self and stop are one monitor here, so it is exited once, and only when both
				// flags ask for it.
				if (unlockSelf & unlockStop) System.Threading.Monitor.Exit(this);
				return;
			}
			// Stop is the direct parent, so there is no link to repoint.
			if (root == stop) {
				if (unlockSelf) System.Threading.Monitor.Exit(this);
				if (unlockStop && stop != null) System.Threading.Monitor.Exit(stop);
				return;
			}
			NameMap.LockNode<T0> node = root;
			// Casts stop to LockRoot; from here root holds the new parent given to every node on
			// the walk. Stop must lie on this node's root chain, since the loop below runs until
			// it reaches it.
			if (stop != null) root = (NameMap.LockRoot<T0>)stop;
			if (unlockSelf) System.Threading.Monitor.Exit(this);
			do {
				// Reads the next parent before node.root is overwritten, because the overwrite
				// would lose the rest of the chain.
				NameMap.LockRoot<T0> next = node.root;
				if (stop != null) node.root = root;
				System.Threading.Monitor.Exit(node);
				node = next;
			} while (node != stop);
			if (unlockStop && stop != null) System.Threading.Monitor.Exit(stop);
		}

		/// <summary>
		/// Joins the sets of this node and other under one LockRoot and returns it. Both chains are
		/// locked, the tops' entries, groups and bounds are combined on the chosen target, and the
		/// losing top is linked below it. The finally block then unlocks both chains while pointing
		/// them at the result. With bridge set, buckets also get a copy, under this node's id, of
		/// the edge set kept under other's id.
		/// </summary>
		public NameMap.LockNode<T0> Merge(NameMap.LockNode<T0> other, Boolean bridge) {
			if (this == other) return this;
			NameMap.LockNode<T0> left = this;
			NameMap.LockNode<T0> right = other;
			NameMap.LockRoot<T0> target;
			Dictionary<FontHandle, T0> mergedEntries;
			NameMap.LockRoot<T0> leftRoot;
			NameMap.LockNode<T0>.Subscription subscription;
			NameMap.LockNode<T0> result = null;
			// After this call left and right are the two tops, not this and other.
			NameMap.LockNode<T0>.LockPair(ref left, ref right, true);
			try {
				// A shared top means the nodes were already joined; the finally block still exits
				// both locked chains.
				if (left == right) {
					result = left;
					return result;
				}
				Dictionary<String, NameMap.LockNode<T0>.KeyBucket> mergedGroups;
				TempFileCache leftCache;
				NameMap.LockRoot<T0> rightRoot;
				TempFileCache rightCache;
				NameMap.LockNode<T0>.KeyBucket existing;
				// Keeps left as the target when it is a LockRoot and right is not, or when both
				// are LockRoots and left has entries at least as many as right's; e.g. 4 left
				// entries against 4 right entries keep left.
				if (left is NameMap.LockRoot<T0> && (!(right is NameMap.LockRoot<T0>) || left.entries != null && (right.entries == null || right.entries.Count <= left.entries.Count))) {
					target = (NameMap.LockRoot<T0>)left;
					mergedEntries = left.entries ?? right.entries;
					if (right.entries != null && right.entries.Count > 0) {
						foreach (var pair in right.entries) {
							// Each moved item whose token is a Subscription gets the target as its
							// owner; items already in the target keep theirs.
							if ((subscription = pair.Value.AcquireToken() as NameMap.LockNode<T0>.Subscription) != null) subscription.owner = target;
							// Copies only when the kept dictionary is a different object; when
							// left had none, right's dictionary itself is taken over.
							if (mergedEntries != null && mergedEntries != right.entries) mergedEntries[pair.Key] = pair.Value;
						}
					}
				} else if (right is NameMap.LockRoot<T0>) {
					target = (NameMap.LockRoot<T0>)right;
					mergedEntries = right.entries ?? left.entries;
					if (left.entries != null && left.entries.Count > 0) foreach (var pair in left.entries) {
						if ((subscription = pair.Value.AcquireToken() as NameMap.LockNode<T0>.Subscription) != null) subscription.owner = target;
						if (mergedEntries != null && mergedEntries != left.entries) mergedEntries[pair.Key] = pair.Value;
					}
				} else {
					// Reached only when neither top is a LockRoot, so a new one becomes the parent
					// of both and items from both sides are re-owned.
					target = new NameMap.LockRoot<T0>();
					// Reuses the larger entry dictionary, left's on a tie; when both sides have
					// none, mergedEntries stays null and both loops are skipped.
					mergedEntries = (left.entries != null && (right.entries == null || right.entries.Count <= left.entries.Count)) ? left.entries : right.entries;
					if (right.entries != null && right.entries.Count > 0) {
						foreach (var pair in right.entries) {
							if ((subscription = pair.Value.AcquireToken() as NameMap.LockNode<T0>.Subscription) != null) subscription.owner = target;
							if (mergedEntries != right.entries) mergedEntries[pair.Key] = pair.Value;
						}
					}
					if (left.entries != null && left.entries.Count > 0) {
						foreach (var pair in left.entries) {
							if ((subscription = pair.Value.AcquireToken() as NameMap.LockNode<T0>.Subscription) != null) subscription.owner = target;
							if (mergedEntries != left.entries) mergedEntries[pair.Key] = pair.Value;
						}
					}
				}
				// With bridge, left's group dictionary is kept whenever it has keys; without
				// bridge, it is kept unless right's is larger.
				if (left.groups != null && (bridge ? left.groups.Count > 0 : right.groups == null || !(right.groups.Count > left.groups.Count))) {
					mergedGroups = left.groups;
					if (right.groups != null && right.groups.Count > 0) foreach (var pair in right.groups) {
						if (!mergedGroups.TryGetValue(pair.Key, out existing)) {
							mergedGroups.Add(pair.Key, pair.Value);
						} else existing.Absorb(pair.Value);
						// A failed TryGetValue leaves existing null, so for a new key the bridge
						// goes to right's own bucket.
						if (bridge) (existing ?? pair.Value).Bridge(id, other.id);
					}
				} else {
					mergedGroups = right.groups;
					if (bridge && mergedGroups != null && mergedGroups.Count > 0) foreach (var pair in mergedGroups) {
						// Only right's buckets whose key left lacks are bridged here; shared keys
						// are absorbed below without a bridge call.
						if (left.groups == null || !left.groups.ContainsKey(pair.Key)) pair.Value.Bridge(id, other.id);
					}
					// Left can have keys here only when right's dictionary is larger, so
					// mergedGroups is not null in this loop.
					if (left.groups != null && left.groups.Count > 0) {
						foreach (var pair in left.groups) {
							if (!mergedGroups.TryGetValue(pair.Key, out existing)) {
								mergedGroups.Add(pair.Key, pair.Value);
							} else existing.Absorb(pair.Value);
						}
					}
				}
				// Both tops give up their dictionaries and only the target keeps them, which is
				// why these fields matter only on top nodes.
				left.entries = null;
				right.entries = null;
				target.entries = mergedEntries;
				left.groups = null;
				right.groups = null;
				target.groups = mergedGroups;
				// A LockRoot reports no cache here, so its bounds field is used instead; caches
				// from other node kinds are merged and their shared group becomes the target's
				// bounds.
				leftCache = left.GetBounds();
				rightCache = right.GetBounds();
				if (leftCache != null) {
					if (rightCache != null) leftCache.MergeFrom(rightCache);
					else {
						// Takes right's CacheGroup from the target or from right as a LockRoot and
						// merges it into left's cache.
						leftRoot = target == right ? target : right as NameMap.LockRoot<T0>;
						leftCache.MergeGroup(leftRoot.bounds);
					}
					target.bounds = leftCache.sharedGroup;
				} else {
					leftRoot = target == left ? target : left as NameMap.LockRoot<T0>;
					if (rightCache != null) {
						rightCache.MergeGroup(leftRoot.bounds);
						target.bounds = rightCache.sharedGroup;
					} else {
						rightRoot = target == right ? target : right as NameMap.LockRoot<T0>;
						if (leftRoot.bounds != null) {
							if (rightRoot.bounds != null) target.bounds = leftRoot.bounds.Merge(rightRoot.bounds);
							else target.bounds = leftRoot.bounds;
						} else if (rightRoot.bounds != null) target.bounds = rightRoot.bounds;
						else target.bounds = new TempFileCache.CacheGroup();
					}
				}
				// Links each losing top below the target; a former LockRoot drops its bounds
				// because the target now carries them.
				if (left != target) {
					left.root = target;
					if ((leftRoot = left as NameMap.LockRoot<T0>) != null) leftRoot.bounds = null;
				}
				if (right != target) {
					right.root = target;
					if ((leftRoot = right as NameMap.LockRoot<T0>) != null) leftRoot.bounds = null;
				}
				result = target;
			} finally {
				// On success each walk exits its chain and points it at the target, exiting the
				// target only from the side where it was already the top; a new LockRoot was never
				// entered and is never exited. When both tops were one node it was entered twice
				// and each call exits it once. On failure result is null and each chain is
				// unlocked up to and including its own top.
				UnlockUntil(true, result ?? left, result == null || result == left);
				other.UnlockUntil(true, result ?? right, result == null || result == right);
			}
			return result;
		}

		/// <summary>
		/// Walks records from last to first. Each record whose handle is not satisfied and maps to
		/// an item here has that item's Subscription removed from its bucket under order, and the
		/// bucket's key is dropped once the bucket counts no orders. Records whose IsSet is true
		/// also release the item's token with the shared Sentinel and remove the entry. A
		/// Subscription equal to the one handled just before is skipped, so consecutive records for
		/// it remove it only once.
		/// </summary>
		public void Detach(Int64 order, System.Collections.Generic.IList<FontHandle.FontRecord> records) {
			if (entries != null && entries.Count > 0) {
				Int32 index;
				NameMap.LockNode<T0>.Subscription subscription;
				NameMap.LockNode<T0>.KeyBucket bucket;
				NameMap.LockNode<T0>.Subscription last;
				NameMap.Sentinel sentinel = NameMap.Sentinel.GetShared();
				last = null;
				index = records.Count;
				while (index-- > 0) {
					T0 item;
					FontHandle handle = new FontHandle(records[index].Handle);
					if (!handle.IsSatisfied() && entries.TryGetValue(handle, out item)) {
						subscription = item.AcquireToken() as NameMap.LockNode<T0>.Subscription;
						if (subscription != null && subscription != last) {
							bucket = subscription.group;
							Boolean removed = bucket.TryRemove(order, subscription);
							if (records[index].IsSet() | removed) {
								// Only checked when the record is set or something was removed;
								// CountEntries counts orders, not subscriptions.
								if (bucket.CountEntries() <= 0 && bucket.key != null && groups != null) groups.Remove(bucket.key);
							}
							last = subscription;
						}
						if (records[index].IsSet()) {
							item.ReleaseToken(sentinel);
							entries.Remove(handle);
						}
					}
				}
			}
		}
		/// <summary>
		/// Small set of Subscriptions kept as one inline slot plus an overflow list made on the
		/// second add; membership is by reference.
		/// </summary>
		internal sealed class EdgeSet {
			public NameMap.LockNode<T0>.Subscription first;
			public System.Collections.Generic.List<NameMap.LockNode<T0>.Subscription> rest;
			public EdgeSet() {
			}

			public Int32 Count() {
				return (first == null ? 0 : 1) + (rest == null ? 0 : rest.Count);
			}

			public NameMap.LockNode<T0>.EdgeSet Clone() {
				NameMap.LockNode<T0>.EdgeSet created = new NameMap.LockNode<T0>.EdgeSet();
				created.first = this.first;
				NameMap.LockNode<T0>.EdgeSet copy = created;
				// The list is copied but the Subscriptions are shared, so the two sets can gain or
				// lose members independently.
				if (this.rest != null) copy.rest = new System.Collections.Generic.List<NameMap.LockNode<T0>.Subscription>(this.rest);
				return copy;
			}

			public Boolean Contains(NameMap.LockNode<T0>.Subscription item) {
				return this.first == item || this.rest != null && this.rest.Contains(item);
			}

			public NameMap.LockNode<T0>.Subscription GetAny() {
				// After Remove clears first, members can remain only in rest, so this falls back
				// to rest[0]; the set must not be empty.
				return this.first ?? this.rest[0];
			}

			public void Add(NameMap.LockNode<T0>.Subscription item) {
				// A cleared first slot is filled again before the list grows.
				if (this.first == null) this.first = item;
				else {
					if (this.rest == null) this.rest = new System.Collections.Generic.List<NameMap.LockNode<T0>.Subscription>();
					this.rest.Add(item);
				}
			}

			public Boolean Remove(NameMap.LockNode<T0>.Subscription item) {
				// Removing first leaves rest alone; KeyBucket adds only after a Contains check, so
				// an item is listed at most once.
				if (this.first == item) {
					this.first = null;
					return true;
				}
				return this.rest != null && this.rest.Remove(item);
			}
		}
		/// <summary>
		/// Token held by ILinked items: Merge sets owner, KeyBucket.Absorb sets group, and Detach
		/// uses group to find the bucket to remove it from.
		/// </summary>
		internal sealed class Subscription : NameMap.Sentinel {
			public NameMap.LockNode<T0>.KeyBucket group;
			public NameMap.LockNode<T0> owner;
			public T0 value;
			public T0[] values;
			public Subscription() {
			}
		}
		/// <summary>
		/// Per-key record of Subscriptions grouped by Int64 order: the first order takes an inline
		/// primary slot and later ones go in otherEdges. A primaryOrder of 0 marks the primary slot
		/// as free, so 0 is treated as no order.
		/// </summary>
		internal sealed class KeyBucket {
			public String key;
			/// <summary>
			/// Absorb ORs this in from every bucket merged into this one.
			/// </summary>
			public Boolean flagged;
			public Int64 primaryOrder;
			public NameMap.LockNode<T0>.EdgeSet primaryEdges;
			public System.Collections.Generic.Dictionary<Int64, NameMap.LockNode<T0>.EdgeSet> otherEdges;
			public KeyBucket() {
			}

			public Int32 CountEntries() {
				// Counts orders, not subscriptions: a primary order plus two other orders gives 3.
				return (primaryOrder == 0L ? 0 : 1) + (otherEdges == null ? 0 : otherEdges.Count);
			}

			/// <summary>
			/// Returns false when the subscription is already listed under order; otherwise adds
			/// it, giving a new order the primary slot if that is free.
			/// </summary>
			public Boolean TryAdd(Int64 order, NameMap.LockNode<T0>.Subscription item) {
				if (primaryOrder == order) {
					if (primaryEdges.Contains(item)) return false;
					primaryEdges.Add(item);
					return true;
				}
				NameMap.LockNode<T0>.EdgeSet edges;
				if (otherEdges != null && otherEdges.TryGetValue(order, out edges)) {
					if (edges.Contains(item)) return false;
					edges.Add(item);
					return true;
				}
				NameMap.LockNode<T0>.EdgeSet created = new NameMap.LockNode<T0>.EdgeSet();
				created.first = item;
				edges = created;
				if (primaryOrder == 0L) {
					primaryOrder = order;
					primaryEdges = edges;
				} else {
					if (otherEdges == null) otherEdges = new System.Collections.Generic.Dictionary<Int64, NameMap.LockNode<T0>.EdgeSet>();
					otherEdges.Add(order, edges);
				}
				return true;
			}

			public void AddEdgeSet(Int64 order, NameMap.LockNode<T0>.EdgeSet edges) {
				if (primaryOrder == 0L) {
					// Stores a clone, so the bucket never shares an EdgeSet object with the
					// source; otherEdges.Add throws on an order already present, so callers check
					// first.
					primaryEdges = edges.Clone();
					primaryOrder = order;
				} else {
					if (otherEdges == null) otherEdges = new System.Collections.Generic.Dictionary<Int64, NameMap.LockNode<T0>.EdgeSet>();
					otherEdges.Add(order, edges.Clone());
				}
			}

			public void Absorb(Int64 order, NameMap.LockNode<T0>.Subscription item) {
				// Points the subscription at this bucket only when it was newly added.
				if (TryAdd(order, item)) item.group = this;
			}

			public void Absorb(Int64 order, NameMap.LockNode<T0>.EdgeSet edges) {
				if (edges.first != null) Absorb(order, edges.first);
				if (edges.rest != null) for (Int32 i = 0; i < edges.rest.Count; i++) Absorb(order, edges.rest[i]);
			}

			public void Absorb(NameMap.LockNode<T0>.KeyBucket other) {
				// Adds every order of other to this bucket, and the newly added subscriptions name
				// this bucket as their group; other's own sets are not cleared.
				flagged |= other.flagged;
				if (other.primaryOrder != 0L) Absorb(other.primaryOrder, other.primaryEdges);
				if (other.otherEdges != null && other.otherEdges.Count > 0) {
					foreach (var pair in other.otherEdges) Absorb(pair.Key, pair.Value);
				}
			}

			public Boolean TryRemove(Int64 order, NameMap.LockNode<T0>.Subscription item) {
				if (primaryOrder == order) {
					if (primaryEdges != null && primaryEdges.Remove(item)) {
						// An emptied primary set frees the slot by zeroing primaryOrder; the empty
						// EdgeSet stays until the slot is reused.
						if (primaryEdges.Count() <= 0) primaryOrder = 0L;
						return true;
					}
					return false;
				}
				NameMap.LockNode<T0>.EdgeSet edges;
				if (otherEdges != null && otherEdges.TryGetValue(order, out edges)) {
					if (edges.Remove(item)) {
						// Empty non-primary sets are removed so CountEntries counts only orders
						// that still have members.
						if (edges.Count() <= 0) otherEdges.Remove(order);
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Gives order its own copy of the set kept under sourceOrder. Returns true when the
			/// two orders are equal or order already has a set, false when sourceOrder has none,
			/// and otherwise copies it through AddEdgeSet.
			/// </summary>
			public Boolean Bridge(Int64 order, Int64 sourceOrder) {
				if (order == sourceOrder || primaryOrder == order || otherEdges != null && otherEdges.ContainsKey(order)) return true;
				NameMap.LockNode<T0>.EdgeSet edges;
				if (primaryOrder == sourceOrder) edges = primaryEdges;
				else if (otherEdges == null || !otherEdges.TryGetValue(sourceOrder, out edges)) return false;
				AddEdgeSet(order, edges);
				return true;
			}

			/// <summary>
			/// Finds a subscription to act for order. Returns null when order has its own set and
			/// the owner comes from it, true when a set for order had to be made from a
			/// subscription taken from another order, and false with a null owner when the bucket
			/// holds no orders.
			/// </summary>
			public Boolean? ResolveOwner(Int64 order, out NameMap.LockNode<T0>.Subscription owner) {
				NameMap.LockNode<T0>.EdgeSet edges;
				if (primaryOrder == order) {
					owner = primaryEdges.GetAny();
					return null;
				}
				if (otherEdges != null && otherEdges.Count > 0) {
					if (otherEdges.TryGetValue(order, out edges)) {
						owner = edges.GetAny();
						return null;
					} else if (primaryOrder == 0L) {
						using (var enumerator = otherEdges.GetEnumerator()) {
							if (enumerator.MoveNext()) {
								edges = enumerator.Current.Value;
								owner = edges.GetAny();
								NameMap.LockNode<T0>.EdgeSet assigned;
								NameMap.LockNode<T0>.KeyBucket bucket = this;
								NameMap.LockNode<T0>.EdgeSet created = new NameMap.LockNode<T0>.EdgeSet();
								created.first = owner;
								assigned = created;
								bucket.primaryEdges = assigned;
								primaryOrder = order;
								return true;
							}
						}
					}
				}
				// Otherwise a primary subscription seeds a new entry for order in otherEdges.
				if (primaryOrder != 0L) {
					if (otherEdges == null) otherEdges = new System.Collections.Generic.Dictionary<Int64, NameMap.LockNode<T0>.EdgeSet>();
					owner = primaryEdges.GetAny();
					NameMap.LockNode<T0>.EdgeSet added;
					NameMap.LockNode<T0>.EdgeSet created = new NameMap.LockNode<T0>.EdgeSet();
					created.first = owner;
					added = created;
					otherEdges.Add(order, added);
					return true;
				}
				owner = null;
				return false;
			}

			/// <summary>
			/// Like TryAdd, but reports a duplicate as null instead of false; a new order's set
			/// goes through AddEdgeSet, which stores a clone.
			/// </summary>
			public Boolean? TryInsert(Int64 order, NameMap.LockNode<T0>.Subscription item) {
				NameMap.LockNode<T0>.EdgeSet edges = null;
				if (primaryOrder == order) {
					if (primaryEdges.Contains(item)) return null;
					edges = primaryEdges;
				} else if (otherEdges != null && otherEdges.TryGetValue(order, out edges) && edges.Contains(item)) return null;
				if (edges != null) {
					edges.Add(item);
					return true;
				}
				NameMap.LockNode<T0>.EdgeSet created = new NameMap.LockNode<T0>.EdgeSet();
				created.first = item;
				edges = created;
				AddEdgeSet(order, edges);
				return true;
			}
		}
	}
	/// <summary>
	/// Base token type; the protected constructor limits creation to this class and its subclasses
	/// such as Subscription.
	/// </summary>
	internal class Sentinel {
		static NameMap.Sentinel shared;
		protected Sentinel() {}
		/// <summary>
		/// Creates one shared instance on first use; if threads race, CompareExchange keeps the
		/// first instance stored and the others get that one.
		/// </summary>
		public static NameMap.Sentinel GetShared() { return shared ?? (System.Threading.Interlocked.CompareExchange(ref shared, new NameMap.Sentinel(), null) ?? shared); }
	}
	/// <summary>
	/// Contract for items stored in entries: Merge and Detach call AcquireToken to read an item's
	/// Subscription, and Detach hands tokens back through ReleaseToken with the shared Sentinel.
	/// </summary>
	internal interface ILinked {
		NameMap.Sentinel AcquireToken();
		void ReleaseToken(NameMap.Sentinel token);
	}
}
