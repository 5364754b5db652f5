/*
 * Bridges a managed path model and a native Skia path library. SkPathHandle holds a raw native
 * path pointer and registers it with AtomLifetime when it is created. On Release it deletes the
 * path through the 32- or 64-bit library chosen by Product.Uses32Bit, then unregisters it. The
 * nested SegmentEnumerator and PathBuilder each bind a SegmentCallback delegate and an eight-slot
 * coordinate array, so segments move one per callback. RuntimeInfo gathers the marshalled sizes of
 * the native layout structs, the assembly version and the runtime directory, and the two
 * SafeHandle classes pass release of path and resource handles to HandleReleaser.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal struct RuntimeInfo {
    public int StructSize;
    public int SegmentLayoutSize;
    public int Reserved;
    public int EntryLayoutSize;
    public int VersionMajor;
    public int VersionMinor;
    public int VersionBuild;
    public int VersionRevision;
    /// <summary>
    /// Marshalled as a pointer to a null-terminated UTF-16 string, so StructSize counts only a
    /// pointer for this field, not its characters.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    public string RuntimeDirectory;
    public int PathLayoutSize;
    /// <summary>
    /// Every size field is the unmanaged size Marshal.SizeOf reports for the matching type, and the
    /// four version parts come from the executing assembly's version.
    /// </summary>
    public RuntimeInfo(bool isPlaceholder) {
        StructSize=Marshal.SizeOf<RuntimeInfo>();
        SegmentLayoutSize=Marshal.SizeOf<NativeSegmentLayout>();
        Reserved=0;
        EntryLayoutSize=Marshal.SizeOf<NativeEntryLayout>();
        var version=System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        VersionMajor=version.Major;
        VersionMinor=version.Minor;
        VersionBuild=version.Build;
        VersionRevision=version.Revision;
        RuntimeDirectory=RuntimeEnvironment.GetRuntimeDirectory();
        PathLayoutSize=Marshal.SizeOf<NativePathLayout>();
    }
}


/// <summary>
/// Wraps an IntPtr with the required dispose.
/// </summary>
[SecuritySafeCritical]
[StructLayout(LayoutKind.Auto)]
internal partial struct SkPathHandle : INativeResource, INativeHandle {
    /// <summary>
    /// The native path, with IntPtr.Zero meaning none. Equality and hashing use only this value, so
    /// copies of the struct holding the same pointer compare equal.
    /// </summary>
    private IntPtr Ptr;

    /// <summary>
    /// Registration here pairs with FreeGluePtrManaged in Release.
    /// </summary>
    internal SkPathHandle(IntPtr a) {
        Ptr=a;
        AtomLifetime.SetGluePtrManaged(Ptr);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsNull() {
        return Ptr==IntPtr.Zero;
    }

    internal IntPtr GetHandle() {
        return Ptr;
    }
    /// <summary>
    /// A boxed SkPathHandle with the same pointer gives true; null or any other type gives false.
    /// </summary>
    public override bool Equals(object other) {
        return other is SkPathHandle && this==(SkPathHandle)other;
    }
    public override int GetHashCode() {
        return Ptr.GetHashCode();
    }
    public static bool operator ==(SkPathHandle a,SkPathHandle b) {
        return a.Ptr==b.Ptr;
    }
    public static bool operator !=(SkPathHandle a,SkPathHandle b) {
        return a.Ptr!=b.Ptr;
    }
    /// <summary>
    /// The native delete runs first, with the glue context from AtomLifetime, and only then is the
    /// pointer unregistered. Ptr is not cleared, so this struct and its copies still hold the old
    /// value afterwards.
    /// </summary>
    public void Release() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            NativeMethods.SkPathDelete2(AtomLifetime.GetGluePtr(),Ptr);
        } else {
            NativeMethods.SkPathDelete(AtomLifetime.GetGluePtr(),Ptr);
        }
        AtomLifetime.FreeGluePtrManaged(Ptr);
    }

    /// <summary>
    /// Reports a PathSource to native code one segment per NextSegment call. The contour, element
    /// and point indices keep the position between calls.
    /// </summary>
    private sealed class SegmentEnumerator {
        private PathSource _p;
        private Contour _contour;
        private int _contourIndex;
        private int _elementIndex;
        private int _pointIndex;
        /// <summary>
        /// Slots 0–1 hold a contour's start point and are written only for MoveTo. Segment data
        /// always starts at slot 2.
        /// </summary>
        public double[] _x;
        public SegmentCallback Callback;
        public SegmentEnumerator(PathSource p) {
            _p=p;
            _x=new double[8];
            // Keeping the delegate in a field keeps that instance reachable for as long as the
            // enumerator is, which native callbacks through it need.
            Callback=NextSegment;
        }
        /// <summary>
        /// Returns true with verb set when it produces a segment. It returns false once all
        /// contours are used up, or when an element of unrecognized type is met.
        /// </summary>
        private bool NextSegment(ref SegmentVerb verb,int nativeSize,IntPtr buffer) {
            PathElementList list;
            while (true) {
                // Close is produced only after a closed contour's elements are exhausted. Clearing
                // _contour makes the next call load the following contour. A contour with null or
                // empty Elements is skipped by the loop below with neither MoveTo nor Close.
                if (_contour!=null&&_contour.Elements!=null&&_elementIndex>=_contour.Elements.Count&&_contour.IsClosed) {
                    _contour=null;
                    verb=SegmentVerb.Close;
                    return true;
                }
                bool started=false;
                // Example: for contours [A empty, B with two lines], the first call skips A, loads
                // B and reports MoveTo at B's start. The next two calls report LineTo, and the
                // fourth returns Close if B is closed, else false.
                while (_contour==null||(_contour.Elements==null||_elementIndex>=_contour.Elements.Count)) {
                    if (_p.Contours==null||_contourIndex>=_p.Contours.Count) {
                        return false;
                    }
                    _contour=_p.Contours[_contourIndex];
                    _contourIndex++;
                    _elementIndex=0;
                    started=true;
                }
                if (started) {
                    _x[0]=_contour.StartPoint.X;
                    _x[1]=_contour.StartPoint.Y;
                    verb=SegmentVerb.MoveTo;
                    return true;
                }
                // A single element advances _elementIndex and is reported by exactly one call.
                PathElement element=_contour.Elements[_elementIndex];
                list=element as PathElementList;
                if (list==null) {
                    _elementIndex++;
                    if (element is LineElement line) {
                        _x[2]=line.End.X;
                        _x[3]=line.End.Y;
                        verb=SegmentVerb.LineTo;
                    } else if (element is CubicElement cubic) {
                        _x[2]=cubic.Control1.X;
                        _x[3]=cubic.Control1.Y;
                        _x[4]=cubic.Control2.X;
                        _x[5]=cubic.Control2.Y;
                        _x[6]=cubic.End.X;
                        _x[7]=cubic.End.Y;
                        verb=SegmentVerb.CubicTo;
                    } else if (element is QuadElement quad) {
                        _x[2]=quad.Control.X;
                        _x[3]=quad.Control.Y;
                        _x[4]=quad.End.X;
                        _x[5]=quad.End.Y;
                        verb=SegmentVerb.QuadTo;
                    } else if (element is ConicElement conic) {
                        _x[2]=conic.Size.Width;
                        _x[3]=conic.Size.Height;
                        _x[4]=conic.RotationAngle;
                        _x[5]=conic.EndPoint.X;
                        _x[6]=conic.EndPoint.Y;
                        // The two flags go into buffer rather than _x. Large-arc is written as an
                        // int at offset 0, and the direction flag at offset 4 is 1 when Direction
                        // is not Clockwise.
                        MediaWriter.WriteInt32(buffer,conic.IsLargeArc ? 1 : 0);
                        MediaWriter.WriteInt32(buffer,Marshal.SizeOf(typeof(int)),conic.Direction!=PathDirection.Clockwise ? 1 : 0);
                        verb=SegmentVerb.ConicTo;
                    } else {
                        return false;
                    }
                    return true;
                }
                // A list yields one group of points per call. A null or used-up list resets
                // _pointIndex and moves to the next element, and the loop then runs the Close
                // check again.
                if (list.Points!=null&&_pointIndex<list.Points.Count) {
                    break;
                }
                _pointIndex=0;
                _elementIndex++;
            }
            // PolyLine takes one point per call, CubicCurve three and QuadCurve two, with the
            // pre-increments walking through the group. Example: a CubicCurve with six points
            // gives two CubicTo calls, using points 0–2 and then 3–5.
            if (list is PolyLine) {
                _x[2]=list.Points[_pointIndex].X;
                _x[3]=list.Points[_pointIndex].Y;
                _pointIndex++;
                verb=SegmentVerb.LineTo;
            } else if (list is CubicCurve) {
                _x[2]=list.Points[_pointIndex].X;
                _x[3]=list.Points[_pointIndex].Y;
                _x[4]=list.Points[++_pointIndex].X;
                _x[5]=list.Points[_pointIndex].Y;
                _x[6]=list.Points[++_pointIndex].X;
                _x[7]=list.Points[_pointIndex].Y;
                _pointIndex++;
                verb=SegmentVerb.CubicTo;
            } else if (list is QuadCurve) {
                _x[2]=list.Points[_pointIndex].X;
                _x[3]=list.Points[_pointIndex].Y;
                _x[4]=list.Points[++_pointIndex].X;
                _x[5]=list.Points[_pointIndex].Y;
                _pointIndex++;
                verb=SegmentVerb.QuadTo;
            } else {
                return false;
            }
            return true;
        }
    }

    private sealed partial class PathBuilder {
        private PathSource _p;
        private Contour _contour;
        public bool Flag;
        public double[] _x;
        public SegmentCallback Callback;
        public PathBuilder(PathSource p) {
            _p=p;
            _x=new double[8];
            Callback=AddSegment;
        }
        /// <summary>
        /// Creates the Contours list on first use. Each call appends a new empty contour and makes
        /// it current, so later elements land in it.
        /// </summary>
        private void StartContour() {
            if (_p.Contours==null) {
                _p.Contours=new List<Contour>();
            }
            _contour=new Contour();
            _p.Contours.Add(_contour);
        }
        /// <summary>
        /// Leaves a current contour with a non-null Elements list, starting a contour if none
        /// exists yet.
        /// </summary>
        private void EnsureElements() {
            if (_contour==null) {
                StartContour();
            }
            if (_contour.Elements==null) {
                _contour.Elements=new List<PathElement>();
            }
        }
    }

    /// <summary>
    /// Each entry point is declared once against the 32-bit and once against the 64-bit library,
    /// all Cdecl. SuppressUnmanagedCodeSecurity skips the security stack walk on each call under
    /// .NET Framework code access security.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
        [DllImport("libImageGlue9-32.so",EntryPoint="NSkia_DeleteSkPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern void SkPathDelete2(IntPtr context,IntPtr path);
        [DllImport("libImageGlue9-64.so",EntryPoint="NSkia_DeleteSkPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern void SkPathDelete(IntPtr context,IntPtr path);
        [DllImport("libImageGlue9-32.so",EntryPoint="NSkia_SkPathFromMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr SkPathFromMediaPath2(IntPtr context,SegmentCallback callback,double[] coordinates);
        [DllImport("libImageGlue9-64.so",EntryPoint="NSkia_SkPathFromMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr SkPathFromMediaPath(IntPtr context,SegmentCallback callback,double[] coordinates);
        [DllImport("libImageGlue9-32.so",EntryPoint="NSkia_AppendSkPathToMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern bool AppendSkPathToMediaPath2(IntPtr context,IntPtr path,SegmentCallback callback,double[] coordinates);
        [DllImport("libImageGlue9-64.so",EntryPoint="NSkia_AppendSkPathToMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern bool AppendSkPathToMediaPath(IntPtr context,IntPtr path,SegmentCallback callback,double[] coordinates);
        [DllImport("libImageGlue9-32.so",EntryPoint="NSkia_AppendConicAsQuadsToMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern bool AppendConicAsQuadsToMediaPath(IntPtr context,SegmentCallback callback,double[] coordinates);
        [DllImport("libImageGlue9-64.so",EntryPoint="NSkia_AppendConicAsQuadsToMediaPath",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
        public static extern bool AppendConicAsQuadsToMediaPath2(IntPtr context,SegmentCallback callback,double[] coordinates);
    }

    /// <summary>
    /// The callee sets verb through the ref parameter, and buffer carries extra int fields, as the
    /// conic case writes.
    /// </summary>
    private delegate bool SegmentCallback(ref SegmentVerb verb,int nativeSize,IntPtr buffer);
}

[SecurityCritical]
internal sealed class SafePathHandle : SafeHandleZeroOrMinusOneIsInvalid {
    /// <summary>
    /// Interop marshalling uses this parameterless constructor when a native call returns the
    /// handle type, then sets the handle itself.
    /// </summary>
    public SafePathHandle() : this(IntPtr.Zero,true) {
    }
    public SafePathHandle(IntPtr handle,bool ownsHandle) : base(ownsHandle) {
        SetHandle(handle);
    }
    [SecurityCritical]
    protected override bool ReleaseHandle() {
        return HandleReleaser.ReleasePath(handle);
    }
}

[SecurityCritical]
internal sealed class SafeResourceHandle : SafeHandleZeroOrMinusOneIsInvalid {
    public SafeResourceHandle() : this(IntPtr.Zero,true) {
    }
    public SafeResourceHandle(IntPtr handle,bool ownsHandle) : base(ownsHandle) {
        SetHandle(handle);
    }
    [SecurityCritical]
    protected override bool ReleaseHandle() {
        return HandleReleaser.ReleaseResource(handle);
    }
}
