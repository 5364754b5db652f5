/*
 * Keeps a local copy of an integer of five bit flags and pushes it to native memory only on
 * Commit. Commit takes a lock on the call site's object, writes the int to the pointer the call
 * site resolves, then invokes native call 1. Each Set method toggles its bit only when the current
 * state differs from the requested value.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

using System.Windows;

internal sealed class FlagHolder {
/// <summary>
/// Bits 1, 2, 4, 8 and 16 belong to the first through fifth flags. For example, with flags 5,
/// SetSecondFlag(true) finds bit 2 clear and XORs to 7, while SetFirstFlag(true) leaves 5
/// unchanged.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private FormatKind flags;
/// <summary>
/// Supplies both the lock object and the target pointer for Commit, so changes made by the setters
/// are not visible natively until then.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private NativeCallSite callSite;
/// <exclude/>
 public FlagHolder(NativeCallSite callSite, int flags) { this.callSite = callSite; this.flags = (FormatKind)flags; }
/// <exclude/>
 public void Commit() { lock (callSite.AsObject()) { NativeInterop.WriteInt32At(callSite.ResolvePointer(), (int)flags); callSite.InvokeNative(1); } }
/// <exclude/>
 public bool IsFirstFlagSet() { return ((flags & (FormatKind)1) != 0); }
/// <exclude/>
 public void SetFirstFlag(bool value) { flags = (IsFirstFlagSet() != value) ? (flags ^ (FormatKind)1) : flags;  }
/// <exclude/>
 public bool IsSecondFlagSet() { return ((flags & (FormatKind)2) != 0); }
/// <exclude/>
 public void SetSecondFlag(bool value) { flags = (IsSecondFlagSet() != value) ? (flags ^ (FormatKind)2) : flags;  }
/// <exclude/>
 public bool IsThirdFlagSet() { return ((flags & (FormatKind)4) != 0); }
/// <exclude/>
 public void SetThirdFlag(bool value) { flags = (IsThirdFlagSet() != value) ? (flags ^ (FormatKind)4) : flags;  }
/// <exclude/>
 public bool IsFourthFlagSet() { return ((flags & (FormatKind)8) != 0); }
/// <exclude/>
 public void SetFourthFlag(bool value) { flags = (IsFourthFlagSet() != value) ? (flags ^ (FormatKind)8) : flags;  }
/// <exclude/>
 public bool IsFifthFlagSet() { return ((flags & (FormatKind)16) != 0); }
/// <exclude/>
 public void SetFifthFlag(bool value) { flags = (IsFifthFlagSet() != value) ? (flags ^ (FormatKind)16) : flags;  }
}
