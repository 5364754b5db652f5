using System.Runtime.InteropServices;

/// <summary>
/// A cached resource together with a flag.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ScopedValue
{
	public CacheEntry resource;

	public bool flag;

	public ScopedValue(CacheEntry resource, bool flag)
	{
		this.resource = resource;
		this.flag = flag;
	}

	internal sealed class ValueTracker
	{
		private ScopedValue value;

		public ValueTracker()
		{
		}

		public ValueTracker(ref ScopedValue initial)
		{
			// The struct is copied into the field, so later changes to the caller's variable do
			// not affect the tracker.
			value = initial;
		}

		public ScopedValue GetValue()
		{
			return value;
		}

		public void SetValue(ScopedValue newValue)
		{
			value = newValue;
		}

		/// <summary>
		/// IsSameAs requires matching flags and resources compared by nws. HasSameResource ignores
		/// the flag.
		/// </summary>
		public bool IsSameAs(ScopedValue other)
		{
			return value.flag == other.flag && ParseContext.nws(value.resource.emk, other.resource.emk);
		}

		public bool HasSameResource(ScopedValue other)
		{
			return ParseContext.nws(value.resource.emk, other.resource.emk);
		}
	}
}
