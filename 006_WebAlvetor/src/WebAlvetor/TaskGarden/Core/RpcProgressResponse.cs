using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
   /// <summary>
   /// Contains data that is in flight and being transferred from a server-side call
   /// to the client.
   /// </summary>
   [Serializable]
   internal sealed class RpcProgressResponse : RpcResponse, ISerializable
   {
      /// <summary>
      /// The size of each buffer borrowed from the pool.
      /// </summary>
      private const int kStandardAllocationSize = 8160;

      /// <summary>
      /// The smallest number of buffer slots allocated.
      /// </summary>
      private const int kFirstDimensionGrowStep = 4;

      /// <summary>
      /// The next number of buffer slots allocated.
      /// </summary>
      private const int kFirstDimensionChunkStep = 16;

      /// <summary>
      /// The step by which large numbers of buffer slots grow.
      /// </summary>
      private const int kFirstDimensionLargeStep = 64;

      /// <summary>
      /// The largest number of buffer slots allocated.
      /// </summary>
      private const int kTotalFirstDimensionGrowthFreeAmount = 1024;

      /// <summary>
      /// The unused trailing bytes above which the last buffer is trimmed on serialization.
      /// </summary>
      private const int kTotalFirstDimensionReallocShrinkSize = 1024;

      /// <summary>
      /// The unused buffer slots above which the slots are trimmed on serialization.
      /// </summary>
      private const int kFirstDimensionUnusedShrinkCount = 64;

      /// <summary>
      /// The current set of byte arrays.
      /// </summary>
      public byte[][] Chunks = null;

      /// <summary>
      /// The overall length of the data within the byte arrays.
      /// </summary>
      public int ValidLength = 0;

      /// <summary>
      /// The length of the data at the last checkpoint, or -1 if there is none.
      /// </summary>
      public int Checkpoint = 0;

      /// <summary>
      /// The index to the buffer being written.
      /// </summary>
      [NonSerialized]
      private int _startingBufferIndex = 0;

      /// <summary>
      /// The write position within the buffer being written.
      /// </summary>
      [NonSerialized]
      private int _endingBufferIndex = 0;

      /// <summary>
      /// The object responsible for pooling our byte arrays.
      /// </summary>
      [NonSerialized]
      private BufferPool _pool = null;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="status">The current operation status.</param>
      /// <param name="pool">The pool to borrow buffers from.</param>
      public RpcProgressResponse(RpcStatus status, BufferPool pool):base(status)
      {
         // The pool is not serialized, so only a response built by this constructor can rent or
         // return buffers.
         _pool = pool;
         // Overrides the field initializer: -1 marks that no checkpoint has been taken.
         Checkpoint = -1;
      }

      /// <summary>
      /// Deserialization constructor.
      /// </summary>
      /// <param name="info">Object storing serialized data.</param>
      /// <param name="context">Streaming context.</param>
      public RpcProgressResponse(SerializationInfo info, StreamingContext context):base(info, context)
      {
         // Write positions aren't serialized. -1 makes UpdateStartingBuffer rebuild them from
         // Chunks before the next write. With no data, the zero defaults are already right.
         ValidLength = info.GetInt32(ManifestStrings.ResolveString(-42346457));
         if (ValidLength > 0)
         {
            _startingBufferIndex = -1;
         }

         Checkpoint = info.GetInt32(ManifestStrings.ResolveString(-42346443));

         Chunks = (byte[][])info.GetValue(ManifestStrings.ResolveString(-42346468), typeof(byte[][]));
      }

      /// <summary>
      /// Called by the stream consumer to reclaim buffers that are no longer being used.
      /// </summary>
      public override void Advance()
      {
         // Nothing has been written, so no buffer can be reclaimed.
         if (ValidLength <= 0)
         {
            return;
         }

         int totalRecover;
         // GetObjectData makes the same count, and GetResults runs both under one lock, so exactly
         // the buffers just sent are reclaimed.
         int countToRecover = GetRecoverableItemCountEx(out totalRecover);
         if (countToRecover <= 0)
         {
            // Nothing to do.
            return;
         }

         // Returns the first countToRecover buffers and shifts the rest down. Example: with four
         // slots and two recovered, slots 2 and 3 move to 0 and 1, and 2 and 3 become null.
         for (int x = 0; x < Chunks.Length; ++x)
         {
            // A null slot ends the used part, since buffers are only placed at the write position.
            if (Chunks[x] == null)
            {
               // Done.
               break;
            }

            // Return recovered buffers to the pool.
            if (x < countToRecover)
            {
               _pool.Return(Chunks[x], kStandardAllocationSize);
            }

            Chunks[x] = ((x < (Chunks.Length - countToRecover)) ? Chunks[x + countToRecover] : null);
         }

         // totalRecover exceeds ValidLength when the partly filled last buffer was sent too, so
         // the remaining data is zero, not negative.
         if (totalRecover >= ValidLength)
         {
            ValidLength = 0;
         }
         else
         {
            ValidLength -= totalRecover;
         }

         // Offsets now start at the reclaimed point, so an old checkpoint no longer matches any
         // position.
         Checkpoint = -1;
         // Anything left lies in the partly filled buffer now at slot 0, so the write position
         // within it equals the remaining length.
         _startingBufferIndex = 0;
         _endingBufferIndex = ValidLength;
         // Wakes writers blocked in Write waiting for free slots.
         _pool.Signal();
      }

      /// <summary>
      /// Helper which retrieves the number of arrays in the starting index that hold the data.
      /// </summary>
      /// <param name="totalRecover">The total length of all the recoverable buffers.</param>
      /// <returns>The count of recoverable buffers.</returns>
      private int GetRecoverableItemCount(out int totalRecover)
      {
         // No data: nothing to count, and Chunks may be null.
         if (ValidLength <= 0)
         {
            totalRecover = 0;
            return 0;
         }

         int x;
         int recoverCount = 0;
         // Relies on ValidLength never exceeding the summed lengths of the non-null buffers;
         // otherwise the loop reads a null slot or runs past the array.
         for (x = 0; ; x++)
         {
            recoverCount += Chunks[x].Length;
            if (recoverCount < ValidLength)
            {
               continue;
            }
            totalRecover = recoverCount;
            // An exact match means every counted buffer is full. Otherwise buffer x is only partly
            // filled: it is left out of the count but kept in totalRecover. Example: 8160-byte
            // buffers and ValidLength 20000 give totals 8160, 16320, 24480, so it returns 2 with
            // totalRecover 24480.
            if (recoverCount <= ValidLength)
            {
               return x + 1;
            }
            return x;
         }
         // Never reached.
      }

      /// <summary>
      /// Helper for Advance which retrieves the number of arrays in the starting
      /// index that can be recovered, while being aware of whether the partly filled buffer is used.
      /// </summary>
      /// <param name="totalRecover">The total length of all the recoverable buffers.</param>
      /// <returns>The count of recoverable buffers.</returns>
      private int GetRecoverableItemCountEx(out int totalRecover)
      {
         int ret = GetRecoverableItemCount(out totalRecover);
         // The partly filled buffer is included once the call has left InProgress, or when the
         // checkpoint lies inside it. Otherwise it stays for further writes and its length is
         // taken off. Example: a total of 24480 over 8160-byte buffers puts its start at 16320, so
         // a checkpoint of 18000 includes it.
         if (totalRecover > ValidLength)
         {
            if (Status != RpcStatus.InProgress || Checkpoint > (totalRecover - Chunks[ret].Length))
            {
               return ret + 1;
            }

            totalRecover -= Chunks[ret].Length;
         }
         return ret;
      }

      /// <summary>
      /// Helper which retrieves the index of the starting buffer, if unknown.
      /// </summary>
      private void UpdateStartingBuffer()
      {
         if (_startingBufferIndex < 0)
         {
            int total;
            _startingBufferIndex = GetRecoverableItemCount(out total);
            // The index is the count of full buffers, and the position is the used part of the
            // partial one. Example: ValidLength 20000 over 8160-byte buffers gives index 2 and
            // position 8160 - 4480 = 3680.
            _endingBufferIndex = (total > ValidLength) ? (Chunks[_startingBufferIndex].Length - (total - ValidLength)) : 0;
         }
      }

      /// <summary>
      /// Helper which ensures there is enough space in the
      /// existing Chunks instance to hold the specified amount of data.
      /// </summary>
      /// <param name="dataToWrite">The amount of data that will be written.</param>
      /// <returns>true if the array can used to hold the data, false if there is
      /// no free buffer slot left.</returns>
      private bool UpdateByteArraysLength(int dataToWrite)
      {
         int startingBufferIndex = _startingBufferIndex;
         if (Chunks != null)
         {
            // The free tail of the partly filled buffer absorbs part of the data, and the check
            // then starts at the next slot.
            if (_endingBufferIndex > 0)
            {
               dataToWrite -= (Chunks[_startingBufferIndex].Length - _endingBufferIndex);
               startingBufferIndex++;
            }

            // Assumes every free slot will receive a standard 8160-byte buffer.
            if (startingBufferIndex < Chunks.Length && dataToWrite <= ((Chunks.Length - startingBufferIndex) * kStandardAllocationSize))
            {
               return true;
            }

            // The array has reached its largest size.
            if (Chunks.Length >= kTotalFirstDimensionGrowthFreeAmount)
            {
               // At the 1024-slot cap the array doesn't grow. True while a slot remains lets the
               // caller write what fits; false makes it wait for Advance.
               return _startingBufferIndex < Chunks.Length;
            }
         }

         int allocateAmount;
         // Sizes the new array for the slots already used plus the new data.
         var totalSize = (startingBufferIndex > 0) ? ((startingBufferIndex * kStandardAllocationSize) + dataToWrite) : dataToWrite;
         // Slot counts step through 4, 16, then multiples of 64 up to 1024. Example: 200000 bytes
         // exceeds 16 × 8160 = 130560 but fits in 64 × 8160 = 522240, so 64 slots.
         if (totalSize <= (kFirstDimensionGrowStep * kStandardAllocationSize))
         {
            allocateAmount = kFirstDimensionGrowStep;
         }
         else if (totalSize <= (kFirstDimensionChunkStep * kStandardAllocationSize))
         {
            allocateAmount = kFirstDimensionChunkStep;
         }
         else
         {
            var nextSize = kFirstDimensionLargeStep * kStandardAllocationSize;
            allocateAmount = kFirstDimensionLargeStep;
            // If even 1024 slots are too few, the loop stops at 1024; the caller writes what fits,
            // then waits.
            for (; allocateAmount < kTotalFirstDimensionGrowthFreeAmount; allocateAmount += kFirstDimensionLargeStep)
            {
               if (totalSize <= nextSize)
               {
                  break;
               }
               nextSize += (kFirstDimensionLargeStep * kStandardAllocationSize);
            }
         }

         // Transfer existing items, if any, to the bigger array.
         byte[][] newArray = new byte[allocateAmount][];
         if (Chunks != null)
         {
            // Keeps the slots before the write position, including the partly filled buffer, since
            // the index was advanced past it.
            Array.Copy(Chunks, newArray, startingBufferIndex);
         }

         Chunks = newArray;
         return true;
      }

      /// <summary>
      /// Marks the data written so far as a checkpoint.
      /// </summary>
      /// <returns>The status of the response.</returns>
      public RpcStatus MarkCheckpoint()
      {
         lock (this)
         {
            // A response that has left InProgress accepts no more checkpoints or writes.
            if (Status != RpcStatus.InProgress)
            {
               return RpcStatus.Failed;
            }
            Checkpoint = ValidLength;
         }
         return RpcStatus.InProgress;
      }

      /// <summary>
      /// Called by a progress writer to write data to this object.
      /// </summary>
      /// <param name="source">The address of the data to write.</param>
      /// <param name="amount">The amount of data to write.</param>
      /// <returns>The updated status of the response, which will not be RpcStatus.InProgress
      /// if some unexpected error occurred.</returns>
      public RpcStatus Write(IntPtr source, int amount)
      {
         // Zero or negative amounts return without checking Status.
         if (amount <= 0)
         {
            return RpcStatus.InProgress;
         }

         // Each pass writes what fits under the lock. When the slots run out, source and amount
         // have already moved past the written part, so the retry after the wait continues from
         // there.
         for (; ; )
         {
            lock (this)
            {
               if (Status != RpcStatus.InProgress)
               {
                  return RpcStatus.Failed;
               }

               // Ensure that _startingBufferIndex and _endingBufferIndex are valid.
               UpdateStartingBuffer();

               // Extend Chunks as necessary and attempt to write.
               if (UpdateByteArraysLength(amount))
               {
                  // Write the data.
                  do
                  {
                     var sourceArray = Chunks[_startingBufferIndex];
                     if (sourceArray == null)
                     {
                        sourceArray = _pool.Rent(kStandardAllocationSize);
                        Chunks[_startingBufferIndex] = sourceArray;
                     }

                     var availableSize = sourceArray.Length - _endingBufferIndex;
                     if (availableSize >= amount)
                     {
                        NativeInterop.CopyArray(source, sourceArray, _endingBufferIndex, amount);
                        ValidLength += amount;
                        // A buffer filled exactly moves the position to the next slot, so a
                        // non-zero _endingBufferIndex always means a partly filled buffer.
                        if (availableSize > amount)
                        {
                           _endingBufferIndex += amount;
                        }
                        else
                        {
                           ++_startingBufferIndex;
                           _endingBufferIndex = 0;
                        }
                        return Status;
                     }

                     NativeInterop.CopyArray(source, sourceArray, _endingBufferIndex, availableSize);
                     source = IntPtr.Add(source, availableSize);
                     amount -= availableSize;
                     ValidLength += availableSize;
                     ++_startingBufferIndex;
                     _endingBufferIndex = 0;
                  } while (_startingBufferIndex < Chunks.Length);
               }
            }

            // Waits outside the lock so Advance can run. Advance and Serve's cleanup signal the
            // pool; after cleanup Status is Failed and the next pass returns.
            _pool.WaitForSignal();
         }
         // Never reached.
      }

      /// <summary>
      /// Called by a progress writer to write data to this object.
      /// </summary>
      /// <param name="source">The array to copy data from.</param>
      /// <param name="offset">Where within the array to start copying data.</param>
      /// <param name="amount">The amount of data to write.</param>
      /// <param name="isBorrowed">Set to true when the array itself has been taken over.</param>
      /// <returns>The updated status of the response, which will not be RpcStatus.InProgress
      /// if some unexpected error occurred.</returns>
      public RpcStatus Write(byte[] source, int offset, int amount, ref bool isBorrowed)
      {
         if (amount <= 0)
         {
            return RpcStatus.InProgress;
         }

         for (; ; )
         {
            lock (this)
            {
               if (Status != RpcStatus.InProgress)
               {
                  return RpcStatus.Failed;
               }

               // Ensure that _startingBufferIndex and _endingBufferIndex are valid.
               UpdateStartingBuffer();

               // If the array is large enough, don't bother copying and borrowing/returning;
               // instead, take over the array itself.
               if (offset == 0 && amount == source.Length && amount >= kStandardAllocationSize && !isBorrowed)
               {
                  // Extend Chunks as necessary and attempt to write.
                  if (UpdateByteArraysLength(kStandardAllocationSize))
                  {
                     // Buffers before the write position must be exactly full, because offsets are
                     // found by summing array lengths. A partly filled buffer is therefore
                     // replaced by a copy trimmed to its data before the taken-over array follows
                     // it.
                     if (_endingBufferIndex > 0)
                     {
                        var replacementArray = new byte[_endingBufferIndex];
                        Array.Copy(Chunks[_startingBufferIndex], replacementArray, replacementArray.Length);
                        Chunks[_startingBufferIndex] = replacementArray;
                        ++_startingBufferIndex;
                        _endingBufferIndex = 0;
                     }
                     // Tells the caller the array now belongs to this response and must not be
                     // reused.
                     isBorrowed = true;
                     Chunks[_startingBufferIndex] = source;
                     ValidLength += amount;
                     // The taken-over array counts as one full slot whatever its length, so the
                     // position within the next slot stays 0.
                     ++_startingBufferIndex;
                     return Status;
                  }
               }
               else
               {
                  // Extend Chunks as necessary and attempt to write.
                  if (UpdateByteArraysLength(amount))
                  {
                     // Write the data.
                     do
                     {
                        var sourceArray = Chunks[_startingBufferIndex];
                        if (sourceArray == null)
                        {
                           sourceArray = _pool.Rent(kStandardAllocationSize);
                           Chunks[_startingBufferIndex] = sourceArray;
                        }

                        var availableSize = sourceArray.Length - _endingBufferIndex;
                        if (availableSize >= amount)
                        {
                           Array.Copy(source, offset, sourceArray, _endingBufferIndex, amount);
                           ValidLength += amount;
                           if (availableSize > amount)
                           {
                              _endingBufferIndex += amount;
                           }
                           else
                           {
                              ++_startingBufferIndex;
                              _endingBufferIndex = 0;
                           }
                           return Status;
                        }

                        Array.Copy(source, offset, sourceArray, _endingBufferIndex, availableSize);
                        offset += availableSize;
                        amount -= availableSize;
                        ValidLength += availableSize;
                        ++_startingBufferIndex;
                        _endingBufferIndex = 0;
                     } while (_startingBufferIndex < Chunks.Length);
                  }
               }
            }

            _pool.WaitForSignal();
         }
         // Never reached.
      }

      /// <summary>
      /// Derivation hook for serialization.
      /// </summary>
      /// <param name="info">Serialization storage object.</param>
      /// <param name="context">Streaming context.</param>
      [System.Security.SecurityCritical]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);

         byte[][] useByteArrays = null;
         int totalLength;
         // This is the same count Advance uses, so the buffers sent here are the ones reclaimed
         // after sending.
         int countToRecover = GetRecoverableItemCountEx(out totalLength);
         if (countToRecover > 0)
         {
            if (totalLength >= ValidLength)
            {
               // At least 1024 unused trailing bytes means the last buffer is sent as a trimmed
               // copy. Example: ValidLength 20000 in three 8160-byte buffers leaves 4480 unused,
               // so the copy holds 3680 bytes.
               if (totalLength - ValidLength >= kTotalFirstDimensionReallocShrinkSize)
               {
                  // Trim the last buffer so the unused space isn't transferred.
                  useByteArrays = new byte[countToRecover][];
                  int copyCount = countToRecover - 1;
                  Array.Copy(Chunks, useByteArrays, copyCount);
                  useByteArrays[copyCount] = new byte[Chunks[copyCount].Length - (totalLength - ValidLength)];
                  Array.Copy(Chunks[copyCount], useByteArrays[copyCount], useByteArrays[copyCount].Length);
               }
               else if ((Chunks.Length - countToRecover) >= kFirstDimensionUnusedShrinkCount)
               {
                  // With 64 or more unused slots, only the used ones are sent.
                  useByteArrays = new byte[countToRecover][];
                  Array.Copy(Chunks, useByteArrays, countToRecover);
               }
               else
               {
                  useByteArrays = Chunks;
               }

               // The receiver's ValidLength is the real data length, not the sum of the buffer
               // sizes.
               totalLength = ValidLength;
            }
            else
            {
               // The partly filled buffer is still being written, so only full buffers go out,
               // with their total as the length; its data goes in a later response.
               useByteArrays = new byte[countToRecover][];
               Array.Copy(Chunks, useByteArrays, countToRecover);
            }
         }

         // With nothing to send, the chunks go out null and the length as zero.
         info.AddValue(ManifestStrings.ResolveString(-42346457), totalLength);
         info.AddValue(ManifestStrings.ResolveString(-42346443), Checkpoint);
         info.AddValue(ManifestStrings.ResolveString(-42346468), useByteArrays);
      }
   }
}
