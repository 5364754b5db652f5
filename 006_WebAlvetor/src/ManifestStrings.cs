/*
 * Turns integer ids into strings read from an embedded manifest resource and caches each one in a
 * concurrent dictionary. On the first miss, the lock-guarded code opens the resource, reads its
 * key header and derives a mask from seed. Each lookup computes a stream offset from the id and
 * the mask. At that offset it reads an optional key and a header holding the length and flags,
 * follows any redirect to another id, and reads the payload. It then unmixes the payload, may
 * decompress it, and builds the string from 8-bit or 16-bit characters.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal static partial class ManifestStrings
{
	/// <summary>
	/// The reader and the key fields are set and read only under lock(cache). They are cleared
	/// together once the cache reaches its size threshold.
	/// </summary>
	private static ResourceStreamReader reader;
	private static int state;
	private static byte[] tokenKey;
	private static byte[] fixedKey;
	private static StringFlags flags;
	private static short fixedKeyLength;
	private static int seed;
	private static ConcurrentDictionary<int, string> cache;
	private static int mask;

	/// <summary>
	/// The cache must exist before the first ResolveString call. seed is used up and zeroed by the
	/// first load in Lookup.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static ManifestStrings()
	{
		int first = 1130982018;
		int second = first + 403866072;
		cache = new ConcurrentDictionary<int, string>();
		seed += -~~-~-(-~-~~(214200584 - first - second));
		flags |= StringFlags.Loaded;
	}

	/// <summary>
	/// A cache hit needs no lock; only a miss goes to Lookup.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string ResolveString(int id)
	{
		string text;
		if (cache.TryGetValue(id, out text))
		{
			return text;
		}
		return Lookup(id, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string Lookup(int id, bool cacheResult)
	{
		int e = 388029389;
		int g = 1701959010 + e;
		string result;
		byte[] key = null;
		byte[] payload = null;
		byte[] token = null;
		int length = 0;
		int flagBits = 0;
		int snapshot = 0;
		int marker = 0;
		int expected = 0;
		var checkCache = false;

		// The loop repeats only when a redirect header replaces id. Each pass after the first
		// checks the cache again, because another thread may have stored the entry in the
		// meantime.
		while (true)
		{
			if (checkCache && cache.TryGetValue(id, out result))
			{
				return result;
			}
			checkCache = true;

			lock (cache)
			{
				int mixKey;
				// The resource is opened only once, inside the lock. After a release the reader is
				// null again, so a later miss comes back here.
				if (reader == null)
				{
					var assembly = Assembly.GetExecutingAssembly();
					state |= -1817510022 - e ^ g;

					var name = new StringBuilder();
					int nameBits = -494950313 + e + g;
					name.Append((char)(byte)nameBits).Append((char)(byte)(nameBits >> 24)).Append((char)(byte)(nameBits >> 8)).Append((char)(byte)(nameBits >> 16));
					nameBits = -856296345 - e - g;
					name.Append((char)(byte)(nameBits >> 24)).Append((char)(byte)(nameBits >> 16)).Append((char)(byte)(nameBits >> 8)).Append((char)(byte)nameBits);
					nameBits = (e ^ -459375408) + g;
					name.Append((char)(byte)(nameBits >> 16)).Append((char)(byte)(nameBits >> 8)).Append((char)(byte)nameBits).Append((char)(byte)(nameBits >> 24));
					nameBits = e + 1701946703 ^ g;
					name.Append((char)(byte)(nameBits >> 8)).Append((char)(byte)nameBits);

					var table = assembly.GetManifestResourceStream(name.ToString());
					// Without the string table each id answers its placeholder.
					if (table == null)
					{
						return StringDecoder.ResolveString(id);
					}
					reader = new ResourceStreamReader(table);
					// A nonzero length means one fixed key serves every entry. A zero length is
					// followed by a per-entry length, where -1 makes each entry store its own.
					short keyLength = (short)(reader.ReadInt16() ^ (short)~-~-(-~~-~-~((1806844048 ^ e) - g)));
					if (keyLength == 0)
					{
						fixedKeyLength = (short)(reader.ReadInt16() ^ (short)(-~~-(-~-~~(-1816943393 - e ^ g))));
					}
					else
					{
						fixedKey = reader.ReadBytes(keyLength);
					}
					// An unsigned assembly gives a null token, which changes the payload step
					// further down.
					tokenKey = GetPublicKeyToken(GetAssemblyName(assembly));

					// seed is consumed and zeroed. The mix result is kept in mask, so later calls
					// reuse it without running the sequence again.
					mixKey = seed;
					seed = 0;
					mixKey ^= (-607157968 ^ e) + g;
					mixKey ^= 1278806913 - e ^ g;
					mixKey ^= (e ^ -83172672) + g;

					int mixed = mixKey ^ (-1213987341 - e ^ g);
					int acc = (1701964303 + e - g) * mixed % (-1806247793 - e ^ g);
					int step = 1701959127 + e - g;
					var sequence = new IntSequences.MixedSequence(e ^ -1806854884 ^ g);
					sequence.input = acc;
					// Release2 runs in finally, so the cursor is released even if the sequence
					// throws.
					IValueSource2<int> cursor = ((EnumerableBase<int>)sequence).GetEnumerator();
					try
					{
						while (cursor.HasValue())
						{
							int value = cursor.GetValue();
							acc ^= value - step;
							step -= acc + 3 >> 8;
						}
					}
					finally
					{
						if (cursor != null)
						{
							cursor.Release2();
						}
					}

					mixKey ^= -1816234450 - e - g + -~-~~-(-~~((e ^ -1806854547) + g));
					mixKey ^= ~-~-(-~~-~(e + 758249778 ^ g));
					mixKey += acc;
					mask = mixKey;
					state = state & (e ^ -2075290226) + g ^ (-1816950920 - e ^ g);
					if (((int)flags & -~~-~-~-~(1816949489 + e + g)) == 0)
					{
						state = e ^ 1806877016 ^ g;
					}
				}
				else
				{
					mixKey = mask;
				}

				if (state == -1816905546 - e - g)
				{
					var placeholder = new char[3];
					placeholder[0] = (char)(e ^ 1806854842 ^ g);
					placeholder[1] = '0';
					placeholder[2] = (char)(-1816949420 - e - g);
					return new string(placeholder);
				}

				// The id, mixed with the mask, gives the absolute stream offset of the entry.
				int position = id ^ (832014417 + e ^ g) ^ mixKey;
				position ^= -661426782 - e - g;
				reader.GetStream().Position = position;
				if (fixedKey != null)
				{
					key = fixedKey;
				}
				else
				{
					short storedLength = fixedKeyLength == -1
						? (short)(reader.ReadInt16() ^ (1816961680 + e ^ g) ^ position)
						: fixedKeyLength;
					if (storedLength == 0)
					{
						key = null;
					}
					else
					{
						key = reader.ReadBytes(storedLength);
						// The shift (3 & index) << 3 cycles 0, 8, 16, 24, so key bytes 0 to 3 use
						// the mask's bytes from lowest to highest, and byte 4 starts again at the
						// lowest.
						for (int index = 0; index != key.Length; index++)
						{
							key[index] ^= (byte)(mask >> ((3 & index) << 3));
						}
					}
				}

				// One header value marks a redirect: the next four bytes build a new id, and the
				// loop seeks again.
				int header = reader.ReadInt32() ^ position ^ -~~-~-~-~((e ^ -595373496) - g) ^ mixKey;
				if (header == (-1701959010 - e ^ g))
				{
					var redirect = reader.ReadBytes(4);
					id = (983630619 ^ e) - g ^ mixKey;
					id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
					continue;
				}

				expected = -1700351196 - e + g;
				snapshot = state;
				flagBits = header;
				marker = snapshot - 12;
				length = header & 1970394465 + e - g;
				payload = reader.ReadBytes(length);
				token = tokenKey;
			}
			break;
		}

		bool ascii = (flagBits & -628217186 - e + g) != 0;
		bool compressed = (flagBits & -445524638 + e - g) != 0;
		bool skipCache = (flagBits & (e ^ 1269983970 ^ g)) != 0;

		// Every entry that reaches this point needs a key of at least three bytes, because key[0],
		// key[1] and key[2] are read.
		byte keyByte = key[1];
		int count = payload.Length;
		byte previous = (byte)(count + 11 ^ keyByte + 7);
		uint generator = (key[0] | (uint)key[2] << 8) + ((uint)previous << 3);
		ushort stream = 0;
		// The generator advances on even indexes only: byte v uses the low byte of its 16-bit
		// output and byte v+1 uses the high byte. Each output byte also depends on the previous
		// encoded byte.
		for (int v = 0; v < count; v++)
		{
			if ((v & 1) == 0)
			{
				generator = generator * (uint)(e + 1817163521 + g) + (uint)(1804923937 ^ e ^ g);
				stream = (ushort)(generator >> 16);
			}
			byte low = (byte)stream;
			stream >>= 8;
			byte current = payload[v];
			payload[v] = (byte)(keyByte ^ current ^ 3 + previous ^ low);
			previous = current;
		}

		// Token bytes repeat every 8 positions, and each is rotated left by 3 bits before it is
		// XORed in.
		if ((token != null) != (snapshot != expected))
		{
			for (int y = 0; y < length; y++)
			{
				byte tokenByte = token[7 & y];
				tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
				payload[y] = (byte)(payload[y] ^ tokenByte);
			}
		}

		byte[] data;
		int dataLength;
		if (!compressed)
		{
			data = payload;
			dataLength = length;
		}
		else
		{
			// The first four bytes give the decompressed length, most significant first, in the
			// order payload[1], [0], [3], [2].
			dataLength = payload[2] | payload[0] << 16 | payload[3] << 8 | payload[1] << 24;
			data = new byte[dataLength];
			Decompress(payload, 4, data);
		}

		if (ascii && marker == expected - 12)
		{
			var singleChars = new char[dataLength];
			for (int c = 0; c < dataLength; c++)
			{
				singleChars[c] = (char)data[c];
			}
			result = new string(singleChars);
		}
		else
		{
			// Characters take two bytes each, low byte first.
			var wideChars = new char[dataLength / 2];
			int n = 0;
			for (int c = 0; c < dataLength; c += 2)
			{
				wideChars[n++] = (char)(data[c] | data[1 + c] << 8);
			}
			result = new string(wideChars);
		}

		marker += -1816949381 - e - g + (3 & marker) << 5;
		// If the state snapshot was not the expected value, the decoded text is replaced by a
		// number formatted with a one-character format string.
		if (marker != expected - 12 + ((1806854813 ^ e ^ g) + (expected - 12 & 3) << 5))
		{
			int number = id + length ^ -1701022442 - e + g ^ marker & (1806855665 ^ e) - g;
			var format = new StringBuilder();
			int formatBits = -1816949436 - e ^ g;
			format.Append((char)(byte)formatBits);
			result = number.ToString(format.ToString());
		}

		// Results are interned and cached unless the entry's flag or the cacheResult argument
		// prevents it. Once the count reaches the threshold, the stream and keys are released.
		if (!skipCache & cacheResult)
		{
			result = string.Intern(result);
			cache[id] = result;
			if (cache.Count == (1806836520 ^ e) - g)
			{
				lock (cache)
				{
					if (reader != null)
					{
						reader.Release();
						reader = null;
						fixedKey = null;
						tokenKey = null;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Falls back to parsing FullName when GetName throws.
	/// </summary>
	private static AssemblyName GetAssemblyName(Assembly assembly)
	{
		try
		{
			return assembly.GetName();
		}
		catch
		{
			return new AssemblyName(assembly.FullName);
		}
	}

	/// <summary>
	/// An empty token becomes null, so an unsigned assembly counts as having no token.
	/// </summary>
	private static byte[] GetPublicKeyToken(AssemblyName name)
	{
		byte[] token = name.GetPublicKeyToken();
		if (token != null && token.Length == 0)
		{
			token = null;
		}
		return token;
	}

	/// <summary>
	/// Each control byte supplies eight flags, lowest bit first. A clear flag copies one literal
	/// byte. A set flag reads two bytes: the top six bits give the run length (3 to 66) and the low
	/// ten bits give the distance. Example: 0x0C, 0x05 copies 6 bytes from 5 back, byte by byte, so
	/// the copy may overlap itself. A distance that reaches before the start stops decoding and
	/// leaves the rest zero.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] target)
	{
		int written = 0;
		int bit = 128;
		int control = 0;
		int total = target.Length;
		while (written < total)
		{
			// bit starts at 128, so the first pass reads a control byte before any data.
			if ((bit <<= 1) == 256)
			{
				bit = 1;
				control = source[offset++];
			}
			if ((control & bit) != 0)
			{
				int run = (source[offset] >> 2) + 3;
				int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
				offset += 2;
				int from = written - distance;
				if (from < 0)
				{
					return;
				}
				while (--run >= 0 && written < total)
				{
					target[written++] = target[from++];
				}
			}
			else
			{
				target[written++] = source[offset++];
			}
		}
	}

	/// <summary>
	/// Reads little-endian integers through a reusable four-byte buffer.
	/// </summary>
	private sealed class ResourceStreamReader
	{
		private Stream stream;
		private byte[] buffer;

		public ResourceStreamReader(Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			Fill(2);
			return (short)(buffer[0] | buffer[1] << 8);
		}

		public int ReadInt32()
		{
			Fill(4);
			return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
		}

		private static void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Loops until exactly count bytes have arrived, and throws EndOfStreamException if the
		/// stream ends early.
		/// </summary>
		private void Fill(int count)
		{
			int offset = 0;
			int read;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, count - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			} while (offset < count);
		}

		/// <summary>
		/// Closes the stream and drops the buffer, so the reader cannot be used again.
		/// </summary>
		public void Release()
		{
			Stream current = stream;
			stream = null;
			if (current != null)
			{
				current.Close();
			}
			buffer = null;
		}

		/// <summary>
		/// Unlike Fill, a short stream gives a shorter array instead of throwing.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			var bytes = new byte[count];
			int read = 0;
			do
			{
				int n = stream.Read(bytes, read, count);
				if (n == 0)
				{
					break;
				}
				read += n;
				count -= n;
			} while (count > 0);
			if (read != bytes.Length)
			{
				var trimmed = new byte[read];
				Buffer.BlockCopy(bytes, 0, trimmed, 0, read);
				bytes = trimmed;
			}
			return bytes;
		}
	}
}
