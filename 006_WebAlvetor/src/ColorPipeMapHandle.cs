/*
 * Wraps a native color-pipe-map pointer as a value type whose lifetime is tied to a reference
 * count in NativeHandleHolder. Constructing a handle registers a reference. Commit deletes the
 * native object through the 32-bit or 64-bit library and then releases that reference. Equality
 * and hashing compare only the raw pointer, so copies of the struct that hold the same pointer are
 * equal. The nested class declares the native entry points, each one twice, once per library.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

#pragma warning disable 1591	// xml comments
#pragma warning disable 1572	// xml comments
#pragma warning disable 1587	// xml comments

	[ StructLayout( LayoutKind.Auto ) ]
	[ SecuritySafeCritical() ]
	internal partial struct ColorPipeMapHandle : IStateCommittable, IValidatable
	{
		private IntPtr handle;

		/// <summary>
		/// Each construction adds one reference for the pointer, which Commit releases after the
		/// native delete.
		/// </summary>
		private ColorPipeMapHandle( IntPtr value ) {
			handle = value;
			NativeHandleHolder.AddReference(handle);
		}

		/// <summary>
		/// True only when no pointer is held, for example for default(ColorPipeMapHandle).
		/// </summary>
		[ System.Runtime.CompilerServices.SpecialName() ]
		public bool IsSatisfied() { return ( handle==IntPtr.Zero ); }

		public string ReadString() {
			return Utilities.FormatPointer(handle);
		}

		/// <summary>
		/// Only a boxed ColorPipeMapHandle can compare equal; null or any other type gives false.
		/// </summary>
		public override bool Equals(object other){ return other is ColorPipeMapHandle && this==(ColorPipeMapHandle)other; }

		public override int GetHashCode(){ return handle.GetHashCode(); }

		public static bool operator == ( ColorPipeMapHandle left, ColorPipeMapHandle right ){ return left.handle==right.handle; }

		public static bool operator != ( ColorPipeMapHandle left, ColorPipeMapHandle right ){ return !(left.handle==right.handle); }

		public void Commit() {
			// The "2" suffix marks the 32-bit import for Delete and GetColorPipe but the 64-bit
			// import for New, so match each call to its library by the DllImport, not by the name.
			if (Product.Uses32Bit)
				ColorPipeMapHandle.ColorPipeMapNative.NColorPipeMap_Delete2(NativeHandleHolder.GetHandle(),handle);
			else
				ColorPipeMapHandle.ColorPipeMapNative.NColorPipeMap_Delete(NativeHandleHolder.GetHandle(),handle);
			// The reference is released only after the native delete call returns.
			NativeHandleHolder.ReleaseReference(handle);
		}

		[ System.Security.SuppressUnmanagedCodeSecurity() ]
		private static class ColorPipeMapNative
		{
			[ DllImport( "ImageGlue9-32.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr NColorPipeMap_New(IntPtr context);

			[ DllImport( "ImageGlue9-64.dll", EntryPoint="NColorPipeMap_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr NColorPipeMap_New2(IntPtr context);

			[ DllImport( "ImageGlue9-32.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void NColorPipeMap_Delete2(IntPtr context, IntPtr map);

			[ DllImport( "ImageGlue9-64.dll", EntryPoint="NColorPipeMap_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void NColorPipeMap_Delete(IntPtr context, IntPtr map);

			[ DllImport( "ImageGlue9-32.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr NColorPipeMap_GetColorPipe2(IntPtr owner, IntPtr map, string name, int index, IntPtr source, IntPtr target);

			[ DllImport( "ImageGlue9-64.dll", EntryPoint="NColorPipeMap_GetColorPipe", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr NColorPipeMap_GetColorPipe(IntPtr owner, IntPtr map, string name, int index, IntPtr source, IntPtr target);
		}
	}
