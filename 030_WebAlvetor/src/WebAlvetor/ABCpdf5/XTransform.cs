using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;
using System.Drawing.Drawing2D;
namespace WebAlvetor.ABCpdf5
{
/*/doc Doc
	* @topic Classes
	* @type XTransform
	*/
	[Category("Component")]
	[Description("XTransform class.")]
	internal class XTransform : IDisposable
{
	// private members
	private NTransform		mTrans;
	/// <summary>
	/// A non-null owner means the native transform belongs to someone else and must not be deleted
	/// here.
	/// </summary>
	private object			mOwner;
	
	// construction/destruction
	internal XTransform(NTransform inTrans, object inOwner)
	{ 
		mTrans	= inTrans;
		mOwner	= inOwner;
	}
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public XTransform()
	{
		// Creates a native transform this wrapper owns, because mOwner is set to null.
		mTrans = NTransform.New();
		if (mTrans.IsNull)
		{
			throw PDFException.Create("Unable to create XTransform object."); 
		}
		mOwner = null;
	}
	[Category("Settings")]
	[Description("XTransform destructor.")]
	~XTransform()
	{
		Dispose(false);
	}
	[Category("Settings")]
	[Description("Dispose of the XTransform.")]
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	[Category("Settings")]
	[Description("Dispose of the XTransform.")]
	protected virtual void Dispose(bool disposing)
	{
		// Disposal can run twice, from Dispose and from the finalizer, so a null handle means
		// there is nothing left to release.
		if (!mTrans.IsNull)
		{
			if (mOwner == null)
			{
				// Only a transform this wrapper created is deleted; one handed in with an owner is
				// just detached.
				mTrans.Delete();
			}
			// Replacing the handle with an empty one makes later Dispose calls do nothing.
			mTrans = new NTransform();
		}
		mOwner = null;
		GC.KeepAlive(this);
	}
	
	// methods
	/*/doc XTransform methodoverview
		* @desc Transformation matrix.
		* @group XTransform
		*/
/*/doc XTransform ToString
	* @topic XTransform
	* @group ToString
	* @func [string]
		* @desc A friendly name for this object
		* @returns A string containing the name of this object
		*/
	[Category("Settings")]
	[Description("A string representation of the transform.")]
	public override string ToString()
	{
		return String;
	}
	
/*/doc XTransform String
	* @topic XTransform
	* @group Properties
	* @prop [string] f:[string]
		* @desc The transform.
		*/
	[Category("Settings")]
	[Description("A string representation of the transform.")]
	public virtual string String
	{
		get
		{
			string retval = mTrans.String;
			// Keeps the wrapper alive until the native call returns, so the finalizer cannot
			// delete the transform while it is still in use.
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mTrans.String = value;
			GC.KeepAlive(this);
		}
	}
/*/doc XTransform Reset
	* @topic XTransform
	* @group Settings
	* @func [void] f:[void]
		* @desc Reset to the identity.
		*/
	[Category("Settings")]
	[Description("Reset to the identity.")]
	public virtual void Reset()
	{ 
		mTrans.Reset();
		GC.KeepAlive(this);
	}
	
/*/doc XTransform Invert
	* @topic XTransform
	* @group Settings
	* @func [void] f:[void]
		* @desc Invert the transform.
		*/
	[Category("Settings")]
	[Description("Invert the transform.")]
	public virtual void Invert()
	{ 
		mTrans.Invert();
		GC.KeepAlive(this);
	}

/*/doc XTransform Translate
	* @topic XTransform
	* @group Operations
	* @func [void] f:[void] x:[double] y:[double]
		* @desc Translate horizontally and vertically.
		* @param x The translation offset.
		* @param y The translation offset.
		*/
	[Category("Settings")]
	[Description("Translate horizontally and vertically.")]
	public virtual void Translate(double x, double y)
	{ 
		mTrans.Translate(x, y);
		GC.KeepAlive(this);
	}

/*/doc XTransform Rotate
	* @topic XTransform
	* @group Operations
	* @func [void] f:[void] degrees:[double] anchorX:[double] anchorY:[double]
		* @desc Rotate about a locked anchor point (angle in degrees).
		* @param degrees The angle to rotate through.
		* @param anchorX The location of the pivot for the rotation.
		* @param anchorY The location of the pivot for the rotation.
		*/
	[Category("Settings")]
	[Description("Rotate about a locked anchor point (angle in degrees).")]
	public virtual void Rotate(double degrees, double anchorX, double anchorY)
	{ 
		mTrans.Rotate(degrees, anchorX, anchorY);
		GC.KeepAlive(this);
	}

/*/doc XTransform Magnify
	* @topic XTransform
	* @group Operations
	* @func [void] f:[void] scaleX:[double] scaleY:[double] anchorX:[double] anchorY:[double]
		* @desc Scale about a locked anchor point.
		* @param scaleX The horizontal scaling factor.
		* @param scaleY The vertical scaling factor.
		* @param anchorX The location of the pivot for the scaling.
		* @param anchorY The location of the pivot for the scaling.
		*/
	[Category("Settings")]
	[Description("Scale about a locked anchor point.")]
	public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
	{
		mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
		GC.KeepAlive(this);
	}

/*/doc XTransform Skew
	* @topic XTransform
	* @group Operations
	* @func [void] f:[void] skewX:[double] skewY:[double] anchorX:[double] anchorY:[double]
		* @desc Skew horizontally and vertically about a locked anchor point.
		* @param skewX The angle to skew horizontally.
		* @param skewY The angle to skew vertically.
		* @param anchorX The location of the pivot for the skewing.
		* @param anchorY The location of the pivot for the skewing.
		*/
	[Category("Settings")]
	[Description("Skew horizontally and vertically about a locked anchor point.")]
	public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
	{ 
		mTrans.Skew(skewX, skewY, anchorX, anchorY);
		GC.KeepAlive(this);
	}

/*/doc XTransform Matrix
	* @topic XTransform
	* @group Properties
	* @prop System.Drawing.Drawing2D.Matrix Matrix
		* @desc The point as a System.Drawing Matrix.
		*/
	[Category("Settings")]
	[Description("The point as a System.Drawing Matrix.")]
	public virtual System.Drawing.Drawing2D.Matrix Matrix
    { 
		get 
		{
			double a = 0.0;
			double b = 0.0;
			double c = 0.0;
			double d = 0.0;
			double e = 0.0;
			double f = 0.0;
			// The six values are the affine coefficients in the same order that the System.Drawing
			// Matrix constructor takes them.
			mTrans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
			GC.KeepAlive(this);
			// Narrowing double to float can lose precision, so reading and then writing back may
			// not reproduce the exact native values.
			return new System.Drawing.Drawing2D.Matrix((float)a, (float)b, (float)c, (float)d, (float)e, (float)f);
		} 
		set 
		{
			// Elements returns the six coefficients in constructor order, so indices 0 to 5 match
			// the GetTransform order.
			float[] matrix = value.Elements;
			mTrans.SetTransform(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
			GC.KeepAlive(this);
		} 
	}
}

}
