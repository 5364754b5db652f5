/*
 * Holds one ColorSpec and two ColorValue3 values with value equality over all three. Equals and
 * GetHashCode use the same fields in the same order, so equal states hash alike, and CopyTo writes
 * each field onto an existing instance.
 */
using System;
using WebAlvetor.IG.Internal;

	internal sealed class GlyphStyleState : ObjectCloner
	{
		public ColorSpec Spec;
		public ColorValue3 Primary;
		public ColorValue3 Secondary;

		public GlyphStyleState()
		{
		}

		public override bool Equals(
			Object obj2
			)
		{
			GlyphStyleState other = obj2 as GlyphStyleState;
			if (other==null)
			{
				return false;
			}
			if (!Spec.Equals(other.Spec))
			{
				return false;
			}
			if (!Primary.Equals(other.Primary))
			{
				return false;
			}
			if (!Secondary.Equals(other.Secondary))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int HashCode = 0;
			HashCombiner.aisa(ref HashCode,Spec.GetHashCode());
			HashCombiner.aisa(ref HashCode,Primary.GetHashCode());
			HashCombiner.aisa(ref HashCode,Secondary.GetHashCode());
			return HashCode;
		}

		/// <summary>
		/// target must be non-null, and all three of its fields are overwritten.
		/// </summary>
		public void CopyTo(GlyphStyleState target)
		{
			target.Spec=Spec;
			target.Primary=Primary;
			target.Secondary=Secondary;
		}
	}
