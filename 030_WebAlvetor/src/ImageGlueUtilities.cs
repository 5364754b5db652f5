/*
 * Static helpers that connect managed callers to a native imaging layer. They turn text into
 * escaped or hex-bracketed output through character maps, which are read from native short tables
 * and cached in three dictionaries, each guarded by its own lock. They also move byte buffers in
 * and out of native memory while pinning them, and pass atom lists to native code either directly
 * or through callbacks that fill pointer tables in batches. Other helpers parse the
 * space-separated responses that native commands return, build GDI+ bitmaps from extracted image
 * samples, and compute rotated rectangle corners. GetCodeToCharMap can call GetCharToCodeMap while
 * holding its own lock, so those two locks are taken in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using WebAlvetor.IG;
using WebAlvetor.IG.Objects;
using WebAlvetor.ImageGlue.Internal;

static internal class ImageGlueUtilities
{
	/// <summary>
	/// Caches char-to-char maps by a key built from the fromCurrent prefix, the variant tag and the
	/// language name; reads and writes happen only under a lock on this dictionary.
	/// </summary>
	static Dictionary<string, IDictionary<char, char>> encodingMapCache = new Dictionary<string, IDictionary<char, char>>();
	/// <summary>
	/// Caches code-to-char maps by variant tag plus language name, locked on itself.
	/// </summary>
	static Dictionary<string, IDictionary<int, char>> codeToCharCache = new Dictionary<string, IDictionary<int, char>>();
	/// <summary>
	/// Caches char-to-code maps by variant tag plus language name, locked on itself;
	/// GetCodeToCharMap may lock this while already holding the lock on codeToCharCache.
	/// </summary>
	static Dictionary<string, IDictionary<char, int>> charToCodeCache = new Dictionary<string, IDictionary<char, int>>();
	/// <summary>
	/// Uses an ordinal, case-sensitive comparison against a fixed table string; a null name throws
	/// because Equals is called on it.
	/// </summary>
	static public bool IsPlaceholderName(string name)
	{
		return name.Equals(StringTable.anny(1402656079), StringComparison.Ordinal);
	}
	/// <summary>
	/// Returns null for the placeholder name and otherwise returns the input unchanged, using the
	/// same ordinal test as IsPlaceholderName.
	/// </summary>
	static public string NullIfPlaceholder(string name)
	{
		return (name.Equals(StringTable.anny(1402656079), StringComparison.Ordinal)) ? null : name;
	}
	/// <summary>
	/// True only when the name has at least seven characters, the first six are A–Z and the seventh
	/// is '+'; for example "ABCDEF+Name" passes, while "ABCDe1+Name" and "ABCDEF" fail.
	/// </summary>
	static public bool HasSubsetPrefix(string name)
	{
		if (name == null || name.Length < 7 || name[6] != '+')
			return false;
		for (int i = 0; i < 6; ++i)
			if (name[i] < 'A' || name[i] > 'Z')
				return false;
		return true;
	}
	/// <summary>
	/// Builds and caches a map from codes to characters for one language and variant. When the
	/// standard table is empty, it falls back to inverting the from-current table. The cached
	/// instance is shared, so callers must not modify the returned dictionary.
	/// </summary>
	static public IDictionary<char, char> GetCharEncodingMap(string languageName, bool variant, bool fromCurrent)
	{
		IDictionary<char, char> map;
		LanguageType
		language = LanguageType.Latin;
		// Enum.TryParse assigns default(LanguageType) to the out value when parsing fails, so an
		// unknown name behaves like the default language in the bullet check below.
		Enum.TryParse<LanguageType>(languageName, out language);
		// The key differs for each combination of fromCurrent, variant and language, so all four
		// table kinds for a language are cached separately.
		string cache_key_from_standard = (fromCurrent ? StringTable.anny(1402656043) : string.Empty) + (variant ? StringTable.anny(1402978295) : StringTable.anny(1402970411)) + languageName;

		// The native table read and the cache insert both happen inside the lock, so two threads
		// asking for the same key build it only once.
		lock (encodingMapCache)
		{
			if (!encodingMapCache.TryGetValue(cache_key_from_standard, out map))
			{
				IntPtr data = IntPtr.Zero;
				// The native call fills data with a pointer to a table and returns its entry
				// count; a count of zero or less means there is no table.
				int count = fromCurrent ? NativeCharMapInterop.amqi(languageName, variant, ref data) : NativeCharMapInterop.amqj(languageName, variant, ref data);
				string cache_key_from_current = null;
				IDictionary<char, char> widths_from_current = null;
				// Only the standard lookup falls back. It first reuses a cached from-current map,
				// and only if none is cached does it read the from-current native table into data.
				if (count <= 0 && !fromCurrent)
				{
					cache_key_from_current = StringTable.anny(1402656043) + cache_key_from_standard;
					if (!encodingMapCache.TryGetValue(cache_key_from_current, out widths_from_current))
						count = NativeCharMapInterop.amqi(languageName, variant, ref data);
				}
				int code;
				char ch;
				// Each table entry occupies the size of a short, so the offset for code k is k
				// times that size; for example, code 3 is read at byte offset 6.
				int size_of_element = Marshal.SizeOf(typeof(short));
				int offset = 0;

				map = new SortedDictionary<char, char>();
				// Entries whose value is zero are skipped, so codes mapped to '\0' are absent from
				// the map rather than mapped to NUL.
				for (code = 0; code < count; ++code)
				{
					ch = (char)MemoryHelper.moe(data, offset);
					if (ch != '\0')
						map.Add((char)code, ch);
					offset += size_of_element;
				}

				// In the fallback case, a freshly read from-current map is cached under its own
				// key first, and then a new, empty map receives the inversion.
				if (cache_key_from_current != null)
				{
					if (widths_from_current == null)
					{
						widths_from_current = map;
						encodingMapCache[cache_key_from_current] = map;
						map = new SortedDictionary<char, char>();
					}

					// The inversion swaps key and value and keeps the first key seen for each
					// value. SortedDictionary iterates in ascending key order, so the lowest code
					// wins when several codes share a character.
					foreach (var kv in widths_from_current)
						if (!map.ContainsKey(kv.Value))
							map[kv.Value] = kv.Key;

					// For the default language the inverted map also sends '•' (U+2022) to code
					// 0x95, whatever the native table held.
					if (language == default(LanguageType))
						map['•'] = '\u0095';
				}

				// The standard key is cached even when the result is empty, so a missing table is
				// not queried again.
				encodingMapCache[cache_key_from_standard] = map;
			}
		}
		return map;
	}
	/// <summary>
	/// Returns the code-to-char table for a language and variant, caching it per key. When the
	/// native table is empty, it inverts the char-to-code map instead.
	/// </summary>
	static public IDictionary<int, char> GetCodeToCharMap(string languageName, bool variant)
	{
		IDictionary<int, char> map;
		LanguageType
		language = LanguageType.Latin;
		Enum.TryParse<LanguageType>(languageName, out language);
		string cache_key = (variant ? StringTable.anny(1402978295) : StringTable.anny(1402970411)) + languageName;

		lock (codeToCharCache)
		{
			if (!codeToCharCache.TryGetValue(cache_key, out map))
			{
				IntPtr data = IntPtr.Zero;
				int count = NativeCharMapInterop.amqj(languageName, variant, ref data);
				int code;
				int offset;
				int size_of_element;
				char ch;

				map = new SortedDictionary<int, char>();
				// The inversion keeps the first character seen for each code; the char-to-code map
				// is sorted, so the lowest character wins.
				if (count <= 0)
				{
					// This nested call takes the charToCodeCache lock while codeToCharCache is
					// held, which fixes the lock order between the two caches.
					var widths = GetCharToCodeMap(languageName, variant);
					foreach (var kv in widths)
						if (!map.ContainsKey(kv.Value))
							map[kv.Value] = kv.Key;

					// 8226 is the code point of '•', so this fallback maps the bullet to 0x95 in
					// the same way as GetCharEncodingMap.
					if (language == default(LanguageType))
						map[8226] = '\u0095';
				}
				else
				{
					size_of_element = Marshal.SizeOf(typeof(short));
					offset = 0;
					for (code = 0; code < count; ++code)
					{
						ch = (char)MemoryHelper.moe(data, offset);
						if (ch != '\0')
							map.Add(code, ch);
						offset += size_of_element;
					}
				}

				codeToCharCache[cache_key] = map;
			}
		}

		return map;
	}
	/// <summary>
	/// Reads the native table from amqi into a char-to-int map keyed by the table index, skipping
	/// zero entries, and caches the result per variant and language.
	/// </summary>
	static public IDictionary<char, int> GetCharToCodeMap(string languageName, bool variant)
	{
		IDictionary<char, int> map;
		string cache_key = (variant ? StringTable.anny(1402978295) : StringTable.anny(1402970411)) + languageName;

		lock (charToCodeCache)
		{
			if (!charToCodeCache.TryGetValue(cache_key, out map))
			{
				IntPtr data = IntPtr.Zero;
				int count = NativeCharMapInterop.amqi(languageName, variant, ref data);
				int code, value;
				int size_of_element;
				int offset;

				map = new SortedDictionary<char, int>();
				size_of_element = Marshal.SizeOf(typeof(short));
				offset = 0;
				for (code = 0; code < count; ++code)
				{
					// The cast to ushort keeps values in 0..65535, so a table entry never becomes
					// a negative code.
					value = (ushort)MemoryHelper.moe(data, offset);
					if (value != 0)
						map.Add((char)code, value);
					offset += size_of_element;
				}

				charToCodeCache[cache_key] = map;
			}
		}

		return map;
	}
	/// <summary>
	/// Writes one character in escaped literal form. Listed control characters get table escapes,
	/// '(' ')' and '\\' get a backslash prefix, printable ASCII and characters from 161 upward
	/// other than 173 are copied as they are, and the rest become three-digit octal escapes.
	/// </summary>
	static void AppendEscapedChar(char ch, char fallback, StringBuilder output)
	{
		switch (ch)
		{
			case '\n': output.Append(StringTable.anny(1402991830)); break;
			case '\r': output.Append(StringTable.anny(1402991819)); break;
			case '\t': output.Append(StringTable.anny(1402991858)); break;
			case (char)0x0008: output.Append(StringTable.anny(1402991865)); break;
			case (char)0x000c: output.Append(StringTable.anny(1402991837)); break;
			case '(': case ')': case '\\': output.Append('\\'); output.Append(ch); break;
			default:
			// The remaining characters are 0–31 not handled above, 127–160 and 173 (the soft
			// hyphen), and each takes the octal route.
			if ((ch >= (char)32 && ch <= (char)126) || (ch >= (char)161 && ch != (char)173))
				output.Append(ch);
			else
			{
				// The octal text is zero-padded to three digits; for example, 0x1F gives "37",
				// which is written as "\037", and 127 gives "\177".
				string octal = Convert.ToString((int)ch, 8);
				if (octal.Length > 3)
					output.Append(fallback);
				else
				{
					output.Append('\\');
					if (octal.Length < 3)
						output.Append('0', 3 - octal.Length);
					output.Append(octal);
				}
			}
			break;
		}
	}
	/// <summary>
	/// Wraps the text in parentheses and escapes each character after mapping it. A character that
	/// the map lacks becomes '?', and a null map leaves the text unmapped.
	/// </summary>
	static public StringBuilder AppendEncoded(string text, IDictionary<char, char> map, StringBuilder output)
	{
		output.Append('(');
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			// TryGetValue overwrites c with '\0' on a miss, so the explicit '?' is what keeps a
			// missing character visible.
			if (map != null && !map.TryGetValue(c, out c))
				c = '?';
			AppendEscapedChar(c, '?', output);
		}
		output.Append(')');
		return output;
	}
	/// <summary>
	/// Works on whole code points: each surrogate pair is combined before the map is consulted, so
	/// an int-keyed map can match characters beyond U+FFFF.
	/// </summary>
	static public StringBuilder AppendEncoded(string text, IDictionary<int, char> map, StringBuilder output)
	{
		output.Append('(');
		for (int i = 0; i < text.Length;)
		{
			// A lone high surrogate at the end of the text, or one not followed by a low
			// surrogate, is handled as a single UTF-16 unit.
			bool pair = i + 1 < text.Length && char.IsSurrogatePair(text, i);
			int c = pair ? char.ConvertToUtf32(text, i) : text[i];
			char n;
			if (map == null)
				n = (char)(c < 0 || c > ushort.MaxValue ? '?' : (ushort)c);
			else if (!map.TryGetValue(c, out n))
				n = '?';
			AppendEscapedChar(n, '?', output);
			i += pair ? 2 : 1;
		}
		output.Append(')');
		return output;
	}
	/// <summary>
	/// Writes the mapped characters as numbers inside angle brackets, using a format string from
	/// the table for each one. Unmapped characters become the code of '?'.
	/// </summary>
	static public StringBuilder AppendNumericCodes(string text, IDictionary<char, char> map, StringBuilder output)
	{
		output.Append('<');
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (map != null && !map.TryGetValue(c, out c))
				c = '?';
			output.Append(((int)c).ToString(StringTable.anny(1402656039)));
		}
		output.Append('>');
		return output;
	}

	/// <summary>
	/// Copies count characters, each cut to its low byte, so 'é' (0xE9) stays 0xE9 while '€'
	/// (U+20AC) becomes 0xAC; the caller must make sure both ranges fit.
	/// </summary>
	static public void CopyStringToBytes(string text, int textIndex, byte[] bytes, int byteIndex, int count)
	{
		int textEnd = textIndex + count;
		while (textIndex < textEnd)
		{
			bytes[byteIndex] = (byte)text[textIndex];
			++byteIndex;
			++textIndex;
		}
	}
	/// <summary>
	/// Each character is narrowed to its low byte, so this round-trips only text whose characters
	/// are all below 256.
	/// </summary>
	static public byte[] ToByteArray(string text)
	{
		byte[] bytes = new byte[text.Length];
		for (int i = 0; i < bytes.Length; ++i)
			bytes[i] = (byte)text[i];
		return bytes;
	}
	/// <summary>
	/// Does the same narrowing for a StringBuilder, indexing it character by character.
	/// </summary>
	static public byte[] ToByteArray(StringBuilder text)
	{
		byte[] bytes = new byte[text.Length];
		for (int i = 0; i < bytes.Length; ++i)
			bytes[i] = (byte)text[i];
		return bytes;
	}
	/// <summary>
	/// Sends a slice of a managed array to the native handle. The array is pinned only for the
	/// length of the aceh call, and a null or empty slice is sent as a zero pointer with length 0.
	/// </summary>
	static public void WriteBufferSegment(NativeHandle2 handle, int x, int y, byte[] buffer, int offset, int count)
	{
		if (offset < 0)
			throw new ArgumentOutOfRangeException(StringTable.anny(1402656048), offset, StringTable.anny(1402983533));
		// A null buffer counts as length 0, so any positive count with a null buffer fails here
		// and does not reach native code.
		if (count < 0 || offset + count > (buffer == null ? 0 : buffer.Length))
			throw new ArgumentException(StringTable.anny(1402985089), StringTable.anny(1402985083));
		if (buffer == null || count <= 0 || offset >= buffer.Length)
			handle.aceh(x, y, IntPtr.Zero, 0);
		else
		{
			GCHandle h = new GCHandle();
			try
			{
				// Pinning keeps the GC from moving the array while native code reads through the
				// raw pointer.
				h = MemoryHelper.mou(buffer, GCHandleType.Pinned);
				IntPtr p = MemoryHelper.mow(ref h);
				// The pointer is advanced by offset bytes; for example, offset 4 with count 10
				// passes the address of buffer[4] and length 10.
				handle.aceh(x, y, IntPtr.Add(p, offset), Math.Min(count, buffer.Length - offset));
			}
			finally
			{
				if (h.IsAllocated)
					MemoryHelper.mov(ref h);
			}
		}
	}
	/// <summary>
	/// Sends raw native memory to the handle, treating a zero pointer or a non-positive length as
	/// an empty write.
	/// </summary>
	static public void WriteBufferSegment(NativeHandle2 handle, int x, int y, IntPtr data, int length)
	{
		if (data == IntPtr.Zero || length <= 0)
		{
			length = 0;
			data = IntPtr.Zero;
		}
		handle.aceh(x, y, data, length);
	}
	/// <summary>
	/// Reads the handle's native bytes into a buffer, allocating one when none is given. With a
	/// count, the slice at offset is filled and its unused tail is zeroed. The native pointer is
	/// released in finally even when copying fails.
	/// </summary>
	static public byte[] ReadBufferBytes(NativeHandle2 handle, int x, int y, byte[] buffer, int offset, int? count)
	{
		if (buffer != null)
		{
			// A supplied buffer with a count of zero or less is returned untouched, and no native
			// call is made.
			if (count != null && count <= 0)
				return buffer;
			if (offset < 0)
				throw new ArgumentOutOfRangeException(StringTable.anny(1402656011), offset, StringTable.anny(1402983533));
			if (count != null && offset + count > buffer.Length)
				throw new ArgumentException(StringTable.anny(1402985089), StringTable.anny(1402985083));
		}

		IntPtr p = IntPtr.Zero;
		int pl = 0;
		// aceg hands back a pointer and length owned on the native side; acda in finally is the
		// matching release.
		handle.aceg(x, y, out p, out pl);
		try
		{
			if (pl < 0)
				pl = 0;
			// When there is no data, a new buffer is zero-filled with pl bytes, or the requested
			// slice of the caller's buffer is cleared.
			if (pl <= 0 || p == IntPtr.Zero)
			{
				if (buffer == null)
					buffer = new byte[pl];
				else if (count != null)
					Array.Clear(buffer, offset, count.Value);
				return buffer;
			}

			// The copy is capped at count; for example, count 10 with 4 native bytes copies 4
			// bytes at offset and clears the 6 bytes after them.
			if (count != null && pl > count)
				pl = count.Value;
			// A new buffer is sized offset + pl, so its first offset bytes stay zero.
			if (buffer == null)
				buffer = new byte[offset + pl];
			else if (count != null && count.Value > pl)
				Array.Clear(buffer, offset + pl, count.Value - pl);
			MemoryHelper.moq(p, buffer, offset, pl);
			return buffer;
		}
		catch (IGException) { throw; }
		catch (Exception ex) { throw IGException.Transcode(ex, true); }
		finally { NativeHandle2.acda(p); }
	}

	/// <summary>
	/// Returns the native property data for the page without its first head bytes and last tail
	/// bytes. It gives null when the native length is negative and an empty array when nothing is
	/// left after trimming.
	/// </summary>
	static public byte[] ReadBufferBytes(Atom2 doc, int y, int page, int head, int tail)
	{
		if (head < 0 || tail < 0)
			throw IGException.Create(StringTable.anny(1402656006));
		int n = head + tail;
		IntPtr p = IntPtr.Zero;
		int pl = 0;
		doc.GetPropData(y, page, out p, out pl);
		// This return comes before the try, so the native pointer is not passed to FreeData in
		// this case.
		if (pl < 0)
			return null;
		try
		{
			// For example, pl 20 with head 4 and tail 2 keeps 14 bytes, while pl 6 with the same
			// trims gives an empty array.
			if (pl <= n || p == IntPtr.Zero)
				return new byte[0];
			byte[] ret = new byte[pl - n];
			// The copy skips head bytes of native memory and fills ret from index 0, which has
			// pl-n slots.
			MemoryHelper.moq(IntPtr.Add(p, head), ret, 0, pl - n);
			return ret;
		}
		catch (IGException) { throw; }
		catch (Exception ex) { throw IGException.Transcode(ex, true); }
		finally { Atom2.FreeData(p); }
	}
	/// <summary>
	/// Unwraps the array with gwx and forwards it to the list overload, which then detects the
	/// array atom and takes the direct path.
	/// </summary>
	static public AtomArrayResult WriteAtomArray<AtomT, ArrayAtomT>(AtomArray<AtomT, ArrayAtomT> array, Atom2 doc, out int index, int mode, bool useFlags, bool durable)
		where AtomT : AtomBase<Atom2>
		where ArrayAtomT : AtomBase<Atom2>, IList<AtomT>
	{
		return WriteAtomArray<AtomT, ArrayAtomT>((IList<AtomT>)array.gwx(), doc, out index, mode, useFlags, durable);
	}
	/// <summary>
	/// Passes an atom list to native code and returns the resulting handle and length. Array atoms
	/// are handed over directly; other lists go through a callback that native code calls to pull
	/// atom handles in batches.
	/// </summary>
	static public AtomArrayResult WriteAtomArray<AtomT, ArrayAtomT>(IList<AtomT> atoms, Atom2 doc, out int index, int mode, bool useFlags, bool durable)
		where AtomT : AtomBase<Atom2>
		where ArrayAtomT : AtomBase<Atom2>, IList<AtomT>
	{
		IList<AtomT> list = atoms;
		AtomArray<AtomT, ArrayAtomT> atomArray = (object)list as AtomArray<AtomT, ArrayAtomT>;
		IntPtr handle;
		int length, options;

		handle = doc.GetHandle();

		length = 0;
		index = -1;
		int ptrSize = Marshal.SizeOf(typeof(IntPtr));
		int idxSize = Marshal.SizeOf(typeof(int));

		// Bit 2 is set by useFlags and bit 4 by durable; for example, both true gives options 6.
		options = (useFlags ? 2 : 0) | (durable ? 4 : 0);
		if (atomArray != null || list is ArrayAtomT)
		{
			ArrayAtomT arrayAtom = atomArray != null ? atomArray.gwx() : (ArrayAtomT)(object)list;
			// handle starts as the document handle and may be replaced by the native call, which
			// also sets length and index.
			arrayAtom.NPtr.GetArrayData(options, 0, list.Count, mode, ref handle, ref length, ref index);
			// KeepAlive keeps the managed atom reachable until the native call has returned.
			GC.KeepAlive(arrayAtom);
		}
		else
		{
			// The callback runs during GetListData. It reads from the parameter block a target
			// pointer at ptrSize, a first index at 2*ptrSize and a requested count after that,
			// then writes that many atom handles into the target.
			Atom2.GetListData(list.Count, new WorkerCallback(delegate(AtomContext context, IntPtr parameters)
			{
				// Parameters are ignored when the block is null or when context.alba() is true.
				if (parameters == IntPtr.Zero || context.alba())
					return;

				int written, first, requested, position;
				IntPtr target = MemoryHelper.moi(parameters, ptrSize);
				first = MemoryHelper.mof(parameters, ptrSize * 2);
				requested = MemoryHelper.mof(parameters, ptrSize * 2 + idxSize);
				// An index outside the list, a missing target or a non-positive request leaves the
				// block untouched.
				if (target == IntPtr.Zero || first < 0 || first >= list.Count || requested <= 0)
					return;
				written = 0;
				position = 0;
				while (written < requested && first + written < list.Count)
				{
					// Each handle takes one pointer-sized slot; for example, first 5 and requested
					// 3 write the handles of atoms 5, 6 and 7 at offsets 0, ptrSize and 2*ptrSize.
					MemoryHelper.mop(target, position, list[first + written].NPtr.GetHandle());
					++written;
					position += ptrSize;
				}
				// After the copy, the target slot in the block is cleared to zero.
				MemoryHelper.mop(parameters, ptrSize, IntPtr.Zero);
				// When the list runs out early, the count actually written replaces the requested
				// count, so native code sees how many slots are valid.
				if (written != requested)
					MemoryHelper.mol(parameters, ptrSize * 2 + idxSize, written);
				ObjectStore.ejc(context, parameters);
			}), IntPtr.Zero, options, mode, ref handle, ref length, ref index);
			GC.KeepAlive(list);
		}
		// A handle still equal to the document's own handle is reported as IntPtr.Zero.
		return new AtomArrayResult(
			handle == doc.GetHandle() ? IntPtr.Zero : handle,
			length
		);
	}
	/// <summary>
	/// Asks the atom for a comma-separated "number,name,number,name" string and splits it into
	/// tuples; for example, "3,Foo,7,Bar" gives (Foo,3) and (Bar,7). The names are joined with a
	/// table separator, and a null names sequence passes null.
	/// </summary>
	static public IList<Tuple<string, int>> ParseNamedIntList(Atom2 atom, IEnumerable<string> names)
	{
		int kind = AtomKind.kim;
		string text;
		int start, comma, next;
		{
			string[] _strings = names as string[];
			text = atom.kwf(kind, _strings != null ? string.Join(StringTable.anny(1402979109), _strings) : (names == null ? null : string.Join(StringTable.anny(1402979109), names)));
		}
		List<Tuple<string, int>> result = new List<Tuple<string, int>>();
		// An empty response gives an empty list, and each pass consumes one number and one name.
		for (start = 0; start < text.Length; start = next)
		{
			comma = text.IndexOf(',', start);
			// A number with no comma after it, that is an odd field count, throws
			// IndexOutOfRangeException.
			if (comma < 0)
				throw new IndexOutOfRangeException(StringTable.anny(1402657532));
			next = text.IndexOf(',', comma + 1);
			if (next < 0)
				next = text.Length;
			int value;
			AtomText.sai(text.Substring(start, comma - start), out value);
			result.Add(new Tuple<string, int>(text.Substring(comma + 1, next - (comma + 1)), value));
			// Steps past the comma that ends the name; at the end of the text, next stays at
			// Length and the loop stops.
			next = next < text.Length ? next + 1 : next;
		}
		return result;
	}
	/// <summary>
	/// Does the same parsing as ParseNamedIntList but returns NamedValue pairs, which are built
	/// from ref locals.
	/// </summary>
	static public IList<NamedValue<string, int>> ParseNamedIntPairs(Atom2 atom, IEnumerable<string> names)
	{
		int kind = AtomKind.kim;
		string text;
		int start, comma, next;
		{
			string[] _strings = names as string[];
			text = atom.kwf(kind, _strings != null ? string.Join(StringTable.anny(1402979109), _strings) : (names == null ? null : string.Join(StringTable.anny(1402979109), names)));
		}
		List<NamedValue<string, int>> result = new List<NamedValue<string, int>>();
		for (start = 0; start < text.Length; start = next)
		{
			comma = text.IndexOf(',', start);
			if (comma < 0)
				throw new IndexOutOfRangeException(StringTable.anny(1402657532));
			next = text.IndexOf(',', comma + 1);
			if (next < 0)
				next = text.Length;
			int value;
			AtomText.sai(text.Substring(start, comma - start), out value);
			string name = text.Substring(comma + 1, next - (comma + 1));
			result.Add(new NamedValue<string, int>(ref name, ref value));
			next = next < text.Length ? next + 1 : next;
		}
		return result;
	}
	/// <summary>
	/// Unwraps the array with gwx and forwards to the list overload.
	/// </summary>
	static public IList<NamedValue<string, int>> ParseNamedIntPairs<AtomT, ArrayAtomT>(AtomArray<AtomT, ArrayAtomT> array, IEnumerable<string> names)
		where AtomT : AtomBase<Atom2>
		where ArrayAtomT : AtomBase<Atom2>, IList<AtomT>
	{
		return ParseNamedIntPairs<AtomT, ArrayAtomT>((IList<AtomT>)array.gwx(), names);
	}
	/// <summary>
	/// Collects name/value pairs through a native search callback. The callback appends each record
	/// batch to context.Entries and, on the list path, also supplies atom handles on request.
	/// </summary>
	static public IList<NamedValue<string, int>> ParseNamedIntPairs<AtomT, ArrayAtomT>(IList<AtomT> atoms, IEnumerable<string> names)
		where AtomT : AtomBase<Atom2>
		where ArrayAtomT : AtomBase<Atom2>, IList<AtomT>
	{
		AtomListContext<AtomT, ArrayAtomT> context = new AtomListContext<AtomT, ArrayAtomT>();
		context.Atoms = atoms;
		string joined;
		{
			string[] _strings = names as string[];
			joined = _strings != null ? string.Join(StringTable.anny(1402979109), _strings) : (names == null ? null : string.Join(StringTable.anny(1402979109), names));
		}
		context.Entries = new List<NamedValue<string, int>>();
		context.PtrSize = Marshal.SizeOf(typeof(IntPtr));
		context.IntSize = Marshal.SizeOf(typeof(int));
		AtomArray<AtomT, ArrayAtomT> atomArray = (object)context.Atoms as AtomArray<AtomT, ArrayAtomT>;
		// This flag picks both the native entry point below and whether ReadAtomRecords answers
		// requests for atom handles.
		context.UseArrayAtoms = atomArray != null || context.Atoms is ArrayAtomT;
		// context keeps the delegate's target alive, and the local keeps the delegate itself
		// reachable for the native calls below.
		WorkerCallback callback = new WorkerCallback(context.ReadAtomRecords);
		if (context.UseArrayAtoms)
		{
			ArrayAtomT arrayAtom = atomArray != null ? atomArray.gwx() : (ArrayAtomT)(object)context.Atoms;
			arrayAtom.NPtr.FindArrayOpAtoms(0, context.Atoms.Count, callback, IntPtr.Zero, joined);
			GC.KeepAlive(arrayAtom);
		}
		else
		{
			Atom2.FindListOpAtoms(context.Atoms.Count, callback, IntPtr.Zero, joined);
			GC.KeepAlive(context.Atoms);
		}
		// Entries holds every record that the callback appended during the search, in the order
		// native code delivered them.
		return context.Entries;
	}
	/// <summary>
	/// Sends a reference string to source.kng. It returns early when acde reports that name matches
	/// the handle made from source.kmw(), and it throws when source.kna() is true.
	/// </summary>
	static public void WriteImageXObject(ImageSource source, NSoupHandle soup, ObjectStore store, NativeHandle2 name, int index, bool flag)
	{
		NativeHandle2 current = default(NativeHandle2);
		try
		{
			current = HandleFactory.amgp(soup, source.kmw(), false, (NativeItems.ItemKey)null);
			// The temporary handle is released in finally on this early return as well.
			if (NativeHandle2.acde(name, current))
				return;
			if (source.kna())
				throw IGException.Create(StringTable.anny(1402657488));
			if (!soup.MatchesHandle(name))
				soup.FindItem(name);
		}
		finally
		{
			// Releases the handle only when egw() is false, so a handle that was never created is
			// not released.
			if (!current.egw())
				current.egy();
		}
		CultureInfo c = CultureInfo.InvariantCulture;
		// Built with the invariant culture, so the numbers carry no locale separators; the string
		// is a prefix, name.acdl(), index and one of two flag strings joined by the table
		// separator.
		string s = StringTable.anny(1402657430) + name.acdl().ToString(c) + StringTable.anny(1402979109) + index.ToString(c) + StringTable.anny(1402979109) + (flag ? StringTable.anny(1402974916) : StringTable.anny(1402984333));
		source.kng(store, s);
	}
	/// <summary>
	/// Compares one handle entry with a fixed table string using ordinary string equality, so a
	/// missing entry that comes back as null gives false.
	/// </summary>
	static public bool IsFlagSet(NativeHandle2 handle)
	{
		return handle.acdx(StringTable.anny(1402657381), null) == StringTable.anny(1402979133);
	}
	/// <summary>
	/// Parses one entry as an integer and falls back to handle.acdl() when the parsed value is
	/// zero.
	/// </summary>
	static public int GetIntEntry(NativeHandle2 handle)
	{
		int value;
		AtomText.sai(handle.acdx(StringTable.anny(1402657346), null), out value);
		return value != 0 ? value : handle.acdl();
	}
	/// <summary>
	/// Looks up the store entry under the id from GetIntEntry; an id of zero skips the lookup and
	/// returns entry 0.
	/// </summary>
	static public FontObject.ObjectEntry GetObjectEntry(ObjectStore store, NativeHandle2 handle)
	{
		int
		id = GetIntEntry(handle);
		return id != 0 ? (FontObject.ObjectEntry)store.ely(id, StringTable.anny(1402657313), null) : (FontObject.ObjectEntry)0;
	}
	/// <summary>
	/// Returns false unless IsFlagSet is true. Otherwise one entry's suffix decides the result, and
	/// when neither suffix matches, another entry must parse to exactly 1.
	/// </summary>
	static public bool ReadBoolFlag(NativeHandle2 handle)
	{
		if (!IsFlagSet(handle))
			return false;
		string text = handle.acdx(StringTable.anny(1402657282), null);
		if (text.Length > 0)
		{
			if (text.EndsWith(StringTable.anny(1402970411), StringComparison.InvariantCulture))
				return false;
			if (text.EndsWith(StringTable.anny(1402978295), StringComparison.InvariantCulture))
				return true;
		}
		int value;
		AtomText.sai(handle.acdx(StringTable.anny(1402657768), null), out value);
		return value == 1;
	}
	/// <summary>
	/// Resolves an id through two store lookups. The second tries three keys in turn and returns
	/// the first non-zero result, or 0 when the first lookup gives 0.
	/// </summary>
	static public int GetNestedIntValue(ObjectStore store, NativeHandle2 handle)
	{
		int i = GetIntEntry(handle),
			d = i != 0 ? store.ely(i, StringTable.anny(1402858256), null) : 0;
		if (d == 0)
			return 0;
		i = 0;
		if (i == 0)
			i = store.ely(d, StringTable.anny(1402857722), null);
		if (i == 0)
			i = store.ely(d, StringTable.anny(1402857678), null);
		if (i == 0)
			i = store.ely(d, StringTable.anny(1402857683), null);
		return i;
	}
	/// <summary>
	/// Turns an image object into a GDI+ Bitmap in two phases. The first extracts samples and
	/// dimensions while native handles are held and then releases them in finally. The second
	/// builds the bitmap, sets a gray palette for indexed formats and copies the rows into it.
	/// </summary>
	static public Bitmap CreateBitmap(ImageSource source, NSoupHandle soup, ObjectStore store)
	{
		PixelFormat format;
		byte[] pixels;
		int bitsPerComponent, srcW, srcH, components;
		Bitmap bmp = null;
		BitmapData bmdta = null;
		//get image data
		ImageSource psxObj = default(ImageSource);
		NativeHandle2 name = default(NativeHandle2);
		try
		{
			// The kna() path requires exactly one component per kmt(); it sets two store entries
			// on the object and may rebind it to a named item before sampling.
			if (!source.kna())
			{
				psxObj = source.kmo();
				soup.FindItem(psxObj.kmm());
			}
			else
			{
				if (source.kmt() != 1)
					throw IGException.Create(StringTable.anny(1402657779));

				psxObj = source.kmo();
				soup.FindItem(psxObj.kmm());
				NativeHandle2 maskObj = default(NativeHandle2);
				try
				{
					store.emq((int)psxObj.kmp(), StringTable.anny(1402657672), string.Empty);
					store.emq((int)psxObj.kmp(), StringTable.anny(1402657693), StringTable.anny(1402974916));
					maskObj = HandleFactory.amgp(soup, psxObj.kmw(), false, (NativeItems.ItemKey)null);
					name = NativeHandle2.acdf(StringTable.anny(1402657637));
					// The item is looked up and rebound only when acde reports no match between
					// name and maskObj.
					if (!NativeHandle2.acde(name, maskObj))
					{
						soup.FindItem(name);
						psxObj.kmx(name.acdl());
					}
				}
				finally
				{
					if (!maskObj.egw())
						maskObj.egy();
					if (!name.egw())
					{
						name.egy();
						name = default(NativeHandle2);
					}
				}
			}
			// Dimensions and bit depth are read only after knk may have changed them, so the row
			// size below matches the returned samples.
			psxObj.kni(store);
			ImageData imageData = psxObj.kmn();
			if (!imageData.xxa())
				throw new ArgumentException(StringTable.anny(1402657655));

			ColorSpaceType
			colorSpace = (ColorSpaceType)psxObj.kmv();
			// Gray images keep one channel. Depths 1, 4 and 8 map straight onto indexed formats,
			// depth 2 goes through knk with 4, and any other depth through knk with 8.
			if (colorSpace == ColorSpaceType.DeviceGray || colorSpace == ColorSpaceType.CalGray)
			{
				bitsPerComponent = psxObj.kmu();
				switch (bitsPerComponent)
				{
					case 1: format = PixelFormat.Format1bppIndexed; break;
					case 2:
					psxObj.knk(store, 4);
					format = PixelFormat.Format4bppIndexed;
					break;
					case 4: format = PixelFormat.Format4bppIndexed; break;
					case 8: format = PixelFormat.Format8bppIndexed; break;
					default:
						psxObj.knk(store, 8);
						format = PixelFormat.Format8bppIndexed;
						break;
				}
				pixels = imageData.xwm();
			}
			else
			{
				// Colour images take the 8-bit path and become 24bpp.
				psxObj.knk(store, 8);
				name = NativeHandle2.acdf(StringTable.anny(1402932860));
				WriteImageXObject(psxObj, soup, store, name, -1, false);
				pixels = imageData.xwm();
				int m, pn;

				// GDI+ stores Format24bppRgb pixels in blue, green, red byte order, so bytes 0 and
				// 2 of each triple are swapped; any incomplete trailing triple is left as it is.
				for (m = 0, pn = (pixels.Length - 3); m <= pn; m += 3)
				{
					byte swap = pixels[m];
					pixels[m] = pixels[m + 2];
					pixels[m + 2] = swap;
				}
				format = PixelFormat.Format24bppRgb;
			}

			srcW = psxObj.kmr();
			srcH = psxObj.kms();
			components = psxObj.kmt();
			bitsPerComponent = psxObj.kmu();
		}
		finally
		{
			if (!name.egw())
				name.egy();
			// The sampled object is removed from the soup only if its kmm() handle still matches
			// there, and the object is then released.
			if (!psxObj.egw())
			{
				if (soup.MatchesHandle(psxObj.kmm()))
					soup.amyz(psxObj.kmp());
				psxObj.egy();
			}
		}


		try
		{
			//create bitmap
			bmp = new Bitmap(srcW, srcH, format);
			//initialize palette for indexed images
			if ((format & PixelFormat.Indexed) != 0)
			{
				// Bitmap.Palette returns a copy, so the edited entries only take effect when they
				// are assigned back below.
				ColorPalette p = bmp.Palette;
				//initialize grayscale palette
				switch (format)
				{
					case PixelFormat.Format1bppIndexed:
					p.Entries[0] = Color.Black;
					p.Entries[1] = Color.White;
					break;
					case PixelFormat.Format4bppIndexed:
					// Builds a 16-step gray ramp of 0,17,...,255, so the last entry is white.
					for (int k = 0; k < 16; ++k)
						p.Entries[k] = Color.FromArgb(k * 17, k * 17, k * 17);
					break;
					case PixelFormat.Format8bppIndexed:
					for (int k = 0; k < 256; ++k)
						p.Entries[k] = Color.FromArgb(k, k, k);
					break;
				}
				bmp.Palette = p;
			}
			//lock bitmap
			Rectangle r = new Rectangle(0, 0, srcW, srcH);
			// WriteOnly locking maps the bitmap memory for writing in the chosen format.
			bmdta = bmp.LockBits(r, ImageLockMode.WriteOnly, format);
			int srcIndex = 0;
			long pInRow = bmdta.Scan0.ToInt64();
			//calculate row size
			int rowSize = (srcW * components * bitsPerComponent + 7) / 8;
			int stride = bmdta.Stride;
			// GDI+ pads each row to the stride, which is a multiple of 4 (for example, 9 bytes of
			// RGB data with a stride of 12), so rows are copied one at a time.
			for (int n = 0; n < srcH; ++n)
			{
				//copy rows
				MemoryHelper.moq(pixels, srcIndex, new IntPtr(pInRow), rowSize);
				srcIndex += rowSize;
				pInRow += stride;
			}
		}
		finally
		{
			//unlock the bitmap
			if (bmdta != null)
				bmp.UnlockBits(bmdta);
		}

		return bmp;
	}
	/// <summary>
	/// Formats a request carrying the pinned values array, sends it with the aike command and
	/// parses the reply into the out values. It returns null on success, the raw reply when it
	/// lacks the expected prefix, or a table fallback text.
	/// </summary>
	static public string RunImageCommand(NativeHandle2 handle, int id, Atom2 sourceAtom, int sourceIndex, Atom2 targetAtom, double[] values, NativeHandle2 reference, Atom2 extraAtom, double scaleX, double scaleY, FormatOptions format, out int outWidth, out int outHeight, out bool firstFlag, out IntPtr firstData, out IntPtr secondData, out int dataLength, out bool secondFlag)
	{
		GCHandle pin = new GCHandle();
		try
		{
			// The array stays pinned until the native call returns, because the request passes its
			// raw address as text; an empty or null array sends a zero pointer.
			if (values != null && values.Length != 0)
				pin = MemoryHelper.mou(values, GCHandleType.Pinned);
			// The invariant culture keeps decimal points in scaleX and scaleY as '.', whatever the
			// thread culture.
			string request = string.Format(CultureInfo.InvariantCulture, StringTable.anny(1402657578), new object[]{
				sourceAtom.GetString(),
				sourceIndex,
				targetAtom.GetString(),
				AtomText.sbd(pin.IsAllocated ? MemoryHelper.mow(ref pin) : IntPtr.Zero),
				values == null ? 0 : values.Length,
				reference.acdc(),
				extraAtom.GetString(),
				scaleX,
				scaleY,
				format.ukk()
			});
			return ParseImageResult(handle.acei((int)CommandNames.aike, 0, id, request), StringTable.anny(1402657560), out outWidth, out outHeight, out firstFlag, out firstData, out secondData, out dataLength, out secondFlag);
		}
		finally
		{
			if (pin.IsAllocated)
				MemoryHelper.mov(ref pin);
		}
	}
	/// <summary>
	/// Does the same as RunImageCommand but without a target atom or values, and sends the aikf
	/// command with its own fallback text.
	/// </summary>
	static public string RunImageQuery(NativeHandle2 handle, int id, Atom2 sourceAtom, int sourceIndex, NativeHandle2 reference, Atom2 extraAtom, double scaleX, double scaleY, FormatOptions format, out int outWidth, out int outHeight, out bool firstFlag, out IntPtr firstData, out IntPtr secondData, out int dataLength, out bool secondFlag)
	{
		string request = string.Format(CultureInfo.InvariantCulture, StringTable.anny(1402656960), new object[]{
			sourceAtom.GetString(),
			sourceIndex,
			reference.acdc(),
			extraAtom.GetString(),
			scaleX,
			scaleY,
			format.ukk()
		});
		return ParseImageResult(handle.acei((int)CommandNames.aikf, 0, id, request), StringTable.anny(1402656930), out outWidth, out outHeight, out firstFlag, out firstData, out secondData, out dataLength, out secondFlag);
	}
	/// <summary>
	/// Parses a reply whose fields start at index 3: two '0'/'1' flag digits, a skipped token, then
	/// width, height, two pointer fields and a length, separated by single spaces. Out values are
	/// reset first and may be partly set when parsing stops early.
	/// </summary>
	static string ParseImageResult(string result, string fallback, out int outWidth, out int outHeight, out bool firstFlag, out IntPtr firstData, out IntPtr secondData, out int dataLength, out bool secondFlag)
	{
		outWidth = 0; outHeight = 0;
		firstFlag = false; firstData = IntPtr.Zero; secondData = IntPtr.Zero; dataLength = 0; secondFlag = false;
		if (result == null)
			return fallback;
		// A reply without the expected prefix is passed back unchanged as the error text.
		if (!result.StartsWith(StringTable.anny(1402656874), StringComparison.Ordinal))
			return result;
		// Anything shorter than 7 characters cannot hold the two flag digits and the separators
		// that follow.
		if (result.Length < 7)
			return fallback;
		int pos = 3,
			space;
		if (result[pos] == '1')
			firstFlag = true;
		else if (result[pos] != '0')
			return fallback;
		++pos;
		if (result[pos] == '1')
			secondFlag = true;
		else if (result[pos] != '0')
			return fallback;
		// The characters between the flags and the next space are skipped; the space may come
		// straight after the flags.
		space = result.IndexOf(' ', ++pos);
		if (space < pos || space + 1 >= result.Length)
			return fallback;
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		// A field must be non-empty and followed by more text, and a number that fails to parse
		// ends the parse with the fallback.
		if (space <= pos || space + 1 >= result.Length || !AtomText.sai(result.Substring(pos, space - pos), out outWidth))
			return fallback;
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= result.Length || !AtomText.sai(result.Substring(pos, space - pos), out outHeight))
			return fallback;
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= result.Length || !AtomText.sbg(result, pos, space - pos, out firstData))
			return fallback;
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= result.Length || !AtomText.sbg(result, pos, space - pos, out secondData))
			return fallback;
		// The last field runs to the next space or to the end of the reply.
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos)
			space = result.Length;
		if (!AtomText.sai(result.Substring(pos, space - pos), out dataLength))
			return fallback;
		// Null means the reply parsed fully.
		return null;
	}
	/// <summary>
	/// Looks up an object id and, when found and JPEG options are given, also runs EncodeJpegImage.
	/// The id is still returned when encoding sets error, so callers must check error as well as
	/// the id.
	/// </summary>
	static public int LookupObjectId(ObjectStore store, ImageOptions options, bool first, bool second, bool third, ImageOptions? jpegOptions, bool mark, out string error)
	{
		error = null;
		int ret = LookupObjectId(store, options, first, second, third, out error);
		if (error != null)
			return 0;
		if (ret != 0 && jpegOptions != null)
			EncodeJpegImage(store, ret, jpegOptions.Value, mark, out error);
		return ret;
	}
	/// <summary>
	/// Passes straight to store.els and returns its id and error.
	/// </summary>
	static public int LookupObjectId(ObjectStore store, ImageOptions options, bool first, bool second, bool third, out string error)
	{
		error = null;
		return store.els(options, first, second, third, out error);
	}
	/// <summary>
	/// Creates an object through store.els and loads the store into an ImageCollection. It prepares
	/// that image through aejj, aejv and aejx, then links it to objectId's image with ocq and
	/// returns the new object's id. Any exception sets error to its message and returns 0.
	/// </summary>
	static public int EncodeJpegImage(ObjectStore store, int objectId, ImageOptions options, bool mark, out string error)
	{
		error = null;
		try
		{
			// A non-empty error from els stops the work here with 0.
			int d = store.els(options, false, true, true, out error);
			if (!string.IsNullOrEmpty(error))
				return 0;
			ImageCollection collection = new ImageCollection();
			ImageObject image;
			try
			{
				collection.afda(store, null);
				// aejv(8) runs only when asea is not 8, and aejx(75) only when the compression is
				// not already JPEG.
				image = (ImageObject)collection.artu[d];
				image.aejj();
				if (image.asea != 8)
					image.aejv(8);
				if (image.arkz != CompressionType.Jpeg)
					image.aejx(75);
				if (mark)
					store.emq(image.arfy, StringTable.anny(1402656868), StringTable.anny(1402656882));
				// The target may be a proxy; its arvy image is used in that case, and anything
				// that is neither a proxy nor an image throws.
				ImageContext item = collection.artu[objectId];
				ImageProxy proxy = item as ImageProxy;
				ImageObject target = proxy != null ? proxy.arvy : item as ImageObject;
				if (target == null)
					throw new Exception(StringTable.anny(1402656846));
				collection.ocq(target.arfy, StringTable.anny(1402656778), image.arfy);
				return image.arfy;
			}
			finally
			{
				// The collection is disposed even when linking fails.
				if (collection != null)
					((IDisposable)collection).Dispose();
			}
		}
		catch (Exception ex)
		{
			error = ex.Message;
		}

		return 0;
	}
	/// <summary>
	/// Sends a call that carries a key, a data pointer, a count and a state, then parses the reply.
	/// A non-zero status returns the fallback text in place of the parsed result.
	/// </summary>
	static public string ExecuteImageCall(MatcherBase matcher, string fallback, NativeHandle2 handle, int command, int id, IntPtr data, uint count, ref uint state, out IntPtr result)
	{
		NativeItems.ItemKey key = matcher == null ? null : matcher.ygk();
		string ret;
		// This format call uses the current culture; all four values are integers or pointer text.
		ret = string.Format(StringTable.anny(1402682240), new object[]{
			AtomText.sbf(key),
			AtomText.sbd(data),
			count,
			state
		});
		ret = handle.acei(command, 0, id, ret);
		// key is kept reachable until acei returns, because the request carries only its text
		// form.
		GC.KeepAlive(key);
		int status;
		ret = ParseCallResult(ret, fallback, ref state, out result, out status);
		return status == 0 ? ret : fallback;
	}
	/// <summary>
	/// Does the same as the pointer overload, but pins the IntPtr array only for the duration of
	/// the call and returns the status through an out parameter without mapping it to the fallback.
	/// </summary>
	static public string ExecuteImageCall(MatcherBase matcher, string fallback, NativeHandle2 handle, int command, int id, IntPtr[] data, ref uint state, out IntPtr result, out int status)
	{
		NativeItems.ItemKey key = matcher == null ? null : matcher.ygk();
		string x;

		{
			GCHandle pin = new GCHandle();
			try
			{
				pin = MemoryHelper.mou(data, GCHandleType.Pinned);
				x = string.Format(StringTable.anny(1402682240), new object[]{
					AtomText.sbf(key),
					AtomText.sbd(MemoryHelper.mow(ref pin)),
					data.Length, state
				});
				x = handle.acei(command, 0, id, x);
				GC.KeepAlive(key);
			}
			finally
			{
				if (pin.IsAllocated)
					MemoryHelper.mov(ref pin);
			}
		}
		return ParseCallResult(x, fallback, ref state, out result, out status);
	}
	/// <summary>
	/// Parses a reply whose fields start at index 3: a pointer, an integer status and an unsigned
	/// state, separated by spaces. It returns null on success, the raw reply when the prefix is
	/// missing, or the fallback.
	/// </summary>
	static string ParseCallResult(string response, string fallback, ref uint state, out IntPtr result, out int status)
	{
		result = IntPtr.Zero; status = 0;
		if (response == null)
			return fallback;
		if (!response.StartsWith(StringTable.anny(1402656874), StringComparison.Ordinal))
			return response;
		int pos = 3;
		int space = response.IndexOf(' ', pos);
		// result and status stay at zero if parsing stops here.
		if (space <= pos || space + 1 >= response.Length || !AtomText.sbg(response, pos, space - pos, out result))
			return fallback;
		pos = space + 1;
		space = response.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= response.Length || !AtomText.sai(response.Substring(pos, space - pos), out status))
			return fallback;
		pos = space + 1;
		space = response.IndexOf(' ', pos);
		if (space <= pos)
			space = response.Length;
		// state is overwritten only once the third field is reached; earlier failures leave the
		// caller's value alone.
		if (!AtomText.saj(response.Substring(pos, space - pos), out state))
			return fallback;
		return null;
	}
	/// <summary>
	/// Sends the ailz command with an image and label reference, adding the three colour components
	/// when a colour is given, and parses a reply that has four flag digits before the width,
	/// height, pointer and length fields.
	/// </summary>
	static public string QueryImageInfo(NativeHandle2 image, ImageLabel label, NativeHandle2 target, int id, int index, ArgbColor? color, out int outWidth, out int outHeight, out bool firstFlag, out bool secondFlag, out IntPtr firstData, out IntPtr secondData, out int dataLength, out bool thirdFlag, out bool fourthFlag)
	{
		string
		request = color.HasValue ?
			string.Format(CultureInfo.InvariantCulture, StringTable.anny(1402657248), new object[]{
				image.acdc(),
				label.mvz(),
				index,
				color.Value.ecr,
				color.Value.ecs,
				color.Value.ect
			}) :
			string.Format(CultureInfo.InvariantCulture, StringTable.anny(1402656795), new object[]{
				image.acdc(),
				label.mvz(),
				index
			}),
		result = target.acei((int)CommandNames.ailz, 0, id, request);

		outWidth = 0; outHeight = 0;
		firstFlag = false; secondFlag = false; firstData = IntPtr.Zero; secondData = IntPtr.Zero; dataLength = 0; thirdFlag = false; fourthFlag = false;

		if (result == null)
			return StringTable.anny(1402657216);
		if (!result.StartsWith(StringTable.anny(1402656874), StringComparison.Ordinal))
			return result;
		// Nine characters is the minimum that holds the four flags and the separator that follows
		// them.
		if (result.Length < 9)
			return StringTable.anny(1402657216);

		int pos = 3;
		if (result[pos] == '1')
			firstFlag = true;
		else if (result[pos] != '0')
			return StringTable.anny(1402657216);
		++pos;
		if (result[pos] == '1')
			secondFlag = true;
		else if (result[pos] != '0')
			return StringTable.anny(1402657216);
		++pos;
		if (result[pos] == '1')
			thirdFlag = true;
		else if (result[pos] != '0')
			return StringTable.anny(1402657216);
		++pos;
		if (result[pos] == '1')
			fourthFlag = true;
		else if (result[pos] != '0')
			return StringTable.anny(1402657216);

		// As in ParseImageResult, the characters between the flags and the next space are skipped.
		int space = result.IndexOf(' ', ++pos);
		if (space < pos || space + 1 >= result.Length)
			return StringTable.anny(1402657216);
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space < pos || space + 1 >= result.Length || !AtomText.sai(result.Substring(pos, space - pos), out outWidth))
			return StringTable.anny(1402657216);
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space < pos || space + 1 >= result.Length || !AtomText.sai(result.Substring(pos, space - pos), out outHeight))
			return StringTable.anny(1402657216);
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= result.Length || !AtomText.sbg(result, pos, space - pos, out firstData))
			return StringTable.anny(1402657216);
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos || space + 1 >= result.Length || !AtomText.sbg(result, pos, space - pos, out secondData))
			return StringTable.anny(1402657216);
		pos = space + 1;
		space = result.IndexOf(' ', pos);
		if (space <= pos)
			space = result.Length;
		if (!AtomText.sai(result.Substring(pos, space - pos), out dataLength))
			return StringTable.anny(1402657216);

		return null;
	}
	/// <summary>
	/// Sends the rectangle as two corners; for example, x 10, y 20, width 100, height 50 sends 10,
	/// 20, 110, 70, formatted with the invariant number format.
	/// </summary>
	static public void DrawRectangle(NativeHandle2 handle, double x, double y, double width, double height)
	{
		handle.acef((int)CommandNames.aiim, 0, string.Format(NumberFormatInfo.InvariantInfo, StringTable.anny(1402682240), new object[]{
			x,
			y,
			x + width,
			y + height
		}));
	}

	/// <summary>
	/// Returns four corners as (x,y) pairs in the order top-left, top-right, bottom-left,
	/// bottom-right, and writes the moved edges back through the ref parameters. Nothing is rotated
	/// unless Horizontal is set, and the angle is forced to 0 unless Vertical is also set.
	/// </summary>
	static public double[] GetRotatedCorners(ref double left, ref double bottom, ref double right, ref double top, int angle, RotationMode mode, DrawFlags flags)
	{
		if ((flags & DrawFlags.Horizontal) != 0)
		{
			if ((flags & DrawFlags.Vertical) == 0)
				angle = 0;

			double shiftX, shiftY;
			// C# remainder keeps the sign, so 450 becomes 90 and -90 stays -90; both signs are
			// therefore tested.
			int turn = angle % 360;
			// For 90 degrees the box pivots on its left edge. For example, left 0, bottom 0, right
			// 200, top 100 becomes right 100, top 0, bottom -200, so without adjustment the
			// corners are (0,0), (100,0), (0,-200) and (100,-200).
			if (turn == 90 || turn == -270)
			{
				shiftX = top - bottom;
				shiftY = right - left;
				right = left + shiftX;
				top = bottom;
				bottom = bottom - shiftY;
				// The adjustment scales both shifts by the old width; for FlateDefault with width
				// 200, shiftX is 47.14 and shiftY is 59.64, moving every corner right and down.
				if ((flags & DrawFlags.AdjustCCITTArtifacts) != 0)
				{
					switch (mode)
					{
						case RotationMode.FlateDefault:
						shiftX = shiftY * 2357d / 10000d;
						shiftY = shiftY * 2982d / 10000d;
						break;
						case RotationMode.LZWDefault:
						case RotationMode.CCITTFax:
						shiftX = shiftY * 2357d / 10000d;
						shiftY = shiftY * 3607d / 10000d;
						break;
						case RotationMode.RunLengthDefault:
						shiftX = shiftY * 2357d / 10000d;
						shiftY = shiftY * 2482d / 10000d + 1d;
						break;
						default:
						shiftX = 0;
						shiftY = 0;
						break;
					}
				}
				else
				{
					shiftX = 0;
					shiftY = 0;
				}
				return new double[]{
					left + shiftX, top - shiftY,
					right + shiftX, top - shiftY,
					left + shiftX, bottom - shiftY,
					right + shiftX, bottom - shiftY
				};
			}
			else if (turn == 270 || turn == -90)
			{
				// For 270 degrees the box starts at the old right edge. For example, 0,0,200,100
				// becomes left 200, right 300, bottom -100, with top still at 100.
				shiftX = top - bottom;
				shiftY = right - left;
				left = right;
				right = right + shiftX;
				bottom = top - shiftY;
				if ((flags & DrawFlags.AdjustCCITTArtifacts) != 0)
				{
					switch (mode)
					{
						case RotationMode.FlateDefault:
						shiftX = shiftY * 2982d / 10000d;
						shiftY = shiftY * 2357d / 10000d;
						break;
						case RotationMode.LZWDefault:
						case RotationMode.CCITTFax:
						shiftX = shiftY * 3607d / 10000d;
						shiftY = shiftY * 2357d / 10000d;
						break;
						case RotationMode.RunLengthDefault:
						shiftX = shiftY * 2357d / 10000d + 1d;
						shiftY = shiftY * 2482d / 10000d;
						break;
						default:
						shiftX = 0;
						shiftY = 0;
						break;
					}
				}
				else
				{
					shiftX = 0;
					shiftY = 0;
				}
				return new double[]{
					left + shiftX, top + shiftY,
					right + shiftX, top + shiftY,
					left + shiftX, bottom + shiftY,
					right + shiftX, bottom + shiftY
				};
			}
			else if (turn == 180 || turn == -180)
			{
				// For 180 degrees the box moves right by its width and down by its height; for
				// example, 0,0,200,100 becomes left 200, right 400, top 0, bottom -100.
				shiftX = right - left;
				shiftY = top - bottom;
				left = right;
				right = right + shiftX;
				top = bottom;
				bottom = bottom - shiftY;
				if ((flags & DrawFlags.AdjustCCITTArtifacts) != 0)
				{
					switch (mode)
					{
						case RotationMode.FlateDefault:
						shiftX = shiftY * 5339d / 10000d;
						shiftY /= 16d;
						break;
						case RotationMode.LZWDefault:
						case RotationMode.CCITTFax:
						shiftX = shiftY * 5964d / 10000d;
						shiftY /= 8d;
						break;
						case RotationMode.RunLengthDefault:
						shiftX = shiftY * 4839d / 10000d + 1d;
						shiftY = 1d;
						break;
						default:
						shiftX = 0;
						shiftY = 0;
						break;
					}
				}
				else
				{
					shiftX = 0;
					shiftY = 0;
				}
				return new double[]{
					left + shiftX, top - shiftY,
					right + shiftX, top - shiftY,
					left + shiftX, bottom - shiftY,
					right + shiftX, bottom - shiftY
				};
			}
			else if ((flags & DrawFlags.AdjustCCITTArtifacts) != 0 && mode == RotationMode.RunLengthDefault)
			{
				// At other angles with the adjustment and RunLengthDefault, corners move left by
				// one eightieth of the height; for example, a height of 80 moves them by 1.
				shiftX = (top - bottom) / 80;
				return new double[]{
					left - shiftX, top,
					right - shiftX, top,
					left - shiftX, bottom,
					right - shiftX, bottom
				};
			}
		}

		// Without any applicable branch the corners come straight from the (possibly updated)
		// edges.
		return new[]{
			left, top,
			right, top,
			left, bottom,
			right, bottom
		};
	}

	/// <summary>
	/// Carries the state that ReadAtomRecords needs across native callbacks during
	/// ParseNamedIntPairs.
	/// </summary>
	sealed private class AtomListContext<T0, T1>
		where T0 : AtomBase<Atom2>
		where T1 : AtomBase<Atom2>, IList<T0>
	{
		public bool UseArrayAtoms;
		public int PtrSize;
		public List<NamedValue<string, int>> Entries;
		public int IntSize;
		public IList<T0> Atoms;

		/// <summary>
		/// Appends the batch of name/value records from the block. On the list path it also writes
		/// atom handles into the pointer table that native code requested, following the same batch
		/// handshake as the WriteAtomArray callback.
		/// </summary>
		internal void ReadAtomRecords(AtomContext context, IntPtr data)
		{
			// The alba() check applies only on the list path; array-atom searches always read the
			// records.
			if (data == IntPtr.Zero || (!UseArrayAtoms && context.alba()))
				return;

			int i, n;
			// The record count sits at offset 2*PtrSize and the record table pointer at PtrSize; a
			// null table cancels the batch.
			int c = MemoryHelper.mof(data, PtrSize * 2);
			//fetch strings
			if (c > 0)
			{
				IntPtr bases = MemoryHelper.moi(data, PtrSize);
				if (bases == IntPtr.Zero)
					c = 0;
				IntPtr x;
				for (i = 0; i < c; ++i)
				{
					// Each record is a name pointer followed by a pointer-sized value; for
					// example, with PtrSize 8, record 1 has its name at 16 and its value at 24.
					int nameOffset = (i * PtrSize) * 2,
						valueOffset = nameOffset + PtrSize;
					x = MemoryHelper.moi(bases, nameOffset);
					string name = AtomText.saz(x);
					x = MemoryHelper.moi(bases, valueOffset);
					// On 64-bit processes IntPtr.ToInt32 throws OverflowException when the value
					// does not fit in an int.
					int value = x.ToInt32();
					Entries.Add(new NamedValue<string, int>(ref name, ref value));
				}
			}
			// Array atoms never take the handle-request step; on the list path the requested count
			// sits at 3*PtrSize + 2*IntSize.
			n = UseArrayAtoms ? 0 : MemoryHelper.mof(data, PtrSize * 3 + IntSize * 2);
			if (n <= 0)
				return;
			IntPtr bi = MemoryHelper.moi(data, PtrSize * 2 + IntSize);
			int org = MemoryHelper.mof(data, PtrSize * 3 + IntSize);
			if (bi == IntPtr.Zero || org < 0 || org >= Atoms.Count)
				return;
			// Copies handles starting at index org, stopping at the end of the list.
			for (i = 0, c = 0; i < n && org + i < Atoms.Count; ++i, c += PtrSize)
				MemoryHelper.mop(bi, c, Atoms[org + i].NPtr.GetHandle());
			MemoryHelper.mop(data, PtrSize * 2, IntPtr.Zero);
			// Writes back the smaller count when the list ended before the request was met.
			if (i != n)
				MemoryHelper.mol(data, PtrSize * 3 + IntSize * 2, i);
			ObjectStore.ejc(context, data);
		}
	}
	/// <summary>
	/// Keeps one instance per LanguageType value, each caching four char maps and the identity code
	/// range found in each.
	/// </summary>
	sealed internal class LanguageCharMap
	{
		static List<LanguageCharMap> instances = new List<LanguageCharMap>();
		/// <summary>
		/// Instances are added in Enum.GetValues order, which ForLanguage relies on by indexing
		/// with (int)language, so enum values must run 0, 1, 2 and so on.
		/// </summary>
		static LanguageCharMap()
		{
			foreach (object val in Enum.GetValues(typeof(LanguageType)))
			{
				LanguageCharMap ps = new LanguageCharMap();
				ps.language = (LanguageType)val;
				instances.Add(ps);
			}
		}

		/// <summary>
		/// Indexed by variant*2 + fromCurrent; for example, variant true with fromCurrent false
		/// uses slot 2.
		/// </summary>
		IDictionary<char, char>[] maps = new IDictionary<char, char>[4];
		CharRange[] ranges = new CharRange[4];

		LanguageType language;

		public static LanguageCharMap ForLanguage(LanguageType language)
		{
			return instances[(int)language];
		}

		public IDictionary<char, char> GetCharMap(bool variant, bool fromCurrent)
		{
			// The map is built on first request and stored in the array, so later calls skip the
			// native lookup.
			int c = (variant ? 1 : 0) * 2 + (fromCurrent ? 1 : 0);
			if (maps[c] == null)
			{
				maps[c] = ImageGlueUtilities.GetCharEncodingMap(language.ToString(), variant, fromCurrent);
				int i;
				bool found = false;
				// Finds the first run of codes that map to themselves, starting at the lowest such
				// code. For example, identity mappings from 32 to 126 followed by a differing 127
				// give Start 32 and End 126; with no identity code the range stays 0,0.
				for (i = 0; i < maps[c].Count + 1; ++i)
				{
					bool identical;
					char mapped;
					identical = maps[c].TryGetValue((char)i, out mapped) && i == mapped;
					if (identical && !found)
					{
						ranges[c].Start = i;
						ranges[c].End = i;
						found = true;
					}
					else if (!identical & found)
					{
						ranges[c].End = i - 1;
						break;
					}
				}
			}
			return maps[c];
		}
		/// <summary>
		/// Makes sure the map for this slot has been built, because the range is computed only as a
		/// side effect of GetCharMap.
		/// </summary>
		public CharRange GetCharRange(bool variant, bool fromCurrent)
		{
			int c = (variant ? 1 : 0) * 2 + (fromCurrent ? 1 : 0);
			if (maps[c] == null)
				GetCharMap(variant, fromCurrent);
			return ranges[c];
		}

		/// <summary>
		/// Inclusive bounds of the identity run found by GetCharMap.
		/// </summary>
		internal struct CharRange
		{
			public int Start;
			public int End;
		}
	}
	sealed private class AtomListState<T0, T1>
		where T0 : AtomBase<Atom2>
		where T1 : AtomBase<Atom2>, IList<T0>
	{
		public int Position;
		public int Length;
		public IList<T0> Source;
	}
}
