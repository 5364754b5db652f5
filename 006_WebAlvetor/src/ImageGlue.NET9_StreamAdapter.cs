/*
 * Exposes a managed Stream to COM callers through IStream. Read, Write, Seek and CopyTo forward to
 * the stream and report counts through optional native pointers. They turn NotSupportedException
 * into StreamAdapterException, whose HResult is STG_E_INVALIDFUNCTION, and Clone and the region
 * locks always throw it. Dispose closes the stream unless the adapter was created with leaveOpen
 * set.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

/* IStream wrapper around a managed Stream */
internal sealed class StreamAdapter : IStream, IDisposable
{
   Stream
      innerStream;
   /// <summary>
   /// False by default, so the one-argument constructor gives the adapter ownership of the stream.
   /// </summary>
   bool
      keepOpen;
   sealed class
      StreamAdapterException
         : SystemException
   {
      public
         StreamAdapterException(String message)
            : base(message)
      {
         HResult = unchecked(((int)0x80030001)); // STG_E_INVALIDFUNCTION
      }

      public
         StreamAdapterException(NotSupportedException notSupportedException)
            : base(notSupportedException.Message, notSupportedException)
      {
         HResult = unchecked(((int)0x80030001)); // STG_E_INVALIDFUNCTION
      }
   }

   public
      StreamAdapter(Stream stream)
   {
      innerStream = stream;
   }

   public
      StreamAdapter(Stream stream, Boolean leaveOpen)
   {
      innerStream = stream;
      keepOpen = leaveOpen;
   }

   public void Dispose()
   {
      if (keepOpen == false)
      {
         innerStream.Dispose();
      }
   }

   /* IStream::Clone is not supported */
   public void Clone(out IStream ppstm)
   {
      ppstm = null;
      throw new StreamAdapterException(ManifestStrings.ResolveString(-42350531));
   }

   /// <summary>
   /// cb is reinterpreted as unsigned, so only zero takes the early return, which sets both counts
   /// to 0. Data moves through one buffer of at most 8192 bytes, and the last chunk shrinks to what
   /// remains.
   /// </summary>
   public void CopyTo(
      IStream pstm,
      long cb,
      IntPtr pcbRead,
      IntPtr pcbWritten)
   {
      ulong
         requested;
      Int32
         bytesRead;
      ulong
         totalRead
      ;
      ulong
         totalWritten
      ;
      Int32
         chunkSize;
      Byte[]
         bufferedBytes;
      ulong[]
      bytesWritten;
      GCHandle
         bytesWrittenHandle;
      IntPtr
         pbytesWritten;

      requested = unchecked((UInt64)cb);

      if (requested <= 0)
      {
         if (pcbRead != IntPtr.Zero)
         {
            // caller wants to know how many bytes were read
            NativeInterop.WriteInt64At(pcbRead, 0); // no bytes read
         }

         if (pcbWritten != IntPtr.Zero)
         {
            // caller wants to know how many bytes were written
            NativeInterop.WriteInt64At(pcbWritten, 0); // no bytes were written
         }

         return;
      }

      totalRead = 0;
      totalWritten = 0;
      // Example: cb 20000 reads 8192, 8192 and then 3616 bytes. After the third read nothing
      // remains, so chunkSize becomes 0 and the loop ends.
      chunkSize = ((requested >= 8192) ? 8192 : unchecked((Int32)requested));
      bufferedBytes = new Byte[chunkSize];
      bytesRead = 0;
      // Need to pin the size written variable
      bytesWritten = new ulong[1];
      bytesWrittenHandle = default(GCHandle);

      try
      {
         bytesWrittenHandle = NativeInterop.AllocGCHandle(bytesWritten, GCHandleType.Pinned);
         pbytesWritten = NativeInterop.GetPinnedObjectAddress(ref bytesWrittenHandle);

         do
         {
            bytesRead = innerStream.Read(bufferedBytes, 0, chunkSize);
            // A read of 0 means end of stream, so fewer than cb bytes may be copied; the counts
            // then report what was actually moved.
            if (bytesRead <= 0)
            {
               break;
            }

            totalRead += unchecked((UInt32)bytesRead);

            // pstm.Write stores its count into bytesWritten through the pinned address, and the
            // next line reads it back.
            pstm.Write(bufferedBytes, bytesRead, pbytesWritten);

            totalWritten += bytesWritten[0];

            if ((requested - totalRead) < unchecked((UInt32)chunkSize))
            {
               chunkSize = unchecked((Int32)(requested - totalRead));
            }
         }
         while (chunkSize > 0);
      }
      catch (NotSupportedException notSupportedException)
      {
         throw new StreamAdapterException(notSupportedException);
      }
      finally
      {
         if (bytesWrittenHandle.IsAllocated)
         {
            NativeInterop.FreeGCHandle(ref bytesWrittenHandle);
         }
      }

      // Counts are written as 64-bit values, and only when the copy finished without throwing.
      if (pcbRead != IntPtr.Zero)
      {
         // caller wants to know how many bytes were read
         NativeInterop.WriteInt64At(pcbRead, unchecked((Int64)totalRead));
      }

      if (pcbWritten != IntPtr.Zero)
      {
         // caller wants to know how many bytes were written
         NativeInterop.WriteInt64At(pcbWritten, unchecked((Int64)totalWritten));
      }
   }

   public void SetSize(long libNewSize)
   {
      innerStream.SetLength(libNewSize);
   }

