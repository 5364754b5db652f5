/*
 * Models a PDF color space as an indirect object whose atom holds the color space definition. New
 * instances start as /DeviceRGB, and SetColorSpaceType replaces the whole atom with a default
 * definition for the chosen type. The read-only properties query the native object, while
 * IccProfile links a profile object held in the same ObjectSoup by storing its ID and switching
 * the space to ICCBased. A ColorSpace created without a soup cannot hold a profile.
 */
namespace WebAlvetor.ABCpdf6
{
    namespace Objects
    {
        #region auto-generated code
        using System;
        using System.ComponentModel;
        using WebAlvetor.ABCpdf8.Internal;

        /// <summary>
        /// <para>A color space.</para>
        /// </summary>
        [Description("A color space.")]
        [Category("Component")]
        internal class ColorSpace : IndirectObject
        {
            #region public and/or internal members
            /// <summary>
            /// Wraps an existing native object and its soup, leaving the definition as it is.
            /// </summary>
            internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
            #endregion
            #region protected and cached members
            #endregion
            #region member factory methods
            #endregion
            #region constructors
            /// <summary>
            /// <para>ColorSpace constructor.</para>
            /// </summary>
            [Description("ColorSpace constructor.")]
            [Category("Settings")]
            public ColorSpace(ObjectSoup soup) : base("/DeviceRGB")
            {
                // Adding to the soup is optional; without one the IccProfile getter returns null
                // and its setter throws.
                if (soup != null) soup.Add(this);
            }
            /// <summary>
            /// <para>ColorSpace constructor.</para>
            /// </summary>
            [Description("ColorSpace constructor.")]
            [Category("Settings")]
            public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("/DeviceRGB")
            {
                // The atom is replaced before the object joins the soup, so the soup receives it
                // with its final definition.
                SetColorSpaceType(type);
                if (soup != null) soup.Add(this);
            }
            #endregion
            #region destructors
            #endregion
            #region properties
            /// <summary>
            /// <para>The type of color space.</para>
            /// </summary>
            [Description("The type of color space.")]
            [Category("Settings")]
            public virtual string Space
            {
                get
                {
                    string v = mIndirectObject.get_PropString(ObjectMethod.Space, 0);
                    GC.KeepAlive(this);
                    return v;
                }
            }
            /// <summary>
            /// <para>Any name associated with the color space.</para>
            /// </summary>
            [Description("Any name associated with the color space.")]
            [Category("Settings")]
            public virtual string Name
            {
                get
                {
                    string v = mIndirectObject.get_PropString(ObjectMethod.Name, 0);
                    GC.KeepAlive(this);
                    return v;
                }
            }
            /// <summary>
            /// <para>The number of color components in the color space.</para>
            /// </summary>
            [Description("The number of color components in the color space.")]
            [Category("Settings")]
            public int Components
            {
                get
                {
                    int v = mIndirectObject.get_PropInt32(ObjectMethod.Components, 0);
                    GC.KeepAlive(this);
                    return v;
                }
            }
            /// <summary>
            /// <para>The type of color space.</para>
            /// </summary>
            [Description("The type of color space.")]
            [Category("Settings")]
            public ColorSpaceType ColorSpaceType
            {
                get
                {
                    int v = mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0);
                    GC.KeepAlive(this);
                    return (ColorSpaceType) v;
                }
                set
                {
                    // Only a real change rebuilds the atom, so setting ICCBased on a space that is
                    // already ICCBased keeps its profile reference instead of resetting it to
                    // [/ICCBased null].
                    if (value != this.ColorSpaceType)
                    {
                        SetColorSpaceType(value);
                    }
                }
            }
            /// <summary>
            /// <para>Any ICC Color Profile associated with this color space.</para>
            /// </summary>
            [Description("Any ICC Color Profile associated with this color space.")]
            [Category("Settings")]
            public virtual IccProfile IccProfile
            {
                get
                {
                    // Without a soup there is nothing to resolve the stored ID against.
                    if (this.mObjects == null) return null;
                    int id = mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0);
                    GC.KeepAlive(this);
                    // If the object found for the ID is not an IccProfile, the as cast yields
                    // null.
                    return mObjects[id] as IccProfile;
                }
                set
                {
                    // object.Equals also covers null on either side, so assigning the current
                    // profile again does nothing.
                    if (object.Equals(value, this.IccProfile)) return;
                    if (this.mObjects == null)
                        throw PDFException.Create("ColorSpace does not exist within an ObjectSoup.");
                    // The profile must live in the same soup so the getter can find it again by
                    // ID.
                    if (!this.mObjects.Contains(value))
                        this.mObjects.Add(value);
                    // The type is switched first because a type change replaces the whole atom;
                    // writing the ID afterwards keeps that rebuild from discarding it.
                    this.ColorSpaceType = ColorSpaceType.ICCBased;
                    mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, value.ID);
                    // Reads the profile back through the soup and asks it to update; a failure
                    // throws with the ID already stored.
                    if (!this.IccProfile.UpdateProfile())
                        throw PDFException.Create("IccProfile is corrupt or invalid.");
                    GC.KeepAlive(this);
                }
            }
            #endregion
            #region methods
            #endregion
            #region static helpers
            /// <summary>
            /// Replaces the entire atom with a fixed default definition for the type, discarding
            /// any previous parameters or profile link; unlisted values fall back to DeviceRGB.
            /// </summary>
            internal void SetColorSpaceType(ColorSpaceType type)
            {
                switch(type)
                {
                    case ColorSpaceType.DeviceGray:
                        // Device spaces are a bare name with no parameters.
                        Atom = new Atoms.NameAtom("DeviceGray");
                        break;
                    case ColorSpaceType.DeviceRGB:
                        Atom = new Atoms.NameAtom("DeviceRGB");
                        break;
                    case ColorSpaceType.DeviceCMYK:
                        Atom = new Atoms.NameAtom("DeviceCMYK");
                        break;
                    case ColorSpaceType.CalGray:
                        // Calibrated and Lab spaces get a dictionary of fixed default parameters
                        // parsed from the string.
                        Atom = Atoms.Atom.FromString("[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]");
                        break;
                    case ColorSpaceType.CalRGB:
                        Atom = Atoms.Atom.FromString("[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]");
                        break;
                    case ColorSpaceType.ICCBased:
                        // null is a placeholder until the IccProfile setter stores a profile ID.
                        Atom = Atoms.Atom.FromString("[/ICCBased null]");
                        break;
                    case ColorSpaceType.Lab:
                        Atom = Atoms.Atom.FromString("[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]");
                        break;
                    case ColorSpaceType.Indexed:
                        // The highest index is 15, so the hex lookup string holds 16 three-byte
                        // entries over the DeviceRGB base.
                        Atom = Atoms.Atom.FromString("[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]");
                        break;
                    case ColorSpaceType.Pattern:
                        Atom = Atoms.Atom.FromString("[/Pattern /DeviceRGB]");
                        break;
                    case ColorSpaceType.Separation:
                        // Separation and DeviceN use an alternate space of DeviceCMYK with null in
                        // place of a tint transform.
                        Atom = Atoms.Atom.FromString("[/Separation /None /DeviceCMYK null]");
                        break;
                    case ColorSpaceType.DeviceN:
                        Atom = Atoms.Atom.FromString("[/DeviceN [/None] /DeviceCMYK null]");
                        break;
                    default:
                        Atom = new Atoms.NameAtom("DeviceRGB");
                        break;
                }
            }

            /// <summary>
            /// Hides the base MakeArray to return ColorSpace elements resolved from the soup by ID.
            /// </summary>
            internal static new ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
            {
                return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
            }

            #endregion
        }
        #endregion auto-generated code
    }
}
