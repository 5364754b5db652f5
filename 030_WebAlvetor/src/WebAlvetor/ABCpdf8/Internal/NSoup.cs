/*
 * Wraps a native object pointer in a value type and forwards creation, deletion, counting, item
 * access and removal to a native library. Each call chooses the 32-bit or 64-bit export by
 * Product.Uses32Bit. New creates the native object and Delete frees it, and every other member
 * uses that same pointer, so they are valid only between those two calls. Items cross over as raw
 * pointers, and equality and hashing follow the pointer alone.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// With Auto layout the struct itself cannot be passed to native code, so only its pointer ever
	/// crosses.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NSoup
	{
		/// <summary>
		/// Stores the pointer unchecked; a zero pointer gives a value whose IsNull is true, the
		/// same as default(NSoup).
		/// </summary>
		internal NSoup(IntPtr p)
		{
			_p = p;
		}

		public bool IsNull
		{
			get
			{
				return _p == IntPtr.Zero;
			}
		}

		internal IntPtr P
		{
			get
			{
				return _p;
			}
		}

		// equality
		public override bool Equals(object obj)
		{
			// Returns false for null or any boxed value that is not an NSoup, and otherwise
			// compares pointers through ==.
			return obj is NSoup && this == (NSoup)obj;
		}
		public override int GetHashCode()
		{
			return _p.GetHashCode();
		}
		/// <summary>
		/// Two values are equal when they hold the same native address. For example, two copies of
		/// one New result are equal.
		/// </summary>
		public static bool operator ==(NSoup v0, NSoup v1)
		{
			return (IntPtr)v0._p == (IntPtr)v1._p;
		}
		public static bool operator !=(NSoup v0, NSoup v1)
		{
			return (IntPtr)v0._p != (IntPtr)v1._p;
		}

        // New
        public static NSoup New()
        {
            // The pointer returned by the native constructor is wrapped without a check, so a zero
            // return yields a value whose IsNull is true.
            return Product.Uses32Bit ? new NSoup(N.New_32(ManagedInvoke.Data)) : new NSoup(N.New_64(ManagedInvoke.Data));
        }

        // Delete
        public void Delete()
        {
            // Frees the native object but leaves _p unchanged, so IsNull stays false afterwards.
            // Neither this value nor any copy of it may be used after the call.
            if (Product.Uses32Bit)
                N.Delete_32(_p);
            else
                N.Delete_64(_p);
        }

        // Count
        public int Count
        {
            get
            {
                // Queried from the native side on every read; nothing is cached here.
                return Product.Uses32Bit ? N.get_Count_32(_p) : N.get_Count_64(_p);
            }
        }

        // Item
        public NIndirectObject get_Item(int index, ManagedResourceManager.InvokeDelegate validator)
        {
            // The validator is marshaled as a native function pointer that the runtime keeps alive
            // only for the duration of this call. The returned pointer becomes an NIndirectObject
            // without a null check.
            return Product.Uses32Bit ? new NIndirectObject(N.get_Item_32(_p, index, validator)) : new NIndirectObject(N.get_Item_64(_p, index, validator));
        }
        public int put_Item(int index, NIndirectObject thing)
        {
            // Only the item's pointer is sent, and the native integer result is returned
            // unchanged.
            return Product.Uses32Bit ? N.put_Item_32(_p, index, thing.P) : N.put_Item_64(_p, index, thing.P);
        }

        // Remove
        public int Remove(int index)
        {
            return Product.Uses32Bit ? N.Remove_32(_p, index) : N.Remove_64(_p, index);
        }

        /// <summary>
        /// Skips the runtime's per-call stack walk for unmanaged-code permission on every import
        /// below.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        static class N
        {
            /// <summary>
            /// Each operation is declared twice under one entry point, once per DLL. SetLastError
            /// makes the runtime save the native last error after each call, where
            /// Marshal.GetLastWin32Error can read it.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr New_32(IntPtr invoke);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr New_64(IntPtr invoke);
		
			
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Delete_32(IntPtr soup);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Delete_64(IntPtr soup);
		
			
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int get_Count_32(IntPtr soup);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int get_Count_64(IntPtr soup);
		
			
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr get_Item_32(IntPtr soup, int index, ManagedResourceManager.InvokeDelegate validator);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr get_Item_64(IntPtr soup, int index, ManagedResourceManager.InvokeDelegate validator);
			
			
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int put_Item_32(IntPtr soup, int index, IntPtr thing);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int put_Item_64(IntPtr soup, int index, IntPtr thing);
			
			
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Remove_32(IntPtr soup, int index);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Remove_64(IntPtr soup, int index);
		}

		/// <summary>
		/// This is the only field, so copying an NSoup copies just the handle and never the native
		/// object.
		/// </summary>
		private IntPtr _p;
	}
}
