using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;
namespace WebAlvetor.ABCpdf4
{
/*/doc Doc
	* @topic Classes
	* @type XEncryption
	*/
	[Category("Component")]
	[Description("XEncryption class.")]
	internal class XEncryption : IDisposable
{
	// private members
	private NEncryption			mEnc;
	/// <summary>
	/// A non-null owner means the native encryption settings belong to someone else and must not be
	/// deleted here.
	/// </summary>
	private object				mOwner;
	
	// construction/destruction
	internal XEncryption(NEncryption inEnc, object inOwner)
	{ 
		mEnc	= inEnc;
		mOwner	= inOwner;
	}
    [Category("Settings")]
    [Description("XEncryption destructor.")]
    ~XEncryption()
    {
        Dispose(false);
    }
	[Category("Settings")]
	[Description("Dispose of the XEncryption.")]
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	[Category("Settings")]
	[Description("Dispose of the XEncryption.")]
	protected virtual void Dispose(bool disposing)
	{
		// Disposal can run twice, from Dispose and from the finalizer, so a null handle means
		// there is nothing left to release.
		if (!mEnc.IsNull)
		{
			if (mOwner == null)
			{
				// Only settings that this wrapper owns are deleted; settings handed in with an
				// owner are just detached.
				mEnc.Delete();
			}
			// Replacing the handle with an empty one makes later Dispose calls do nothing.
			mEnc = new NEncryption();
		}
		mOwner = null;
		GC.KeepAlive(this);
	}
	
	// public methods/properties
/*/doc XEncryption Type
	* @topic XEncryption
	* @group Settings
	* @prop EncryptionType s:[string] 0:[int]
		* @desc The level of encryption to use.
		*/
	[Category("Settings")]
	[Description("The level of encryption to use.")]
	public virtual int Type
	{
		get
		{
			int retval = mEnc.Type;
			// Keeps the wrapper alive until the native read returns, so the finalizer cannot
			// release the handle in the middle of the call.
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			// The value goes straight to the native engine; no range is checked on this side.
			mEnc.Type = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption Password
	* @topic XEncryption
	* @group Settings
	* @prop [string] s:[string]
		* @desc The user password.
		*/
	[Category("Settings")]
	[Description("The user password.")]
	public virtual string Password
	{
		get
		{
			string retval = mEnc.Password;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			// The password is stored in the native object, and reading it back returns the value
			// held there.
			mEnc.Password = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption OwnerPassword
	* @topic XEncryption
	* @group Settings
	* @prop [string] s:[string]
		* @desc The owner password.
		*/
	[Category("Settings")]
	[Description("The owner password.")]
	public virtual string OwnerPassword
	{
		get
		{
			string retval = mEnc.OwnerPassword;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.OwnerPassword = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanPrint
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can print the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can print the document.")]
	public virtual bool CanPrint
	{
		get
		{
			bool retval = mEnc.CanPrint;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			// Each permission flag is an independent native setting, and setting one never changes
			// another here.
			mEnc.CanPrint = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanChange
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can modify the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can modify the document.")]
	public virtual bool CanChange
	{
		get
		{
			bool retval = mEnc.CanChange;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanChange = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanCopy
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can copy from the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can copy from the document.")]
	public virtual bool CanCopy
	{
		get
		{
			bool retval = mEnc.CanCopy;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanCopy = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanEdit
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can edit the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can edit the document.")]
	public virtual bool CanEdit
	{
		get
		{
			bool retval = mEnc.CanEdit;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanEdit = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanFillForms
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can fill forms in the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can fill forms in the document.")]
	public virtual bool CanFillForms
	{
		get
		{
			bool retval = mEnc.CanFillForms;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanFillForms = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanExtract
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can extract detail from the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can extract detail from the document.")]
	public virtual bool CanExtract
	{
		get
		{
			bool retval = mEnc.CanExtract;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanExtract = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanAssemble
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can assemble the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can assemble the document.")]
	public virtual bool CanAssemble
	{
		get
		{
			bool retval = mEnc.CanAssemble;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanAssemble = value;
			GC.KeepAlive(this);
		}
	}

/*/doc XEncryption CanPrintHi
	* @topic XEncryption
	* @group Settings
	* @prop [bool] b:[bool]
		* @desc Whether a user can print a high resolution copy of the document.
		*/
	[Category("Settings")]
	[Description("Whether a user can print a high resolution copy of the document.")]
	public virtual bool CanPrintHi
	{
		get
		{
			bool retval = mEnc.CanPrintHi;
			GC.KeepAlive(this);
			return retval;
		}
		set
		{
			mEnc.CanPrintHi = value;
			GC.KeepAlive(this);
		}
	}
}

}
