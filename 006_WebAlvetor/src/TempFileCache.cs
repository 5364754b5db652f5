/*
 * Tracks file and directory paths and deletes them when the cache is disposed, finalized or
 * cleared. Caches can be merged to share a CacheGroup chain. The root group keeps one RefCount per
 * path, so a path shared by several caches is deleted only when the last of them releases it.
 * Merged groups point through next toward a surviving root. LockChain locks every group up to the
 * root, and ReleaseLocks unlocks them while repointing their links straight at the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
internal sealed class TempFileCache: IDisposable {
	~TempFileCache() { Dispose(false); }
	public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
	/// <summary>
	/// The finalizer takes this same path, so registered files are deleted even without Dispose.
	/// </summary>
	private void Dispose(bool disposing) { DeleteAll(); GC.KeepAlive(this); }
	public void ClearAll() { DeleteAll(); entries=null; }
	/// <summary>
	/// Using the full path makes different relative spellings of one file map to a single key.
	/// </summary>
	public string RegisterPath(string path) { return Register(Path.GetFullPath(path)); }
	internal string Register(string path) {
		CacheEntry entry=null;
		// Registering a path that is already tracked does nothing and just returns the path.
		if (entries==null || !entries.TryGetValue(path,out entry)) {
			if (entries==null) entries=new Dictionary<string,CacheEntry>();
			entry=new CacheEntry();
			if (sharedGroup!=null) { CacheGroup root=sharedGroup.LockChain(true); try {
			// When the chain has moved to a newer root, existing entries are repointed to that
			// root's RefCount objects.
			if (!ReferenceEquals(sharedGroup,root) && entries.Count>0)
				foreach(var item in entries) item.Value.Reference=root.files[item.Key];
			if (root.files==null) root.files=new Dictionary<string,RefCount>();
			// Bind finds or adds the path's RefCount in the root. A new one starts at 0, so this
			// increment leaves it at 1.
			entry.Bind(root.files,path);
			if (entry.Reference!=null) ++entry.Reference.Count;
			} finally { sharedGroup.ReleaseLocks(true,root,true); }
				sharedGroup=root; }
			entries.Add(path,entry); }
		return path; }
	internal CacheGroup sharedGroup;
	private Dictionary<string,CacheEntry> entries;
	/// <summary>
	/// Once this runs, both caches hold the same group. With no groups yet, a new group is filled
	/// starting from the larger entry set. Otherwise the ungrouped side's entries go into the
	/// other's root, or the two groups are merged.
	/// </summary>
	public void MergeFrom(TempFileCache other) {
		if (ReferenceEquals(this,other)) return;
		if (sharedGroup==null) { if (other.sharedGroup==null) { CacheGroup group=new CacheGroup();
			if (other.entries==null || (entries!=null && entries.Count>=other.entries.Count)) { group.AddEntries(entries); group.AddEntries(other.entries); }
			else { group.AddEntries(other.entries); group.AddEntries(entries); }
			other.sharedGroup=group; } else { other.sharedGroup=other.sharedGroup.AddEntriesToRoot(entries); } sharedGroup=other.sharedGroup; }
		else { if (other.sharedGroup==null) { sharedGroup=sharedGroup.AddEntriesToRoot(other.entries); other.sharedGroup=sharedGroup; } else other.sharedGroup=sharedGroup=sharedGroup.Merge(other.sharedGroup); } }
	/// <summary>
	/// Without a group, this cache's entries join the given group, or a new one. With a group, the
	/// given group is merged into it.
	/// </summary>
	internal void MergeGroup(CacheGroup group) { if (sharedGroup==null) { if (group==null) group=new CacheGroup(); group.AddEntries(entries); sharedGroup=group; }
		else { if (group!=null) sharedGroup=sharedGroup.Merge(group); } }
	/// <summary>
	/// Without a group, each path is deleted directly. With one, each path's shared count drops by
	/// one and the path is deleted only at zero. Returns how many deletions threw.
	/// </summary>
	private int DeleteAll() {
		int failures=0;
		if (entries!=null && entries.Count>0) {
			if (sharedGroup==null) {
				foreach(var item in entries)
					if (DeleteFailed(item.Key)) ++failures;
			} else {
				CacheGroup root=sharedGroup.LockChain(true);
				try {
					foreach(var item in entries) {
						RefCount count=root.files[item.Key];
						if (count.Count>0) --count.Count;
						if (count.Count<=0) {
							root.files.Remove(item.Key);
							if (DeleteFailed(item.Key)) ++failures; } }
				} finally { sharedGroup.ReleaseLocks(true,root,true); }
				sharedGroup=root; }
			entries.Clear(); }
		return failures; }
	/// <summary>
	/// failed is set before each delete, so an exception leaves it true. A path that no longer
	/// exists counts as success, and directories are deleted with their contents.
	/// </summary>
	private static bool DeleteFailed(string path) {
		bool failed=false;
		try {
			if (File.Exists(path)) { failed=true; File.Delete(path); }
			else if (Directory.Exists(path)) { failed=true; Directory.Delete(path,true); }
			failed=false;
		} catch {}
		return failed; }
internal sealed class CacheGroup {
	private static int counter;
	public readonly long order;
	/// <summary>
	/// The counter goes into the high 32 bits, so each new group gets a larger and distinct order.
	/// LockPair relies on this order.
	/// </summary>
	public CacheGroup() { order=(uint)GetHashCode()|((long)Interlocked.Increment(ref counter)<<32); }
	public CacheGroup next;
	public Dictionary<string,RefCount> files;
	public CacheGroup LockChain(bool lockSelf) { if (lockSelf) Monitor.Enter(this);
		// Locks each group after this one and returns the last, which is the root.
		CacheGroup last=this; while (last.next!=null) { last=last.next; Monitor.Enter(last); } return last; }
	/// <summary>
	/// Walks both chains and locks the lower-order group first, so two merges lock shared groups in
	/// the same order. When one chain ends, the rest of the other is locked. On return, first and
	/// second hold the roots.
	/// </summary>
	public static void LockPair(ref CacheGroup first,ref CacheGroup second,bool includeSelf) {
		if (!includeSelf) { first=first.next; second=second.next; }
		if (first!=null && second!=null) { while(true) {
		if (first.order<=second.order) { Monitor.Enter(first); if (first.next==null) { second=second.LockChain(true); return; } first=first.next; }
		else { Monitor.Enter(second); if (second.next==null) { first=first.LockChain(true); return; } second=second.next; } } }
		if (first!=null) first=first.LockChain(true);
		else if (second!=null) second=second.LockChain(true); }
	/// <summary>
	/// Unlocks each group from this one up to the root and points each passed link at the root, so
	/// later walks are shorter. releaseSelf and releaseRoot decide whether this group and the root
	/// are unlocked.
	/// </summary>
	public void ReleaseLocks(bool releaseSelf,CacheGroup root,bool releaseRoot) {
		if (ReferenceEquals(this,root)) { if (releaseSelf & releaseRoot) Monitor.Exit(this); return; }
		if (ReferenceEquals(next,root)) { if (releaseSelf) Monitor.Exit(this); if (releaseRoot && root!=null) Monitor.Exit(root); return; }
		CacheGroup current=next;
		if (root!=null) next=root;
		if (releaseSelf) Monitor.Exit(this);
		do {
		CacheGroup following=current.next;
		if (root!=null) current.next=root;
		Monitor.Exit(current);
		current=following; } while (!ReferenceEquals(current,root));
		if (releaseRoot && root!=null) Monitor.Exit(root); }
	/// <summary>
	/// The smaller files map is folded into the larger one. The emptied group gets files=null and
	/// next pointing at the winner. For example, mine {a:1,b:2} with theirs {a:1} gives mine
	/// {a:2,b:2}, and theirs.next becomes mine.
	/// </summary>
	public CacheGroup Merge(CacheGroup other) {
		if (ReferenceEquals(this,other)) return this;
		CacheGroup mine=this;
		CacheGroup theirs=other;
		CacheGroup merged=null;
		LockPair(ref mine,ref theirs,true);
		try {
		if (ReferenceEquals(mine,theirs))
			merged=mine;
		else if (theirs.files==null)
			merged=theirs.next=mine;
		else if (mine.files==null)
			merged=mine.next=theirs;
		else if (theirs.files.Count<=mine.files.Count) {
			if (theirs.files.Count>0)
				foreach(var item in theirs.files) {
				RefCount existing;
				if (!mine.files.TryGetValue(item.Key,out existing))
					mine.files.Add(item.Key,item.Value);
				else
					existing.Count+=item.Value.Count; }
			theirs.files=null;
			merged=theirs.next=mine;
		} else {
			if (mine.files.Count>0)
				foreach(var item in mine.files) {
				RefCount existing;
				if (!theirs.files.TryGetValue(item.Key,out existing))
					theirs.files.Add(item.Key,item.Value);
				else
					existing.Count+=item.Value.Count; }
			mine.files=null;
			merged=mine.next=theirs;
		} } finally { ReleaseLocks(true,merged??mine,merged==null || ReferenceEquals(merged,mine)); other.ReleaseLocks(true,merged??theirs,merged==null || ReferenceEquals(merged,theirs)); }
		return merged; }
	/// <summary>
	/// Each source path either gets a new RefCount of 1 or has its existing count raised by one.
	/// The entry then holds that shared RefCount.
	/// </summary>
	public void AddEntries(Dictionary<string,CacheEntry> source) { if (source!=null && source.Count>0) {
			RefCount count;
		if (files==null || files.Count<=0) {
			if (files==null) files=new Dictionary<string,RefCount>();
			foreach(var item in source) {
			count=new RefCount { Count=1 };
			files.Add(item.Key,count);
			item.Value.Reference=count; }
		} else {
			foreach(var item in source) {
			if (!files.TryGetValue(item.Key,out count))
				files.Add(item.Key,count=new RefCount { Count=1 });
			else
				++count.Count;
			item.Value.Reference=count; } } } }
	/// <summary>
	/// Adds under the chain lock and returns the root, which callers store as their group.
	/// </summary>
	public CacheGroup AddEntriesToRoot(Dictionary<string,CacheEntry> source) { CacheGroup root=LockChain(true); try { root.AddEntries(source); } finally { ReleaseLocks(true,root,true); } return root; }
}
internal sealed class CacheEntry {
	public RefCount Reference;
	/// <summary>
	/// When files is null, Reference is left as it was. A RefCount added here starts at 0.
	/// </summary>
	public void Bind(Dictionary<string,RefCount> files,string path) {
		if (files!=null && !files.TryGetValue(path,out Reference))
			files.Add(path,Reference=new RefCount()); }
}
internal sealed class RefCount {
	public int Count;
}
}
