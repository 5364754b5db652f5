using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;

namespace  WebAlvetor.ABCpdf7 {
	/// <summary>
	/// An object encapsulating the encryption options to be used when a Doc is to be encrypted.
	/// </summary>
	[Category("Component"),
	Description("XEncryption class.")]
	internal class XEncryption : IDisposable {
		/// <summary>
		/// Every member calls GC.KeepAlive(this) after using mEnc, so the finalizer cannot delete
		/// the native object during a call.
		/// </summary>
		private NEncryption mEnc;
		/// <summary>
		/// A non-null owner means the native encryption object belongs to it and must not be
		/// deleted here.
		/// </summary>
		private object mOwner;

		/// <summary>
		/// This is the only constructor, so the wrapper is always built around an existing native
		/// object.
		/// </summary>
		internal XEncryption(NEncryption inEnc, object inOwner) {
			mEnc = inEnc;
			mOwner = inOwner;
		}
		#region Destructor
		/// <summary>
		/// Deletes the XEncryption object.
		/// </summary>
		[Category("Settings"),
		Description("XEncryption destructor.")]
		~XEncryption() {
			Dispose(false);
		}

		/// <summary>
		/// Disposes of the XEncryption object.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XEncryption.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases resources used by the XEncryption object.
		/// </summary>
		[Category("Settings"),
		Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			// The native object is deleted only when unowned. The empty handle that replaces it
			// means a later Dispose or the finalizer skips the delete.
			if(!mEnc.IsNull) {
				if(mOwner == null) mEnc.Delete();
				mEnc = new NEncryption();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		#endregion

		/// <summary>
		/// Gets or sets the level of encryption.
		/// </summary>
		[Category("Settings"),
		Description("The level of encryption to use.")]
		public virtual int Type {
			get {
				// The level passes through as a raw int with no check here.
				int result = mEnc.Type;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.Type = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets the crypt method for strings.
		/// </summary>
		[Category("Settings"),
		Description("The crypt method for strings.")]
		public virtual CryptMethodType StringCryptionMethod {
			get {
				// Index 0 selects the string method and index 1 the stream method. A negative
				// native result signals failure, and it becomes an exception rather than an
				// undefined enum value.
				int result = mEnc.GetCryptMethod(0);
				GC.KeepAlive(this);
				if(result < 0) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Error getting crypt method.");
				return (CryptMethodType)result;
			}
		}

		/// <summary>
		/// Gets the crypt method for streams.
		/// </summary>
		[Category("Settings"),
		Description("The crypt method for streams.")]
		public virtual CryptMethodType StreamCryptionMethod {
			get {
				// Index 1 is the stream method. A negative result is treated as failure, as for
				// strings.
				int result = mEnc.GetCryptMethod(1);
				GC.KeepAlive(this);
				if(result < 0) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Error getting crypt method.");
				return (CryptMethodType)result;
			}
		}

		/// <summary>
		/// Set the same crypt method for strings and streams.
		/// </summary>
		/// <param name="method">The method to set (if this is None, an exception will be thrown).</param>
		[Category("Settings"),
		Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType method) {
			// A one-element array applies the same method to both strings and streams.
			if(method== CryptMethodType.None) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Crypt method None is unsupported.");
			mEnc.SetCryptMethods(new int[] {(int)method});
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set crypt methods independently.
		/// </summary>
		/// <remarks>
		/// Crypt methods will not be mixed - this method will throw an exception if:
		/// You try to set a None method, or if you attempt to set differing non-Identity methods for the stream and string.
		/// </remarks>
		[Category("Settings"),
		Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
			// Neither side may be None, and two non-Identity methods must be equal. Identity pairs
			// with any other method. Identity with a non-Identity method is accepted, while two
			// different non-Identity methods are rejected.
			if(stringMethod == CryptMethodType.None || streamMethod == CryptMethodType.None) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Crypt method None is unsupported.");
			if(stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("Non-Identity Crypt methods cannot be mixed.");
			// The string method goes first and the stream method second, matching the indexes the
			// getters read.
			mEnc.SetCryptMethods(new int[] {(int)stringMethod, (int)streamMethod});
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets or sets the user password.
		/// </summary>
		[Category("Settings"),
		Description("The user password.")]
		public virtual string Password {
			get {
				string result = mEnc.Password;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.Password = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the owner password.
		/// </summary>
		[Category("Settings"),
		Description("The owner password.")]
		public virtual string OwnerPassword {
			get {
				string result = mEnc.OwnerPassword;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.OwnerPassword = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether metadata should be included in the encryption.
		/// </summary>
		[Category("Settings"),
		Description("Whether to encrypt the document metadata.")]
		public virtual bool EncryptMetadata {
			get {
				bool result = mEnc.EncryptMetadata;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.EncryptMetadata = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can print the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can print the document.")]
		public virtual bool CanPrint {
			// Each permission flag is read and written directly on the native object. No
			// dependency between flags is enforced here, so setting CanPrintHi leaves CanPrint
			// unchanged and the reverse holds too.
			get {
				bool result = mEnc.CanPrint;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanPrint = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can modify the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get {
				bool result = mEnc.CanChange;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanChange = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can copy from the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get {
				bool result = mEnc.CanCopy;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanCopy = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can modify annotations in the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get {
				bool result = mEnc.CanEdit;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanEdit = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can fill form fields in the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get {
				bool result = mEnc.CanFillForms;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanFillForms = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can extract detail from the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get {
				bool result = mEnc.CanExtract;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanExtract = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can assemble a document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get {
				bool result = mEnc.CanAssemble;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanAssemble = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets whether a user can print a high resolution copy of the document.
		/// </summary>
		[Category("Settings"),
		Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get {
				bool result = mEnc.CanPrintHi;
				GC.KeepAlive(this);
				return result;
			}
			set {
				mEnc.CanPrintHi = value;
				GC.KeepAlive(this);
			}
		}
	}
}
