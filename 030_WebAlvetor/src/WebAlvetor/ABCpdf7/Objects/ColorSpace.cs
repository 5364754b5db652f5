/*
 * Wraps a native PDF color-space object so it can be created, inspected and retyped from managed
 * code. Constructors either adopt an existing native object or start from a /DeviceRGB name,
 * optionally rebuild it through SetColorSpaceType, then register it in the given ObjectSoup.
 * Read-only properties query the native object and then call GC.KeepAlive. ColorSpaceType and
 * IccProfile write back, and the profile setter needs the soup both to resolve profile IDs and to
 * hold new profiles.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	[Description("A color space."), Category("Component")]
	internal class ColorSpace : IndirectObject
	{
        /// <summary>
        /// Adopts a native object that already exists, as IndirectObjectFactory.Create does for the
        /// color-space type code; nothing is added to the soup here.
        /// </summary>
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
		}

        #region Public Methods

        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base ("/DeviceRGB")
        {
            // With a null soup the object stays unregistered; IccProfile then returns null and its
            // setter throws.
            if (soup != null)
                soup.Add(this);
        }

        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/DeviceRGB")
		{
            // Replaces the /DeviceRGB default from the base call; a type value with no case in
            // SetColorSpaceType leaves it as DeviceRGB.
            SetColorSpaceType(type);

            if (soup != null)
                soup.Add(this);
		}
        #endregion

        #region Public Properties

        [Category("Settings"), Description("The type of color space.")]
		public virtual string Space
		{
			get
			{
                string lSpace = mIndirectObject.get_PropString(ObjectMethod.Space, 0);
                // KeepAlive keeps this wrapper reachable until the native read has returned, so it
                // cannot be collected during the call; the other getters follow the same pattern.
                GC.KeepAlive(this);
                return lSpace;
			}

		}

        [Category("Settings"), Description("Any name associated with the color space.")]
		public virtual string Name
        {
			get
			{
                string lName = mIndirectObject.get_PropString(ObjectMethod.Name, 0);
                GC.KeepAlive(this);
                return lName;
			}

		}

		[Category("Settings"), Description("The number of color components in the color space.")]
        public int Components
        {
         	get
        	{
                int lComponents = mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
                GC.KeepAlive(this);
                return lComponents;
        	}

        }

        [Category("Settings"), Description("The type of color space.")]
        public ColorSpaceType ColorSpaceType
        {
            get
            {
                int lSpace = mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
                GC.KeepAlive(this);
                return (ColorSpaceType)lSpace;
            }
            set
            {
                // The comparison matters because SetColorSpaceType replaces the whole atom:
                // assigning ICCBased to a space that is already ICCBased would reset it to
                // [/ICCBased null] and drop its profile reference.
                if (value != ColorSpaceType)
                    SetColorSpaceType(value);
            }
        }

		[Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
            get
			{
				// Profile IDs can only be resolved through a soup. The as-cast yields null when
				// the stored ID names an object that is not an IccProfile.
				if (mObjects == null)
					return null;
                
                int lID = mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0);
                GC.KeepAlive(this);
                return mObjects[lID] as IccProfile;
			}

			set
			{
				if (object.Equals(value, IccProfile)) return;
                if (mObjects == null)
                    throw PDFException.Create("ColorSpace does not exist within an ObjectSoup.");

				// The profile is added first so that it belongs to this soup, and its ID is what
				// gets written below.
				if (!mObjects.Contains(value))
					mObjects.Add(value);

				// This must come before the ID write, because switching type rebuilds the atom as
				// [/ICCBased null] and would erase a reference set earlier. If the space is
				// already ICCBased, the setter does nothing and the old reference is simply
				// overwritten.
				ColorSpaceType = ColorSpaceType.ICCBased;
				
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, value.ID);
				// Reads the profile back through the getter, so validation runs on the object that
				// the new ID resolves to.
				if (!IccProfile.UpdateProfile())
					throw PDFException.Create("IccProfile is corrupt or invalid.");

                GC.KeepAlive(this);
			}
		}

        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds the atom from scratch for each type with fixed default parameters, so any earlier
        /// parameters are discarded. CalGray, CalRGB and Lab share one white point.
        /// </summary>
        internal void SetColorSpaceType(ColorSpaceType type)
        {
            switch (type)
            {
                case ColorSpaceType.DeviceGray:
                    Atom = new NameAtom("DeviceGray");
                    break;
                case ColorSpaceType.DeviceRGB:
                    Atom = new NameAtom("DeviceRGB");
                    break;
                case ColorSpaceType.DeviceCMYK:
                    Atom = new NameAtom("DeviceCMYK");
                    break;
                case ColorSpaceType.CalGray:
                    Atom = Atom.FromString("[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]");
                    break;
                case ColorSpaceType.CalRGB:
                    Atom = Atom.FromString("[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]");
                    break;
                case ColorSpaceType.ICCBased:
                    Atom = Atom.FromString("[/ICCBased null]");
                    break;
                case ColorSpaceType.Lab:
                    Atom = Atom.FromString("[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]");
                    break;
                case ColorSpaceType.Indexed:
                    // The Indexed default uses a DeviceRGB base with highest index 15, giving 16
                    // entries of three bytes each in the hex string.
                    Atom = Atom.FromString("[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]");
                    break;
                case ColorSpaceType.Pattern:
                    Atom = Atom.FromString("[/Pattern /DeviceRGB]");
                    break;
                case ColorSpaceType.Separation:
                    // Separation and DeviceN both use colorant /None with a DeviceCMYK alternate
                    // and a null tint transform.
                    Atom = Atom.FromString("[/Separation /None /DeviceCMYK null]");
                    break;
                case ColorSpaceType.DeviceN:
                    Atom = Atom.FromString("[/DeviceN [/None] /DeviceCMYK null]");
                    break;
                // Unlisted enum values fall back to DeviceRGB, matching the base constructor's
                // default.
                default:
                    Atom = new NameAtom("DeviceRGB");
                    break;
            }
        }


        #endregion
        
        #region InternalStatic

        /// <summary>
        /// Turns an array of native object IDs into ColorSpace wrappers through the generic base
        /// helper, resolved against inObjects.
        /// </summary>
        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
            return MakeArray<ColorSpace>(inIDs, inObjects);
		}

        #endregion
    }
}
