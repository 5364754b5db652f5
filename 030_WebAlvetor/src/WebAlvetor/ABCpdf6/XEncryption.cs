using System;
using System.ComponentModel;
using WebAlvetor.ABCUtil;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
namespace WebAlvetor.ABCpdf6 {
/// <summary>
/// XEncryption class.
/// </summary>
[Description("XEncryption class."), Category("Component")]
internal class XEncryption: IDisposable {
//--------------------------------------------------------------------
private NEncryption mEnc;
/// <summary>
/// A non-null owner means the native encryption object belongs to that owner, so disposal must not
/// delete it.
/// </summary>
private object mOwner;
internal XEncryption(NEncryption inEnc, object inOwner) {
	mEnc=inEnc;
	mOwner=inOwner;
	}
//--------------------------------------------------------------------
/// <summary>
/// XEncryption destructor.
/// </summary>
[Description("XEncryption destructor."), Category("Settings")]
~XEncryption() {
	// Finalizer path; it still deletes an unowned native object, so a wrapper that is never
	// disposed does not leak it.
	Dispose(false);
	}
/// <summary>
/// Dispose of the XEncryption.
/// </summary>
[Description("Dispose of the XEncryption."), Category("Settings")]
public void Dispose() {
	Dispose(true);
	GC.SuppressFinalize(this);
	}
[Description("Dispose of the XEncryption."), Category("Settings")]
protected virtual void Dispose(bool disposing) {
	// Guard makes Dispose repeatable: after the first call the handle is replaced with an empty
	// one and later calls skip the delete.
	if (!mEnc.IsNull)
		{
		// Only a wrapper with no owner deletes the native object; an owned one merely lets go of
		// its handle.
		if (mOwner==null)
			mEnc.Delete();
		// Replacing the handle with an empty one ensures no later call reaches the deleted native
		// object.
		mEnc=new NEncryption();
		}
	mOwner=null;
	// Keeps the wrapper reachable until the native calls above finish, so the finalizer cannot run
	// on another thread mid-call.
	GC.KeepAlive(this);
	}
/// <summary>
/// The level of encryption to use.
/// </summary>
[Description("The level of encryption to use."), Category("Settings")]
public virtual int Type {
	get {
		// Every accessor ends with GC.KeepAlive so the wrapper, and through it the native handle,
		// outlives the native call.
		int result=mEnc.Type;
		GC.KeepAlive(this);
		return result;
		}
	set {
		// The value is passed to the native object unchecked; any range rule for Type is enforced
		// there, not here.
		mEnc.Type=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The user password.
/// </summary>
[Description("The user password."), Category("Settings")]
public virtual string Password {
	get {
		string result=mEnc.Password;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.Password=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// The owner password.
/// </summary>
[Description("The owner password."), Category("Settings")]
public virtual string OwnerPassword {
	get {
		string result=mEnc.OwnerPassword;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.OwnerPassword=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can print the document.
/// </summary>
[Description("Whether a user can print the document."), Category("Settings")]
public virtual bool CanPrint {
	get {
		bool result=mEnc.CanPrint;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanPrint=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can modify the document.
/// </summary>
[Description("Whether a user can modify the document."), Category("Settings")]
public virtual bool CanChange {
	get {
		bool result=mEnc.CanChange;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanChange=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can copy from the document.
/// </summary>
[Description("Whether a user can copy from the document."), Category("Settings")]
public virtual bool CanCopy {
	get {
		bool result=mEnc.CanCopy;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanCopy=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can edit the document.
/// </summary>
[Description("Whether a user can edit the document."), Category("Settings")]
public virtual bool CanEdit {
	get {
		bool result=mEnc.CanEdit;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanEdit=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can fill forms in the document.
/// </summary>
[Description("Whether a user can fill forms in the document."), Category("Settings")]
public virtual bool CanFillForms {
	get {
		bool result=mEnc.CanFillForms;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanFillForms=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can extract detail from the document.
/// </summary>
[Description("Whether a user can extract detail from the document."), Category("Settings")]
public virtual bool CanExtract {
	get {
		bool result=mEnc.CanExtract;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanExtract=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can assemble the document.
/// </summary>
[Description("Whether a user can assemble the document."), Category("Settings")]
public virtual bool CanAssemble {
	get {
		bool result=mEnc.CanAssemble;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanAssemble=value;
		GC.KeepAlive(this);
		}
	}
/// <summary>
/// Whether a user can print a high resolution copy of the document.
/// </summary>
[Description("Whether a user can print a high resolution copy of the document."), Category("Settings")]
public virtual bool CanPrintHi {
	get {
		bool result=mEnc.CanPrintHi;
		GC.KeepAlive(this);
		return result;
		}
	set {
		mEnc.CanPrintHi=value;
		GC.KeepAlive(this);
		}
	}
}
}
