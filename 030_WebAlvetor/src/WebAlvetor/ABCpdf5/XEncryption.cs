/*
 * Wraps a native encryption handle and exposes its level, the user and owner passwords and a set
 * of permission flags as properties that read and write straight through to the native object.
 * Each accessor calls GC.KeepAlive(this) after touching the handle, so the wrapper stays reachable
 * until the native call returns and the finalizer cannot release the handle mid-call. Whether the
 * native object is deleted on disposal depends on whether an owner was supplied at construction.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;

using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ABCpdf5 {
[Category("Component"), Description("XEncryption class.")]
internal class XEncryption : IDisposable {
	/// <summary>
	/// Starts as the Null handle so that disposing a wrapper that never received a handle skips
	/// deletion.
	/// </summary>
	private NEncryption mEnc = WebAlvetor.ABCpdf8.Internal.NEncryption.Null;
	/// <summary>
	/// When non-null, another object owns the native handle and this wrapper must not delete it.
	/// </summary>
	private Object mOwner;

	internal XEncryption(NEncryption inEnc, Object inOwner) {
		mEnc = inEnc;
		mOwner = inOwner;
	}

//	destructors

	[Category("Settings"), Description("XEncryption destructor.")]
	~XEncryption() {
		// Runs only if Dispose was never called, since Dispose suppresses finalization.
		Dispose(false);
	}

	[Category("Settings"), Description("Dispose of the XEncryption.")]
	public void Dispose() {
		Dispose(true);
		// Finalization is suppressed because the handle has already been deleted or dropped.
		GC.SuppressFinalize(this);
	}

	[Category("Settings"), Description("Dispose of the XEncryption.")]
	protected virtual void Dispose(bool disposing) {
		// Deletes the native object only when no owner was given; with an owner the handle is just
		// cleared, leaving deletion to the owner.
		if(!mEnc.IsNull) {
			if (mOwner == null)
				mEnc.Delete();
			mEnc = default(WebAlvetor.ABCpdf8.Internal.NEncryption);
		}
		// Clears the owner reference whether or not the handle was already null.
		mOwner = null;
		GC.KeepAlive(this);
	}

//	type
	
	[Category("Settings"), Description("The level of encryption to use.")]
	public virtual int Type {
		// The level is an int passed through unchanged; no range check is made here.
		get {
			int ret = mEnc.Type; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.Type = value; GC.KeepAlive(this);
		}
	}

//	password

	[Category("Settings"), Description("The user password.")]
	public virtual String Password {
		get {
			String ret = mEnc.Password; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.Password = value; GC.KeepAlive(this);
		}
	}

//	ownerPassword

	[Category("Settings"), Description("The owner password.")]
	public virtual String OwnerPassword {
		get {
			String ret = mEnc.OwnerPassword; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.OwnerPassword = value; GC.KeepAlive(this);
		}
	}

//	canPrint

	[Category("Settings"), Description("Whether a user can print the document.")]
	public virtual bool CanPrint {
		get {
			bool ret = mEnc.CanPrint; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanPrint = value; GC.KeepAlive(this);
		}
	}

//	CanChange

	[Category("Settings"), Description("Whether a user can modify the document.")]
	public virtual bool CanChange {
		get {
			bool ret = mEnc.CanChange; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanChange = value; GC.KeepAlive(this);
		}
	}

//	CanCopy

	[Category("Settings"), Description("Whether a user can copy from the document.")]
	public virtual bool CanCopy {
		get {
			bool ret = mEnc.CanCopy; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanCopy = value; GC.KeepAlive(this);
		}
	}

//	CanEdit

	[Category("Settings"), Description("Whether a user can edit the document.")]
	public virtual bool CanEdit {
		get {
			bool ret = mEnc.CanEdit; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanEdit = value; GC.KeepAlive(this);
		}
	}

//	CanFillForms

	[Category("Settings"), Description("Whether a user can fill forms in the document.")]
	public virtual bool CanFillForms {
		get {
			bool ret = mEnc.CanFillForms; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanFillForms = value; GC.KeepAlive(this);
		}
	}

//	CanExtract

	[Category("Settings"), Description("Whether a user can extract detail from the document.")]
	public virtual bool CanExtract {
		get {
			bool ret = mEnc.CanExtract; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanExtract = value; GC.KeepAlive(this);
		}
	}

//	CanAssemble

	[Category("Settings"), Description("Whether a user can assemble the document.")]
	public virtual bool CanAssemble {
		get {
			bool ret = mEnc.CanAssemble; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanAssemble = value; GC.KeepAlive(this);
		}
	}

//	CanPrintHi

	[Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
	public virtual bool CanPrintHi {
		get {
			bool ret = mEnc.CanPrintHi; GC.KeepAlive(this); return ret;
		}
		set {
			mEnc.CanPrintHi = value; GC.KeepAlive(this);
		}
	}
}
}
