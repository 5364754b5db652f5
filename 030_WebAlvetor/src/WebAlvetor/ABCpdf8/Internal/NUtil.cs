/*
 * Wraps raw native handles in small value types so color pipes, pipe maps, font decoders and
 * render objects cannot be mixed up as bare IntPtr values. Each struct holds one pointer and
 * reports IsNull when it is zero. Each one compares and hashes by that pointer alone, so two
 * copies of a handle are equal. Only NRenderOpts calls into native code: RenderDelete passes its
 * own pointer and a render reference's pointer to the native delete, choosing the 32- or 64-bit
 * DLL on each call.
 */
namespace WebAlvetor.ABCpdf8.Internal
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using WebAlvetor.ABCpdf8.Objects;

    // -- ColorSpaces --
    [StructLayout(LayoutKind.Auto)]
    internal struct NColorPipe
    {
        public bool IsNull { get { return _p == IntPtr.Zero; } }
        internal IntPtr P { get { return _p; } }
        internal NColorPipe(IntPtr p) { _p = p; }
        /// <summary>
        /// A boxed value of any other type, or null, compares unequal; two wrappers are equal
        /// exactly when they hold the same pointer.
        /// </summary>
        public override bool Equals(Object obj) { return obj is NColorPipe ? this == (NColorPipe)obj : false; }
        public override int GetHashCode() { return _p.GetHashCode(); }
        public static bool operator ==(NColorPipe v0, NColorPipe v1) { return v0._p == v1._p; }
        public static bool operator !=(NColorPipe v0, NColorPipe v1) { return v0._p != v1._p; }

        private IntPtr _p;
    }
    
    [StructLayout(LayoutKind.Auto)]
    internal struct NColorPipeMap
	{
		public bool IsNull { get { return _p == IntPtr.Zero; } }
		public string AddressString { get { return Utilities.GetAddressString(_p); }}
		internal IntPtr P { get { return _p; } }
		internal NColorPipeMap(IntPtr p) { _p = p; }
		public override bool Equals(Object obj) { return obj is NColorPipeMap ? this == (NColorPipeMap)obj : false; }
		public override int GetHashCode() { return _p.GetHashCode(); }
		public static bool operator ==(NColorPipeMap v0, NColorPipeMap v1) { return v0._p == v1._p; }
		public static bool operator !=(NColorPipeMap v0, NColorPipeMap v1) { return v0._p != v1._p; }

		private IntPtr _p;
	}

    // -- Fonts --
    [StructLayout(LayoutKind.Auto)]
    internal struct NFontDecoder
	{
		public bool IsNull { get { return _p == IntPtr.Zero; } }
		internal IntPtr P { get { return _p; } }
		internal NFontDecoder(IntPtr p) { _p = p; }
		public override bool Equals(Object obj) { return obj is NFontDecoder ? this == (NFontDecoder)obj : false; }
		public override int GetHashCode() { return _p.GetHashCode(); }
		public static bool operator ==(NFontDecoder v0, NFontDecoder v1) { return v0._p == v1._p; }
		public static bool operator !=(NFontDecoder v0, NFontDecoder v1) { return v0._p != v1._p; }

		private IntPtr _p;
	}

    // -- Render --
    [StructLayout(LayoutKind.Auto)]
    internal struct NRenderRef
    {
        public bool IsNull { get { return _p == IntPtr.Zero; } }

        internal NRenderRef(IntPtr p) { _p = p; }
        public override bool Equals(Object obj) { return obj is NRenderRef ? this == (NRenderRef)obj : false; }
        public override int GetHashCode() { return _p.GetHashCode(); }
        public static bool operator ==(NRenderRef v0, NRenderRef v1) { return v0._p == v1._p; }
        public static bool operator !=(NRenderRef v0, NRenderRef v1) { return v0._p != v1._p; }

        /// <summary>
        /// Kept as an internal field rather than behind a P property, and NRenderOpts.RenderDelete
        /// reads it directly to hand it to native code.
        /// </summary>
        internal IntPtr _p;
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct NRenderOpts
    {
		public bool IsNull { get { return _p == IntPtr.Zero; } }
		internal IntPtr P { get { return _p; } }
		internal NRenderOpts(IntPtr p) { _p = p; }
		public override bool Equals(Object obj) { return obj is NRenderOpts ? this == (NRenderOpts)obj : false; }
		public override int GetHashCode() { return _p.GetHashCode(); }
		public static bool operator ==(NRenderOpts v0, NRenderOpts v1) { return v0._p == v1._p; }
		public static bool operator !=(NRenderOpts v0, NRenderOpts v1) { return v0._p != v1._p; }

        /// <summary>
        /// Product.Uses32Bit picks which DLL is bound, and both imports share the entry point name.
        /// The caller's NRenderRef is a copied struct that is not cleared here, so it still holds
        /// the old pointer afterward.
        /// </summary>
        public void RenderDelete(NRenderRef renderRef) { if (Product.Uses32Bit) N.RenderDelete_32(_p, renderRef._p); else N.RenderDelete_64(_p, renderRef._p); }
        
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack walk
        /// on each call into these imports.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class N { 
        /// <summary>
        /// Cdecl means the caller pops the arguments. With SetLastError, Marshal.GetLastWin32Error
        /// can read the native error code after the call.
        /// </summary>
        [DllImport("ImageGlue7-32.dll", EntryPoint = "NThing_RenderDelete", ExactSpelling = true, 
        CharSet = CharSet.Unicode, SetLastError=true, CallingConvention = CallingConvention.Cdecl)] 
        public static extern void RenderDelete_32(IntPtr renderOpts, IntPtr renderRef); 
        [DllImport("ImageGlue7-64.dll", EntryPoint = "NThing_RenderDelete", ExactSpelling = true, 
        CharSet = CharSet.Unicode, SetLastError=true, CallingConvention = CallingConvention.Cdecl)] 
        public static extern void RenderDelete_64(IntPtr renderOpts, IntPtr renderRef);
        }
    }
}
