/*
 * Keeps up to 16 pairs of handle and tag strings in a slot array that is allocated on the first
 * SetValue. Releasing a slot clears both strings and then passes the old handle to
 * ImageGlueHelpers.ResetSession through ReleaseText. Reads and releases treat a missing array, or
 * an index past its end, as empty. SetValue has no bounds check, so an index of 16 or more throws.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ValueSlots
{
	[StructLayout(LayoutKind.Auto)]
	private struct Slot
	{
		public string Handle;

		public string Tag;

		/// <summary>
		/// Both fields are cleared before the release call, and the release runs in finally, so the
		/// slot is empty even if releasing throws.
		/// </summary>
		public bool ReleaseAndClear()
		{
			if (Handle == null)
			{
				return false;
			}
			string handle = this.Handle;
			try
			{
				this.Handle = null;
				this.Tag = null;
			}
			finally
			{
				ValueSlots.ReleaseText(handle);
			}
			return true;
		}
	}

	private Slot[] slots;

	public void ReleaseAll()
	{
		if (slots != null)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				// Indexing the array calls the method on the stored struct itself, so the clear
				// persists.
				slots[i].ReleaseAndClear();
			}
		}
	}

	public bool HasValue(int index)
	{
		if (((slots != null && index < slots.Length) ? slots[index].Handle : null) != null)
		{
			return true;
		}
		return false;
	}

	public string GetValue(int index, out string tag)
	{
		if (slots == null || index >= slots.Length)
		{
			tag = null;
			return null;
		}
		tag = slots[index].Tag;
		return slots[index].Handle;
	}

	public void SetValue(int index, string handle, string tag)
	{
		if (slots == null)
		{
			// Copies of ValueSlots made before this allocation keep a null array, while copies
			// made after it share the same array.
			slots = new Slot[16];
		}
		slots[index].Handle = handle;
		slots[index].Tag = tag;
	}

	public bool ReleaseSlot(int index)
	{
		if (slots != null && index < slots.Length)
		{
			return slots[index].ReleaseAndClear();
		}
		return false;
	}

	public static void ReleaseText(string text)
	{
		ImageGlueHelpers.ResetSession(text);
	}
}
