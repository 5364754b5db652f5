/*
 * Exposes a NativeBuffer2 as a Stream that can read, write and seek. Its length field grows
 * through SetLength when a write runs past it. The position is split into basePosition and an int
 * offset, and cachedPointer keeps the address for basePosition once it has been worked out.
 * Single-byte reads and writes only move offset, while bulk copies first fold offset into
 * basePosition. Each public read, write and position change checks the buffer's disposed state
 * first, and Dispose calls into the buffer before resetting the field to default.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue
{
	internal sealed class NativeStream : Stream
	{
		private NativeBuffer2 buffer;
	
		private IntPtr cachedPointer;
	
		private long length;
	
		private long basePosition;
	
		private int offset;
	
		public NativeStream(
			NativeBuffer2 buffer,
			long sz)
		{
			// The given length is taken as is and is not checked against the buffer.
			this.buffer = buffer;
			this.length = sz;
		}
	
		public NativeStream() : this(0L)
		{
		}
	
		public NativeStream(
			long sz)
		{
			string text;
			// wlx returns an error text along with the buffer, and a non-null text is thrown as an
			// IGException before the length is set.
			this.buffer = NativeBuffer2.wlx(sz, out text);
			if (text != null)
			{
				throw IGException.Create(text);
			}
			this.length = sz;
		}
	
		internal IntPtr Pointer()
		{
			return this.buffer.wlr();
		}
	
		internal void SetPointer(
			IntPtr h)
		{
			this.buffer.wls(h);
		}
	
		public override bool CanRead
		{
			get
			{
				return true;
			}
		}
	
		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}
	
		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}
	
		public override long Length
		{
			get
			{
				return this.length;
			}
		}
	
		public override long Position
		{
			get
			{
				return this.basePosition + (long)this.offset;
			}
			set
			{
				if (this.buffer.__na25910a241a999fe74b2ba2b())
				{
					throw new ObjectDisposedException(this.GetType().FullName);
				}
				if (value < 0L)
				{
					throw new ArgumentOutOfRangeException(StringTable.adwg(1990495034));
				}
				this.SetPositionCore(value);
			}
		}
	
		~NativeStream()
		{
			this.Dispose(false);
		}
	
		protected override void Dispose(
			bool disposing)
		{
			this.buffer.__n6029f74b2bef518f5fc5f6ec();
			this.buffer = default(NativeBuffer2);
			base.Dispose(disposing);
			GC.SuppressFinalize(this);
		}
	
		private void FlushOffset()
		{
			// Moves offset into basePosition and drops cachedPointer, so the next GetBasePointer
			// works out the address again at the new base.
			this.cachedPointer = IntPtr.Zero;
			this.basePosition += (long)this.offset;
			this.offset = 0;
		}
	
		private void SetPositionCore(
			long p)
		{
			// Without a cached address only basePosition changes; each path that makes offset
			// non-zero goes through GetBasePointer or GetCurrentPointer first. With an address, a
			// jump that fits in an int keeps it and moves offset: from base 100, position 150 sets
			// offset 50 and position 40 sets offset -60.
			if (this.cachedPointer == IntPtr.Zero)
			{
				this.basePosition = p;
				return;
			}
			long num = p - this.basePosition;
			if (num >= -2147483648L && num <= 2147483647L)
			{
				this.offset = (int)num;
				return;
			}
			// Larger jumps drop the cached address and restart from p with offset 0.
			this.cachedPointer = IntPtr.Zero;
			this.basePosition = p;
			this.offset = 0;
		}
	
		public override long Seek(
			long offset,
			SeekOrigin origin)
		{
			long num;
			if (origin == SeekOrigin.Begin)
			{
				num = 0L;
			}
			else if (origin == SeekOrigin.End)
			{
				num = this.length;
			}
			else
			{
				if (origin != SeekOrigin.Current)
				{
					throw new ArgumentException(StringTable.adwg(1990202999), StringTable.adwg(1990203017));
				}
				num = this.Position;
			}
			// The first test rejects a result below zero and the second a sum past long.MaxValue.
			// With origin End, length 10 and offset -4, the new position is 6; positions past the
			// length are accepted.
			if (offset < -num || offset > long.MaxValue - num)
			{
				throw new ArgumentOutOfRangeException(StringTable.adwg(1990203036));
			}
			return this.Position = num + offset;
		}
	
		public override void Flush()
		{
		}
	
		private IntPtr GetBasePointer()
		{
			if (this.cachedPointer == IntPtr.Zero)
			{
				// Worked out once per base and reused while only offset moves; basePosition 0 uses
				// wlr() directly.
				this.cachedPointer = ((this.basePosition == 0L) ? this.buffer.wlr() : MathHelper.aekh(this.buffer.wlr(), this.basePosition));
			}
			return this.cachedPointer;
		}
	
		private IntPtr GetCurrentPointer()
		{
			// Folds a pending offset into basePosition and moves the cached address on by the same
			// amount, so bulk copies start at the current position with offset 0.
			if (this.offset != 0)
			{
				this.basePosition += (long)this.offset;
				this.cachedPointer = ((this.basePosition == 0L) ? this.buffer.wlr() : IntPtr.Add(this.cachedPointer, this.offset));
				this.offset = 0;
			}
			else if (this.cachedPointer == IntPtr.Zero)
			{
				this.cachedPointer = ((this.basePosition == 0L) ? this.buffer.wlr() : MathHelper.aekh(this.buffer.wlr(), this.basePosition));
			}
			return this.cachedPointer;
		}
	
		private byte ReadNextByte()
		{
			byte result = NativeMemory.ymu(this.GetBasePointer(), this.offset);
			// The byte has already been read at the old offset; folding offset into basePosition
			// at int.MaxValue keeps the increment below from overflowing.
			if (this.offset >= 2147483647)
			{
				this.FlushOffset();
			}
			this.offset++;
			return result;
		}
	
		public override int ReadByte()
		{
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			if (this.Position >= this.length)
			{
				return -1;
			}
			return (int)this.ReadNextByte();
		}
	
		public override int Read(
			byte[] buffer,
			int index,
			int count)
		{
			if (buffer == null)
			{
				throw new ArgumentNullException(StringTable.adwg(1990203047));
			}
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.adwg(1990203050));
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.adwg(1990203069));
			}
			if (index > buffer.Length || count > buffer.Length - index)
			{
				throw new ArgumentException(StringTable.adwg(1990513093), StringTable.adwg(1990513128));
			}
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			long position = this.Position;
			// Count is clamped to the bytes left, so length 10, position 8 and count 5 read 2; at
			// or past the end the method returns 0.
			if ((long)count > this.length - position)
			{
				count = (int)Math.Max(this.length - position, 0L);
			}
			if (count <= 0)
			{
				return 0;
			}
			if (count == 1)
			{
				buffer[index] = this.ReadNextByte();
			}
			else
			{
				NativeMemory.yni(this.GetCurrentPointer(), buffer, index, count);
				// GetCurrentPointer left offset at 0, so setting it to count moves Position on by
				// exactly count.
				this.offset = count;
			}
			return count;
		}
	
		public override int Read(
			Span<byte> buf)
		{
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			long position = this.Position;
			int num = ((long)buf.Length > this.length - position) ? ((int)Math.Max(this.length - position, 0L)) : buf.Length;
			if (num <= 0)
			{
				return 0;
			}
			if (num == 1)
			{
				buf[0] = this.ReadNextByte();
			}
			else
			{
				NativeBuffer2.wlt(buf, this.GetCurrentPointer(), num);
				this.offset = num;
			}
			return num;
		}
	
		public override void WriteByte(
			byte value)
		{
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			long position = this.Position;
			// A write at or after the end first raises the length through SetLength to cover the
			// new byte.
			if (position >= this.length)
			{
				if (position >= long.MaxValue)
				{
					throw new IOException(StringTable.adwg(1990203072));
				}
				this.SetLength(position + 1L);
			}
			NativeMemory.ynb(this.GetBasePointer(), this.offset, value);
			this.offset++;
		}
	
		public override void Write(
			byte[] buffer,
			int index,
			int count)
		{
			if (buffer == null)
			{
				throw new ArgumentNullException(StringTable.adwg(1990203107));
			}
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.adwg(1990203126));
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.adwg(1990203129));
			}
			if (index > buffer.Length || count > buffer.Length - index)
			{
				throw new ArgumentException(StringTable.adwg(1990513093), StringTable.adwg(1990513128));
			}
			// A one-byte write goes through WriteByte, which makes its own disposed check and
			// grows the length itself.
			if (count == 1)
			{
				this.WriteByte(buffer[index]);
				return;
			}
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			long position = this.Position;
			if ((long)count > this.length - position)
			{
				// Checks that position plus count stays within a long before raising the length to
				// that sum.
				if ((long)count > long.MaxValue - position)
				{
					throw new IOException(StringTable.adwg(1990203072));
				}
				this.SetLength(position + (long)count);
			}
			NativeMemory.yni(buffer, index, this.GetCurrentPointer(), count);
			this.offset = count;
		}
	
		public override void Write(
			ReadOnlySpan<byte> buf)
		{
			if (buf.Length == 1)
			{
				this.WriteByte(buf[0]);
				return;
			}
			if (this.buffer.__na25910a241a999fe74b2ba2b())
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
			long position = this.Position;
			if ((long)buf.Length > this.length - position)
			{
				if ((long)buf.Length > long.MaxValue - position)
				{
					throw new IOException(StringTable.adwg(1990203072));
				}
				this.SetLength(position + (long)buf.Length);
			}
			NativeBuffer2.wlt(this.GetCurrentPointer(), buf.Length, buf);
			this.offset = buf.Length;
		}
	}
}
