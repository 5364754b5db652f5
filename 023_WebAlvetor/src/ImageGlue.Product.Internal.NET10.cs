/*
 * Wraps a native handle and forwards each operation to a 32-bit or a 64-bit native entry point,
 * chosen on every call by Product.Uses32Bit. Most forwarding methods open an ErrorTrap before the
 * native call and end it with Success afterwards. The getters, SetEnabled, SetLimit, Attach and
 * GetPointer call straight through without a trap. The boolean, nullable-boolean and date setters
 * turn their value into text and go through SetString. ExecuteCall unmarshals raw pointers into
 * managed objects and arrays, passes them to PassthroughLoader.Load in Render mode, and disposes
 * them in its finally block.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using WebAlvetor.IG.Internal;
using WebAlvetor.IG.Internal.Gecko;

  internal partial struct NativeHandle2 : INativeResource, INativeHandle {
    /// <summary>
    /// Sends the caller's output buffer pointer, its length, charset, width, height and mode to the
    /// native query; any error text comes back through outErr.
    /// </summary>
    public void InvokeStringQuery(IntPtr pOutBufPtr, Int64 outBuf_len, String pOutBuf_charset, int pOutBufWidth, int pOutBufHeight, NativeInfo.InfoKey pMode, out string outErr) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.InvokeStringQuery32(handle, pOutBufPtr, outBuf_len, pOutBuf_charset, pOutBufWidth, pOutBufHeight, pMode, out outErr);
      else NativeMethods.InvokeStringQuery64(handle, pOutBufPtr, outBuf_len, pOutBuf_charset, pOutBufWidth, pOutBufHeight, pMode, out outErr);
      // End is given Success as soon as the native call returns; this method does not inspect
      // outErr.
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    /// <summary>
    /// The input buffer pointer is passed by ref, so the native side can replace it and the caller
    /// sees the new pointer.
    /// </summary>
    public void InvokeRefQuery(ref IntPtr pInBufPtr, Int64 pInBuf_len, Int64 retOutBufEntry, String retOutBufEntry_charset, int pDesiredWidth, int pDesiredHeight, NativeInfo.InfoKey pMode, out string retErr) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.InvokeRefQuery32(handle, ref pInBufPtr, pInBuf_len, retOutBufEntry, retOutBufEntry_charset, pDesiredWidth, pDesiredHeight, pMode, out retErr);
      else NativeMethods.InvokeRefQuery64(handle, ref pInBufPtr, pInBuf_len, retOutBufEntry, retOutBufEntry_charset, pDesiredWidth, pDesiredHeight, pMode, out retErr);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetString(int tag, string name, String val) {
      ErrorTrap __pri=ErrorTrap.Begin();
      // The length sent is the string's character count, and a null string is sent with length 0.
      if (Product.Uses32Bit) NativeMethods.SetValue32(handle, tag, name, val, val == null ? 0 : val.Length); 
      else NativeMethods.SetValue64(handle, tag, name, val, val == null ? 0 : val.Length); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetChars(int tag, string name, char[] val, int val_len) {
      ErrorTrap __pri=ErrorTrap.Begin();
      // The caller supplies the length instead of val.Length, so only the first val_len characters
      // need be meaningful.
      if (Product.Uses32Bit) NativeMethods.SetValue32(handle, tag, name, val, val_len); 
      else NativeMethods.SetValue64(handle, tag, name, val, val_len); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetBuilder(int tag, string name, System.Text.StringBuilder val) {
      ErrorTrap __pri=ErrorTrap.Begin();
      // Uses the builder's current Length, so a null builder is sent with length 0.
      if (Product.Uses32Bit) NativeMethods.SetValue32(handle, tag, name, val, val == null ? 0 : val.Length); 
      else NativeMethods.SetValue64(handle, tag, name, val, val == null ? 0 : val.Length); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetInt(int tag, string name, int val) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetIntValue32(handle, tag, name, val); 
      else NativeMethods.SetIntValue64(handle, tag, name, val); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetLong(int tag, string name, Int64 val) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetLongValue32(handle, tag, name, val); 
      else NativeMethods.SetLongValue64(handle, tag, name, val); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetDouble(int tag, string name, double val) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetDoubleValue32(handle, tag, name, val); 
      else NativeMethods.SetDoubleValue64(handle, tag, name, val); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetBool(int tag, string name, bool val) {
      // Booleans travel as the text "true" or "false" through SetString, not as a native boolean.
      SetString(tag, name, val ? "true" : "false");
    }
    public void SetNullableBool(int tag, string name, bool? val) {
      // A missing value is encoded as the text "null", giving three states, for example null to
      // "null" and false to "false".
      SetString(tag, name, !val.HasValue? "null" : val.Value? "true" : "false");
    }
    public void SetDate(int tag, string name, DateTime val) {
      // The date is turned into text by AtomStringReader.MakeIso8061Date and stored through the
      // string path.
      SetString(tag, name, AtomStringReader.MakeIso8061Date(val));
    }
    public void Reset() {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.Reset32(handle); 
      else NativeMethods.Reset64(handle); 
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public NativeState GetState() {
      // Wraps the raw native state in a new NativeState on every call, with no error trap around
      // it.
      return new NativeState(false,Product.Uses32Bit?NativeMethods.GetState32(handle):NativeMethods.GetState64(handle));
    }
    public void CopyFrom(NativeHandle2 encoder) {
      ErrorTrap __pri=ErrorTrap.Begin();
      // Passes this instance's handle first and the other instance's handle second to the native
      // copy.
      if (Product.Uses32Bit) NativeMethods.CopyFrom32(handle, encoder.handle);
      else NativeMethods.CopyFrom64(handle, encoder.handle);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetName(String pInBuf_charset) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetName32(handle, pInBuf_charset);
      else NativeMethods.SetName64(handle, pInBuf_charset);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetSource(String pOutBuf_charset) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetSource32(handle, pOutBuf_charset);
      else NativeMethods.SetSource64(handle, pOutBuf_charset);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public bool IsEnabled() {
      return Product.Uses32Bit?NativeMethods.IsEnabled32(handle):NativeMethods.IsEnabled64(handle);
    }
    public void SetEnabled(bool enabled) {
      if (Product.Uses32Bit) NativeMethods.SetEnabled32(handle, enabled);
      else NativeMethods.SetEnabled64(handle, enabled);
    }
    public AtomSelector GetFlags2() {
      return new AtomSelector(false,Product.Uses32Bit?NativeMethods.GetFlags32(handle):NativeMethods.GetFlags64(handle));
    }
    public int GetCount() {
      return Product.Uses32Bit?NativeMethods.GetCount32(handle):NativeMethods.GetCount64(handle);
    }
    public void SetLimit(int pMask) {
      if (Product.Uses32Bit) NativeMethods.SetLimit32(handle, pMask);
      else NativeMethods.SetLimit64(handle, pMask);
    }
    public FontInterop GetHandle2() {
      // Asks the native side for a font handle, passing two zero pointers, and wraps the result in
      // a new FontInterop.
      return new FontInterop(false,Product.Uses32Bit?NativeMethods.FontHandle32(handle, IntPtr.Zero, IntPtr.Zero):NativeMethods.FontHandle64(handle, IntPtr.Zero, IntPtr.Zero));
    }
    public void Attach(FontInterop font, GeckoWorker.WorkerCallback callback) {
      // The font handle is copied into a local because the native overload takes it by ref; any
      // change made there stays in this local and is not written back to font.
      IntPtr fontHandle = font.GetHandle();
      if (Product.Uses32Bit) NativeMethods.FontHandle32(handle, ref fontHandle, callback);
      else NativeMethods.FontHandle64(handle, ref fontHandle, callback);
    }
    public void SetIntArray(int[] vals, int offset, int count, bool flag) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetIntArray32(handle, vals, offset, count, flag);
      else NativeMethods.SetIntArray64(handle, vals, offset, count, flag);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void SetText(string text) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetText32(handle, text);
      else NativeMethods.SetText64(handle, text);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void Evaluate(string pFileName, Boolean isWrite, PageContentKind resType, out string retCompositeUri) {
      // The path is normalized in place before the trap begins, so the native call sees the
      // normalized name.
      PathHelper.Normalize(ref pFileName);
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.Evaluate32(handle, pFileName, isWrite, resType, out retCompositeUri);
      else NativeMethods.Evaluate64(handle, pFileName, isWrite, resType, out retCompositeUri);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    /// <summary>
    /// Returns an entry handle, a block count, a block pointer and error text through out
    /// parameters, all filled by the native call.
    /// </summary>
    public void Describe(string pCompositeUri, Boolean isWrite, byte[] fileData, int fileData_Length, out IntPtr outEntryHandle, out int oneKBlock, out IntPtr oneBlockPtr, out string retErr) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.Describe32(handle, pCompositeUri, isWrite, fileData, fileData_Length, out outEntryHandle, out oneKBlock, out oneBlockPtr, out retErr);
      else NativeMethods.Describe64(handle, pCompositeUri, isWrite, fileData, fileData_Length, out outEntryHandle, out oneKBlock, out oneBlockPtr, out retErr);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void Locate(int bufType, int dataLen, int pDataHandle, int pDataOffset, IntPtr pDataStreamPtr,  out string retErr) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.Locate32(handle, bufType, dataLen, pDataHandle, pDataOffset, pDataStreamPtr, out retErr);
      else NativeMethods.Locate64(handle, bufType, dataLen, pDataHandle, pDataOffset, pDataStreamPtr, out retErr);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public void GetPointer(out IntPtr retHandle, out UInt64 retLen) {
      if (Product.Uses32Bit) NativeMethods.GetPointer32(handle, out retHandle, out retLen);
      else NativeMethods.GetPointer64(handle, out retHandle, out retLen);
    }
    public int GetLength() {
      return Product.Uses32Bit?NativeMethods.GetLength32(handle):NativeMethods.GetLength64(handle);
    }
    public void SetIndex2(int errCode) {
      ErrorTrap __pri=ErrorTrap.Begin();
      if (Product.Uses32Bit) NativeMethods.SetIndex32(handle, errCode);
      else NativeMethods.SetIndex64(handle, errCode);
      __pri.End(ErrorTrap.CallOutcome.Success);
    }
    public static string[] ReadStringArray(out string outErr) {
      StringArrayInterop.StringArrayOutput sscStringArray = new StringArrayInterop.StringArrayOutput();
      ErrorTrap __pri=ErrorTrap.Begin();
      // Static, so it uses AtomLifetime.GetHandle instead of an instance handle; the native side
      // reports strings through the FillStrings callback on sscStringArray.
      if (Product.Uses32Bit) NativeMethods.ReadStringArray32(AtomLifetime.GetHandle(), new StringArrayInterop.StringArrayCallback(sscStringArray.FillStrings), out outErr);
      else NativeMethods.ReadStringArray64(AtomLifetime.GetHandle(), new StringArrayInterop.StringArrayCallback(sscStringArray.FillStrings), out outErr);
      __pri.End(ErrorTrap.CallOutcome.Success);
      // Returns whatever the callback collected during the native call.
      return sscStringArray.Strings;
    }
    public static string ExecuteCall(CallMode mode, IntPtr ctx, int hInType, IntPtr ptParams, IntPtr hIn, IntPtr pResize, IntPtr pTransform, IntPtr pResizeRect, int pResizeRectLen, IntPtr pBufferX, int pBufferByteCount, IntPtr pData, int pDataLen, IntPtr pDataItems, int pDataItemsLen, out string retErr) {
      // All locals start as null, so the finally block disposes only the objects actually created.
      BufferPool bufPool = null;
      ImageDocument inObj = null;
      ImageData srcRle = null;
      ResizeTarget retObj = null;
      TransformTarget transform = null;
      int i;
      try {
        // A BufferPool is created only when a context pointer is given, and the readers and
        // targets below take their scope from it.
        if(ctx!=IntPtr.Zero) bufPool = new BufferPool();
        // The "as" cast gives null when the reader returns some other type; the check below turns
        // that into an error result.
        if (ptParams!=IntPtr.Zero) inObj = ImageReader.Read(new NativeHandle3(ptParams), bufPool.Scope) as ImageDocument;
        if(hIn!=IntPtr.Zero) srcRle = ImageReader.Read(new NativeHandle3(hIn), bufPool.Scope);
        if(pResize != IntPtr.Zero) retObj = new ResizeTarget(new Size2(false, pResize), (ResizeTarget)null, bufPool);
        if(pTransform != IntPtr.Zero) transform = new TransformTarget(new Matrix(false, pTransform), bufPool);

        // The pool is bound to a NativeHandle2 built from ctx only after every input object has
        // been built.
        if (bufPool!=null) bufPool.Bind(new NativeHandle2(false, ctx), null);
        // A pointer that was supplied but produced no object returns null with a resource error
        // text; the finally block still runs.
        if ((inObj == null && ptParams != IntPtr.Zero) || (srcRle == null && hIn != IntPtr.Zero)) {
          retErr = ResourceStrings.Get(-1749218668);
          return null;
        }

        int[] rectArray = null;
        if(pResizeRect != IntPtr.Zero) {
          rectArray = new int[pResizeRectLen];
          // Copies pResizeRectLen ints from native memory into a new managed array.
          MediaWriter.Copy(pResizeRect, rectArray, 0, pResizeRectLen);
        }
        double[] buffX = null;
        if(pBufferX != IntPtr.Zero) {
          // pBufferByteCount is used as the number of doubles to allocate and copy, not as a byte
          // length.
          buffX = new double[pBufferByteCount];
          MediaWriter.Copy(pBufferX, buffX, 0, pBufferByteCount);
        }
        string[] dataList = null;
        if(pData != IntPtr.Zero) {
          dataList = new string[pDataLen];
          // pData is read as an array of pointers to ANSI strings, each at offset IntPtr.Size
          // times i; on 64-bit the third pointer is at byte 16.
          for (i = 0; i < pDataLen; i++) dataList[i] = MediaWriter.PtrToStringAnsi(MediaWriter.ReadIntPtr(pData, IntPtr.Size * i));
        }
        IntPtr[] dataItems = null;
        if(pDataItems != IntPtr.Zero) {
          dataItems = new IntPtr[pDataItemsLen];
          MediaWriter.Copy(pDataItems, dataItems, 0, pDataItemsLen);
        }
        if(mode == CallMode.Render) {
          // When the rect has a fifth entry with bit 8 set, the native value at byte offset 16
          // (four ints of four bytes) gets bit 16 added; for example 9 is written back as 25. The
          // managed rectArray keeps 9.
          if (pResizeRectLen>4 && rectArray!=null && (rectArray[4] & 8)!=0) {
            MediaWriter.WriteInt32(pResizeRect, Marshal.SizeOf(typeof(int)) * 4, rectArray[4]|16); 
          }           
          // Render is the only mode that returns a loader result; any other mode leaves the try
          // block and ends at the fallback error below.
          return PassthroughLoader.Load(bufPool, hInType, inObj, srcRle, retObj, transform, rectArray, buffX, dataList, dataItems, out retErr);
        }
      }
      catch(Exception err) {
        // Any exception becomes a null result with its message as retErr, and the finally block
        // still disposes the objects.
        retErr = err.Message;
        return null;
      }
      finally {
        // Each object is disposed only if it was created, so a partly built set of inputs is still
        // released.
        if (bufPool != null) bufPool.Dispose();
        if (inObj != null) inObj.Dispose();
        if (srcRle != null) srcRle.Dispose();
        if (retObj != null) retObj.Dispose();
        if (transform != null) transform.Dispose();
      }
      // Reached only when mode is not Render.
      retErr=ResourceStrings.Get(-1749218695);
      return null;
    }
    /// <summary>
    /// Receives doubles from native memory, either into a preset Buffer at a running Offset or
    /// appended to Items when Buffer is null.
    /// </summary>
    private sealed class NativeDoubleSink {
      public double[] Buffer;
      public int Offset;
      public string ParamName;

      public IList<double> Items;

      public NativeDoubleSink() { }

      internal void CopyDoubles(IntPtr ptr, int count) {
        // A count of zero or less returns at once, with nothing copied and Offset unchanged.
        if (count <= 0) return;
        try {
          if (Buffer != null) {
            // Rejects a copy that would run past the buffer; for example Offset 6, count 5 and
            // length 10 gives 11 > 10 and throws, with a resource string as the name when
            // ParamName is null.
            if (Offset + count > Buffer.Length) throw new ArgumentOutOfRangeException(ParamName ?? ResourceStrings.Get(-1749217990), ResourceStrings.Get(-1749218034));
            MediaWriter.Copy(ptr, Buffer, Offset, count);
            // Offset advances so the next call appends after this block; for example two calls of
            // 3 leave it at 6.
            Offset += count;
          }
          else {
            int size = Marshal.SizeOf(typeof(double));
            for (int i = 0; i < count; i++) {
              // Each double is read at byte offset size times i, so the third value (i = 2) is at
              // byte 16.
              double value = MediaWriter.ReadDouble(ptr, size * i);
              Items.Add(value);
            }
          }
        }
        catch(WebAlvetor.ImageGlue.Internal.IGException err) {
          // Only IGException is handled here: it is rethrown unless ErrorTrap.TryCaptureError
          // takes it, and the range exception above is not caught.
          if (!ErrorTrap.TryCaptureError(err)) throw;
        }
      }
    }
  }
