/*
 * Holds a set of ParseMode bits built from an integer and reports them back through a callback.
 * The getters and setters test, set or clear single bits. Release writes the current bits as a
 * 32-bit integer to the callback's result location and then invokes the callback with 1.
 */
using System.Diagnostics;

#nullable disable

internal sealed class FlagSet
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ParseMode flags;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ComCallback callback;

  public FlagSet(ComCallback callback, int flags)
  {
    this.callback = callback;
    this.flags = (ParseMode) flags;
  }

  public void Release()
  {
    // The write and the invoke run under one lock on the callback's object, so they happen as one
    // step with respect to other code locking that object.
    lock (this.callback.AsObject())
    {
      NativeMemory.WriteInt32(this.callback.GetResult(), (int) this.flags);
      this.callback.Invoke(1);
    }
  }

  public bool IsFlagOne() => (this.flags & ParseMode.FlagOne) != 0;

  /// <summary>
  /// Each setter changes only its own bit. For example, starting from 0, SetFlagOne(true) sets that
  /// bit and SetFlagOne(false) clears it again, leaving all other bits as they were.
  /// </summary>
  public void SetFlagOne(bool value) => this.flags = value ? this.flags | ParseMode.FlagOne : this.flags & ~ParseMode.FlagOne;

  public bool IsFlagTwo() => (this.flags & ParseMode.FlagTwo) != 0;

  public void SetFlagTwo(bool value) => this.flags = value ? this.flags | ParseMode.FlagTwo : this.flags & ~ParseMode.FlagTwo;

  public bool IsFlagFour() => (this.flags & ParseMode.FlagFour) != 0;

  public void SetFlagFour(bool value) => this.flags = value ? this.flags | ParseMode.FlagFour : this.flags & ~ParseMode.FlagFour;

  public bool IsFlagEight() => (this.flags & ParseMode.FlagEight) != 0;

  public void SetFlagEight(bool value) => this.flags = value ? this.flags | ParseMode.FlagEight : this.flags & ~ParseMode.FlagEight;

  public bool IsFlagSixteen() => (this.flags & ParseMode.FlagSixteen) != 0;

  public void SetFlagSixteen(bool value) => this.flags = value ? this.flags | ParseMode.FlagSixteen : this.flags & ~ParseMode.FlagSixteen;
}
