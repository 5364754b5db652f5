/*
 * Wraps a PDF color space object held by a native indirect object. Property getters read values
 * from that object, and a type change replaces its whole atom with a template chosen by
 * SetColorSpaceType. The public constructors start every instance as /DeviceRGB, optionally switch
 * the type, and only then add the object to a soup. Assigning IccProfile relies on this: it first
 * switches to the ICCBased template, then writes the profile's ID into it, then asks the profile
 * to update itself.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
    /// <summary>
    /// A color space.
    /// </summary>
    [Description("A color space.")]
    [Category("Component")]
    internal class ColorSpace : IndirectObject
    {
        /// <summary>
        /// Wraps an existing native object that is already owned by the given soup.
        /// </summary>
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base("/DeviceRGB")
        {
            // A null soup leaves the object outside any soup, so the IccProfile getter returns
            // null and the IccProfile setter throws.
            if (soup != null)
                soup.Add(this);
        }

        [Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/DeviceRGB")
        {
            // The type is applied before the object is added to the soup, so the soup receives it
            // with its final atom.
            SetColorSpaceType(type);
            if (soup != null)
                soup.Add(this);
        }

        /// <summary>
        /// The type of color space.
        /// </summary>
        [Category("Settings"), Description("The type of color space.")]
        virtual public string Space
        {
            get 
            {
                string retVal = mIndirectObject.get_PropString(ObjectMethod.Space, 0);
                // GC.KeepAlive keeps this wrapper, and the native object it holds, reachable until
                // the native read has returned.
                GC.KeepAlive(this);
                return retVal;
            }
        }
        /// <summary>
        /// Any name associated with the color space.
        /// </summary>
        [Category("Settings"), Description("Any name associated with the color space.")]
        virtual public string Name
        {
            get 
            {
                string retVal = mIndirectObject.get_PropString(ObjectMethod.Name, 0);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        /// <summary>
        /// The number of color components in the color space.
        /// </summary>
        [Category("Settings"), Description("The number of color components in the color space.")]
        public int Components
        {
            get 
            {
                int retVal = mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        /// <summary>
        /// The type of color space.
        /// </summary>
        [Category("Settings"), Description("The type of color space.")]
        public ColorSpaceType ColorSpaceType
        {
            get 
            {
                int retVal = mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
                GC.KeepAlive(this);
                return (ColorSpaceType)retVal;
            }
            set
            {
                // The current type is read back first, so assigning the same type leaves the
                // existing atom, with any profile reference, untouched.
                if (value != ColorSpaceType)
                    SetColorSpaceType(value);
            }
        }
        /// <summary>
        /// Any ICC Color Profile associated with this color space.
        /// </summary>
        [Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
        virtual public IccProfile IccProfile
        {
            get 
            {
                if (mObjects == null)
                    return null;
                // The profile is stored as an object ID; the `as` cast yields null when that ID
                // does not resolve to an IccProfile.
                int ioProfile = mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0);
                GC.KeepAlive(this);
                return mObjects[ioProfile] as IccProfile;
            }
            set 
            {
                // Object.Equals also covers null on either side, so assigning the current profile
                // again does nothing.
                if (Object.Equals(value, IccProfile))
                    return;
                if (mObjects == null)
                    throw PDFException.Create("ColorSpace does not exist within an ObjectSoup.");
                // The profile must be in this soup so that its ID can be referenced from the color
                // space.
                if (!mObjects.Contains(value))
                    mObjects.Add(value);
                // Switching to ICCBased installs the "[/ICCBased null]" template, whose null slot
                // the next line fills. Reversing these two lines would discard the profile
                // reference.
                ColorSpaceType = ColorSpaceType.ICCBased;
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, value.ID);
                // This reads the profile back through the getter. If the update fails, the
                // exception is thrown after the type and the reference have already been changed.
                if (!IccProfile.UpdateProfile())
                    throw PDFException.Create("IccProfile is corrupt or invalid.");
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Sets a colour space to one of the types defined by ColorSpaceType.
        /// </summary>
        /// <param name="type">The ColorSpaceType to set to.</param>
        internal void SetColorSpaceType(ColorSpaceType type)
        {
            // Each case replaces the entire atom. Device spaces are bare names, and the other
            // types are arrays with fixed default parameters.
            switch (type)
            {
                case ColorSpaceType.DeviceGray: Atom = new NameAtom("DeviceGray"); break;
                case ColorSpaceType.DeviceRGB:  Atom = new NameAtom("DeviceRGB");  break;
                case ColorSpaceType.DeviceCMYK: Atom = new NameAtom("DeviceCMYK"); break;
                case ColorSpaceType.CalGray:    Atom = Atom.FromString("[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]"); break;
                case ColorSpaceType.CalRGB:     Atom = Atom.FromString("[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]"); break;
                case ColorSpaceType.ICCBased:   Atom = Atom.FromString("[/ICCBased null]"); break;
                case ColorSpaceType.Lab:        Atom = Atom.FromString("[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]"); break;
                case ColorSpaceType.Indexed:    Atom = Atom.FromString("[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]"); break;
                case ColorSpaceType.Pattern:    Atom = Atom.FromString("[/Pattern /DeviceRGB]"); break;
                case ColorSpaceType.Separation: Atom = Atom.FromString("[/Separation /None /DeviceCMYK null]"); break;
                case ColorSpaceType.DeviceN:    Atom = Atom.FromString("[/DeviceN [/None] /DeviceCMYK null]"); break;
                // Unrecognised values fall back to DeviceRGB, the same starting value the public
                // constructors use.
                default:                        Atom = new NameAtom("DeviceRGB"); break;
            }
        }
        /// <summary>
        /// Resolves each ID in the soup to a ColorSpace through the generic base helper.
        /// </summary>
        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ColorSpace>(inIDs, inObjects); }
    }
}
