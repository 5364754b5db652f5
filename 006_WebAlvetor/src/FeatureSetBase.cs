/*
 * Stores four 64-bit flag masks for a document-bound host context and returns them through the
 * base class's GetTotalSize, GetBaseOffset, GetStreamLength and GetPosition overrides. SetFlag
 * turns bits in the first three masks on or off from ValidationFlags lookups, and IsSupported
 * checks the set bits against a process-wide supported set that is loaded once. Warning and info
 * messages are appended to the names and aliases lists, so SetNames and SetAliases must run before
 * any message arrives. CreateHandle checks the license and returns the callback built by
 * InitializeState.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

internal abstract class FeatureSetBase:
		HostContextBase {
	public FeatureSetBase(Document2 document)
			: base(document) { }

	protected long Mask0;
	protected long Mask1;
	protected long Mask2;
	protected long Mask3;
	LazyHolder holder;
	List<string> names;
	List<string> aliases;
	public void InitializeState() {
		holder = new LazyHolder(this);
	}

	public override long GetTotalSize() {
		return Mask0;
	}
	public override long GetBaseOffset() {
		return Mask1;
	}
	public override long GetStreamLength() {
		return Mask2;
	}
	public override long GetPosition() {
		return Mask3;
	}
	static bool supportedLoaded;
	static long supportedMask0;
	static long supportedMask1;
	static long supportedMask2;
	public bool IsSupported() {
		if (!supportedLoaded) {
			// All-zero masks return true before the supported set is loaded, so supportedLoaded
			// stays false and a later call still loads it.
			if (Mask0 == 0L && Mask1 == 0L && Mask2 == 0L && Mask3 == 0L)
				return true;
			long[] masks = new long[3];
			int count = ValidationFlags.GetConformityFlag(ConformanceFlag.All, masks, masks.Length);
			if (count > 0)
				supportedMask0 = masks[0];
			if (count > 1)
				supportedMask1 = masks[1];
			if (count > 2)
				supportedMask2 = masks[2];
			supportedLoaded = true;
		}

		// Each mask must have no bits outside its supported mask. Example: Mask0 = 0b101 and
		// supportedMask0 = 0b100 leave 0b001, so the result is false. Mask3 has no supported mask,
		// so it must be zero, and SetFlag never touches it.
		return (Mask0 & ~supportedMask0) == 0L && (Mask1 & ~supportedMask1) == 0L && (Mask2 & ~supportedMask2) == 0L && (Mask3 & -1L) == 0L;
	}
	public List<string> GetNames() {
		return names;
	}
	public void SetNames(List<string> value) {
		names = value;
	}
	public List<string> GetAliases() {
		return aliases;
	}
	public void SetAliases(List<string> value) {
		aliases = value;
	}
	public void SetFlag(ConformanceFlag flag, bool enabled) {
		long[] masks = new long[3];
		// count says how many of the three masks the flag fills, and only that many masks are
		// changed. A count of zero or less leaves every mask as it was.
		int count = ValidationFlags.GetConformityFlag(flag, masks, masks.Length);
		if (count <= 0)
			return;
		if (enabled) {
			Mask0 |= masks[0];
		} else {
			Mask0 &= ~masks[0];
		}

		if (count <= 1)
			return;
		if (enabled) {
			Mask1 |= masks[1];
		} else {
			Mask1 &= ~masks[1];
		}

		if (count <= 2)
			return;
		if (enabled) {
			Mask2 |= masks[2];
		} else {
			Mask2 &= ~masks[2];
		}
	}

	public override NativeCallDispatcher.DispatchCallback CreateHandle() {
		EnsureLicensed();
		// Before InitializeState runs, holder is the default struct and Value is null. After it
		// runs, every call returns the same delegate instance.
		return holder.Value;
	}
	void AddName(string value) {
		names.Add(value);
	}
	void AddAlias(string value) {
		aliases.Add(value);
	}
	/// <summary>
	/// names is null until SetNames runs, and in that case Add throws NullReferenceException. The
	/// same holds for aliases in OnInfo.
	/// </summary>
	public override void OnWarning(string message) {
		AddName(message);
	}
	public override void OnInfo(string message) {
		AddAlias(message);
	}
	[StructLayout(LayoutKind.Auto)]
	private struct LazyHolder {
		/// <summary>
		/// Bound to the owner's InvokeNative when InitializeState constructs the holder.
		/// </summary>
		public readonly NativeCallDispatcher.DispatchCallback Value;
		public LazyHolder(HostContextBase owner) {
			Value = new NativeCallDispatcher.DispatchCallback(owner.InvokeNative);
		}
	}
	static void EnsureLicensed() {
		// Without a licensed state, handle creation stops here with an IGException.
		if (!ImageGlueSettings.IsLicensedState())
			throw IGException.Create(ManifestStrings.ResolveString(-42206700));
	}
}
