using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf3
{
	// ------------------------------------------------------------
	/// <summary>
	/// XEncryption Class.
	/// </summary>
	[Category("Component")]
	[Description("XEncryption class.")]
	class XEncryption
	{
		/// <summary>
		/// The native encryption settings are either owned by another object or by this wrapper
		/// alone.
		/// </summary>
		NEncryption mEnc;
		object mOwner;

		internal XEncryption(NEncryption inEnc, object inOwner)
		{
			mEnc = inEnc;
			// A non-null owner means the handle belongs to that owner and this wrapper only
			// borrows it. Holding the reference also keeps the owner alive for as long as this
			// wrapper exists.
			mOwner = inOwner;
		}
		
		/// <summary>
		/// XEncryption destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XEncryption destructor.")]
		~XEncryption()
		{
			// Frees the native handle only when no owner was given; an owned handle is left for
			// its owner to release. Deleting it here as well would free it twice.
			if (!mEnc.IsNull && mOwner == null)
			{
				mEnc.Delete();
				mEnc = default(NEncryption);
			}
			// Keeps the wrapper reachable until the native call above has completed. Every
			// property below ends with the same call so that a native get or set never runs
			// against a handle the finalizer has freed.
			GC.KeepAlive(this);
		}
	
		/// <summary>
		/// The level of encryption to use.
		/// </summary>
		[Category("Settings")]
		[Description("The level of encryption to use.")]
		public virtual int Type
		{
			get
			{
				// Values are read from and written to the native object directly with no caching.
				// Every change is therefore visible at once to the owner that shares the handle.
				int ret = mEnc.Type;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.Type = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The user password.
		/// </summary>
		[Category("Settings")]
		[Description("The user password.")]
		public virtual string Password
		{
			get
			{
				string ret = mEnc.Password;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				// The password is passed through unchanged; any check on it, including null or
				// empty values, happens in the native layer.
				mEnc.Password = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// The owner password.
		/// </summary>
		[Category("Settings")]
		[Description("The owner password.")]
		public virtual string OwnerPassword
		{
			get
			{
				string ret = mEnc.OwnerPassword;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.OwnerPassword = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can print the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can print the document.")]
		public virtual bool CanPrint
		{
			get
			{
				bool ret = mEnc.CanPrint;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanPrint = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can modify the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can modify the document.")]
		public virtual bool CanChange
		{
			get
			{
				bool ret = mEnc.CanChange;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanChange = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can copy from the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy
		{
			get
			{
				bool ret = mEnc.CanCopy;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanCopy = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can edit the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can edit the document.")]
		public virtual bool CanEdit
		{
			get
			{
				bool ret = mEnc.CanEdit;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanEdit = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can fill forms in the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms
		{
			get
			{
				bool ret = mEnc.CanFillForms;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanFillForms = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can extract detail from the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract
		{
			get
			{
				bool ret = mEnc.CanExtract;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanExtract = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can assemble the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble
		{
			get
			{
				bool ret = mEnc.CanAssemble;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanAssemble = value;
				GC.KeepAlive(this);
			}
		}
	
		/// <summary>
		/// Whether a user can print a high resolution copy of the document.
		/// </summary>
		[Category("Settings")]
		[Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi
		{
			get
			{
				bool ret = mEnc.CanPrintHi;
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				mEnc.CanPrintHi = value;
				GC.KeepAlive(this);
			}
		}
	}
}
