using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf5.Objects;
using Internal = WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// \c RefAtom represents a PDF reference atom.
	/// </summary>
	[Description("An atom which references an IndirectObject.")]
	[Category("Component")]

	sealed class RefAtom : Atom
	{
		/// \cond
		internal RefAtom(Internal.NAtom inAtom) : base(inAtom)
		{
		}
		/// \endcond

		/// <summary>
		/// Creates a new reference atom that is invalid until assigned with
		/// another IndirectObject.
		/// </summary>
		[Description("Create a reference atom.")]
		[Category("Settings")]
		public RefAtom()
		{
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Ref);
		}
		/// <summary>
		/// Creates a new reference atom pointing to a IndirectObject.
		/// </summary>
		/// <param name="value">The IndirectObject to reference.</param>
		[Description("Create a reference atom pointing to a IndirectObject.")]
		[Category("Settings")]
		public RefAtom(IndirectObject value)
		{
			mAtom = Internal.NAtom.NewFromType(Internal.AtomType.Ref);
			// A null value leaves ID and Gen unset, the same as the parameterless constructor.
			if (value != null)
			{
				mAtom.set_PropInt32(Internal.AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(Internal.AtomMethod.RefGen, 0, value.Gen);
			}

			// Keeps this wrapper reachable until the calls on mAtom have returned.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The ID of the IndirectObject which is referenced.
		/// </summary>
		[Description("The ID of the referenced IndirectObject.")]
		[Category("Settings")]
		public int ID
		{
			get
			{
				int returned__ = mAtom.get_PropInt32(Internal.AtomMethod.RefID, 0);
				GC.KeepAlive(this);
				return returned__;
			}
			set
			{
				mAtom.set_PropInt32(Internal.AtomMethod.RefID, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The generation of the IndirectObject which is referenced.
		/// </summary>
		[Description("The generation of the referenced IndirectObject.")]
		[Category("Settings")]
		public int Gen
		{
			get
			{
				int returned__ = mAtom.get_PropInt32(Internal.AtomMethod.RefGen, 0);
				GC.KeepAlive(this);
				return returned__;
			}
			set
			{
				mAtom.set_PropInt32(Internal.AtomMethod.RefGen, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Sets the IndirectObject pointed to by the reference. No copying takes
		/// place: the reference simply lists the id and generation of the
		/// IndirectObject that you wish to reference.
		/// </summary>
		/// <param name="value">The IndirectObject to reference.</param>
		[Description("Set the IndirectObject that the reference should point to.")]
		[Category("Settings")]
		public void Assign(IndirectObject value)
		{
			// Value must not be null, because its ID is read without a check.
			mAtom.set_PropInt32(Internal.AtomMethod.RefID, 0, value.ID);
			mAtom.set_PropInt32(Internal.AtomMethod.RefGen, 0, value.Gen);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Attempts to resolve an Atom pointed to by a RefAtom. If
		/// the RefAtom refers to another RefAtom, then the new
		/// RefAtom is resolved too, and so on, until something other than
		/// a RefAtom is found.
		/// </summary>
		/// <param name="objects">ObjectSoup from which the referenced Atom is loaded.</param>
		/// <returns>An <c>IndirectObject</c> that the <c>RefAtom</c> points to.</returns>
		[Description("Get the IndirectObject that the reference is pointing to.")]
		[Category("Settings")]

		public IndirectObject Resolve(ObjectSoup objects)
		{
			Atom atom = this;
			IndirectObject io = null;
			// With no soup nothing is looked up and null is returned.
			if (objects != null)
			{
				// Twenty hops at most, so a cycle such as A pointing to B pointing back to A still
				// ends; the object from the last hop is then returned even if its atom is still a
				// reference.
				for (int i = 0; i < 20; i++)
				{
					if (!(atom is RefAtom))
						break;
					io = objects[((RefAtom)atom).ID];
					// An ID missing from the soup yields null, even when earlier hops had already
					// found objects.
					if (io == null)
						break;
					atom = io.Atom;
				}
			}
			return io;
		}
	}
}
