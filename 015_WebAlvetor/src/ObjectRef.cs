/*
 * Wraps a CacheEntry in a struct, with a nested mutable class that lets the wrapped value be read,
 * replaced and compared.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ObjectRef
{
	internal sealed class RefHolder
	{
		private ObjectRef reference;

		public RefHolder()
		{
		}

		public RefHolder(ref ObjectRef value)
		{
			reference = value;
		}

		public ObjectRef GetRef()
		{
			return reference;
		}

		public void SetRef(ObjectRef value)
		{
			reference = value;
		}

		public bool SameRefAs(ObjectRef other)
		{
			// Equality rests on the emk member of each target, not on the CacheEntry instances
			// themselves.
			return ParseContext.nws(reference.target.emk, other.target.emk);
		}
	}

	public CacheEntry target;

	public ObjectRef(CacheEntry entry)
	{
		this = default(ObjectRef);
		target = entry;
	}
}
