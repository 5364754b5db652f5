/*
 * Wraps a native reference atom that holds an IndirectObject's ID and generation, and resolves it
 * by looking up that ID in an ObjectSoup. ID, Gen, Assign and the IndirectObject constructor all
 * read or write the same two native integer properties.
 */
using System;
using System.ComponentModel;
 
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf6.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Atoms
{
	[Category("Component"), Description("An atom which references an IndirectObject.")]
	sealed class RefAtom : Atom
	{
		internal RefAtom(NAtom inAtom) : base(inAtom) {}
		
		[Category("Settings"), Description("Create a reference atom.")]
		public RefAtom()
        {
			mAtom = NAtom.NewFromType(AtomType.Ref);
        }

		[Category("Settings"), Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(IndirectObject value) 
		{
			mAtom = NAtom.NewFromType(AtomType.Ref);
			// A null value leaves ID and Gen at whatever the new native reference starts with.
			if (value != null) 
			{
				mAtom.set_PropInt32(AtomMethod.RefID,  0, value.ID);
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			}
			GC.KeepAlive(this);
        }

        [Category("Settings"), Description("The ID of the referenced IndirectObject.")]
        public int ID
        {
            get
            {
                int aResult = mAtom.get_PropInt32(AtomMethod.RefID, 0);
                GC.KeepAlive(this);
                return aResult;
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.RefID, 0, value);
                GC.KeepAlive(this);
            }
        }

        [Category("Settings"), Description("The generation of the referenced IndirectObject.")]
        public int Gen
        {
            get
            {
                int aResult = mAtom.get_PropInt32(AtomMethod.RefGen, 0);
                GC.KeepAlive(this);
                return aResult;
            }
            set
            {
                mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);
                GC.KeepAlive(this);
            }
		}

		[Category("Settings"), Description("Set the IndirectObject that the reference should point to.")]
		public void Assign(IndirectObject value) 
		{
			mAtom.set_PropInt32(AtomMethod.RefID,  0, value.ID);
			mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Get the IndirectObject that the reference is pointing to.")]
		public IndirectObject Resolve(ObjectSoup objects)
		{
			Atom aAtom = this;
			IndirectObject aResult = null;
			
			if (objects != null) 
			{
				// Follows chains of references: when a found object's Atom is itself a RefAtom,
				// its ID is looked up next, for at most 20 lookups. For example, a reference to 5,
				// where object 5's Atom refers to 7 and object 7 holds a dictionary, returns
				// object 7. Only ID is used for the lookup, and Gen is never compared.
				for(int i = 0; i < 20; i++) 
				{
					if (!(aAtom is RefAtom)) 
					{
						break;
					}

					aResult = objects[((RefAtom)aAtom).ID];
					if (aResult == null) 
					{
						// A failed lookup at any hop leaves the result null, even if earlier hops
						// succeeded; a null soup also gives null.
						break;
					}

					aAtom = aResult.Atom;
				}
			}

			return aResult;
		}
	}
}