   /// <summary>
   /// Only cbSize is filled, and grfStatFlag is not read. When Length throws, as it does on a
   /// stream that cannot seek, the size stays 0 and the other fields keep their defaults.
   /// </summary>
   public void Stat(out STATSTG pstatstg, int grfStatFlag)
   {
      pstatstg = default(STATSTG);

      try
      {
         pstatstg.cbSize = innerStream.Length;
      }
      catch {}
   }

   public void Seek(
      long dlibMove,
      int dwOrigin,
      IntPtr plibNewPosition)
   {
      long
         newPosition;

      try
      {
         // The IStream origin codes 0, 1 and 2 line up with SeekOrigin.Begin, Current and End, so
         // a direct cast is enough.
         newPosition = innerStream.Seek(dlibMove, (SeekOrigin)dwOrigin);
      }
      catch (NotSupportedException notSupportedException)
      {
         throw new StreamAdapterException(notSupportedException);
      }

      if (plibNewPosition != IntPtr.Zero)
      {
         NativeInterop.WriteInt64At(plibNewPosition, newPosition);
      }
   }

   /// <summary>
   /// A count up to Int32.MaxValue uses one Stream.Read call, which may return fewer bytes than
   /// asked. Larger unsigned counts are read in 8192-byte chunks, copied into pv at the running
   /// offset, and stop early at end of stream.
   /// </summary>
   public void Read(Byte[] pv, int cb, IntPtr pcbRead)
   {
      UInt32
         requested;
      UInt32
         totalRead;
      Int32
         chunkSize;
      Int32
         chunkRead;
      Byte[]
         bufferedBytes;

      requested = unchecked((UInt32)cb);

      if (requested <= 0)
      {
         if (pcbRead != IntPtr.Zero)
         {
            // caller wants to know how many bytes were read
            NativeInterop.WriteInt32At(pcbRead, 0); // no bytes read
         }

         return;
      }

      totalRead = 0;

      try
      {
         if (requested <= 2147483647U)
         {
            totalRead = unchecked((UInt32)innerStream.Read(pv, 0, cb));
         }
         else
         {
            // Read cb bytes in chunks of 8K at a time.
            chunkSize = 8192;
            bufferedBytes = new Byte[chunkSize];

            do
            {
               chunkRead = innerStream.Read(bufferedBytes, 0, chunkSize);
               if (chunkRead <= 0)
               {
                  break;
               }

               Array.Copy(bufferedBytes, 0L, pv, totalRead, chunkRead);

               totalRead += unchecked((UInt32)chunkRead);

               if ((requested - totalRead) < unchecked((UInt32)chunkSize))
               {
                  chunkSize = unchecked((Int32)(requested - totalRead));
               }
            }
            while (chunkSize > 0);
         }
      }
      catch (NotSupportedException notSupportedException)
      {
         throw new StreamAdapterException(notSupportedException);
      }

      // Reported as a 32-bit value, matching the ULONG out parameter of IStream::Read.
      if (pcbRead != IntPtr.Zero)
      {
         // caller wants to know how many bytes were read
         NativeInterop.WriteInt32At(pcbRead, unchecked((Int32)totalRead));
      }
   }

   /// <summary>
   /// A count above Int32.MaxValue is written as one Int32.MaxValue block, followed by the rest in
   /// 8192-byte chunks copied through a buffer.
   /// </summary>
   public void Write(Byte[] pv, int cb, IntPtr pcbWritten)
   {
      UInt32
         requested;
      UInt32
         written;
      Int32
         chunkSize;
      Byte[]
         remainingBytes;

      requested = unchecked((UInt32)cb);

      if (requested <= 0)
      {
         if (pcbWritten != IntPtr.Zero)
         {
            // caller wants to know how many bytes were written
            NativeInterop.WriteInt32At(pcbWritten, 0); // no bytes were written
         }

         return;
      }

      try
      {
         if (requested <= 2147483647U)
         {
            innerStream.Write(pv, 0, cb);
         }
         else
         {
            innerStream.Write(pv, 0, Int32.MaxValue);
            written = 2147483647;
            chunkSize = unchecked((Int32)(((requested - written) > 8192) ? 8192 : (requested - written)));
            remainingBytes = new Byte[chunkSize];
            do
            {
               Array.Copy(pv, written, remainingBytes, 0L, chunkSize);
               innerStream.Write(remainingBytes, 0, chunkSize);

               written += unchecked((UInt32)chunkSize);

               if ((requested - written) < unchecked((UInt32)chunkSize))
               {
                  chunkSize = unchecked((Int32)(requested - written));
               }
            }
            while (chunkSize > 0);
         }
      }
      catch (NotSupportedException notSupportedException)
      {
         throw new StreamAdapterException(notSupportedException);
      }

      // The full cb is reported rather than a measured count, since Stream.Write either writes
      // every byte or throws.
      if (pcbWritten != IntPtr.Zero)
      {
         // caller wants to know how many bytes were written
         NativeInterop.WriteInt32At(pcbWritten, cb);
      }
   }

   /// <summary>
   /// The flags are ignored; committing only flushes the stream.
   /// </summary>
   public void Commit(int grfCommitFlags)
   {
      innerStream.Flush();
   }

   /// <summary>
   /// Does nothing, because Write hands data straight to the stream.
   /// </summary>
   public void Revert()
   {
   }

   public void LockRegion(long libOffset, long cb, int dwLockType)
   {
      throw new StreamAdapterException(ManifestStrings.ResolveString(-42350569));
   }

   public void UnlockRegion(long libOffset, long cb, int dwLockType)
   {
      throw new StreamAdapterException(ManifestStrings.ResolveString(-42350526));
   }
}
