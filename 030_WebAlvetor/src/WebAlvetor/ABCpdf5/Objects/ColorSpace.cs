using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;
using System.Drawing;
namespace WebAlvetor.ABCpdf5.Objects
{
/*/doc Doc
	* @topic Classes
	* @type ColorSpace
	*/
	[Category("Component")]
	[Description("A color space.")]
	internal class ColorSpace : IndirectObject
{
	// construction
	internal ColorSpace(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
	{ 
	}

/*/doc ColorSpace Space
	* @topic ColorSpace
	* @group Settings
	* @prop [string] s:[string]
		* @desc The type of color space.
		*/
	[Category("Settings")]
	[Description("The type of color space.")]
	public virtual string Space
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.Space, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
	
/*/doc ColorSpace Name
	* @topic ColorSpace
	* @group Settings
	* @prop [string] s:[string]
		* @desc Any name associated with the color space.
		*/
	[Category("Settings")]
	[Description("Any name associated with the color space.")]
	public virtual string Name
	{
		get
		{
			string retval = mIndirectObject.get_PropString(ObjectMethod.Name, 0);
			GC.KeepAlive(this);
			return retval;
		}
	}
/*/doc ColorSpace IccProfile
	* @topic ColorSpace
	* @group Settings
	* @prop icc:[IccProfile] IccProfile
		* @desc Any ICC Color Profile associated with this color space.
		*/
	[Category("Settings")]
	[Description("Any ICC Color Profile associated with this color space.")]
	public virtual IccProfile IccProfile
	{
		get
		{
			// Without an object soup the profile ID cannot be resolved, so the result is null.
			if (mObjects == null)
			{
				return null;
			}
			int retval = mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0);
			GC.KeepAlive(this);
			// The as cast gives null when the ID is not an IccProfile, for example when no profile
			// is present.
			return mObjects[retval] as IccProfile;
		}
	}
	
	/// <summary>
	/// Builds one ColorSpace for each ID in inIDs, using the shared generic factory.
	/// </summary>
	internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
	{ return (ColorSpace[])IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects); }
}

}
