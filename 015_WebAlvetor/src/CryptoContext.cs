/*
 * Builds and caches key strings that embed formatted callback pointers from a lazily created
 * PinnedBufferSet and CipherState. WriteBlock hands blocks to the buffer set for the length of a
 * Document3.Execute call. ReadBlock sets a mode, runs Execute and takes the cipher state's output.
 * Both block methods reach the fields directly, so GetPrimaryKey must run before WriteBlock, and a
 * cipher-based key getter must run before ReadBlock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class CryptoContext
{
	#region Fields

	private CipherState _cipherState;
	private PinnedBufferSet _bufferSet;
	private string _primaryKey;
	private string _cipherKey;
	private string _headerKey;
	private string _trailerKey;
	private string _footerKey;
	public Canvas3.EncoderInfo Encoder;
	public Decoders.DecoderInfo Decoder;
	public Filters.FilterInfo Filter;

	#endregion Fields

	#region Constructors

	public CryptoContext()
	{
	}

	#endregion Constructors

	#region Methods

	private CipherState GetCipherState()
	{
		if (_cipherState == null)
			_cipherState = new CipherState();
		return _cipherState;
	}

	private PinnedBufferSet GetBufferSet()
	{
		if (_bufferSet == null)
			_bufferSet = new PinnedBufferSet();
		return _bufferSet;
	}

	public string GetPrimaryKey()
	{
		if (_primaryKey == null)
		{
			// Five parts are joined; the zero pointer and the callback pointer are formatted with
			// the same format string.
			_primaryKey = string.Concat(new string[] {
				StringTable.GetString(1990643825),
				IntPtr.Zero.ToString(StringTable.GetString(1990520510)),
				StringTable.GetString(1990522412),
				GetBufferSet().GetByteCallbackPointer().ToString(StringTable.GetString(1990520510)),
				StringTable.GetString(1990643847)
			});
		}
		return _primaryKey;
	}

	private string GetCipherKey()
	{
		if (_cipherKey == null)
		{
			_cipherKey = string.Concat(new string[] {
				StringTable.GetString(1990643861),
				IntPtr.Zero.ToString(StringTable.GetString(1990520510)),
				StringTable.GetString(1990522412),
				GetCipherState().GetCallbackPointer().ToString(StringTable.GetString(1990520510)),
				StringTable.GetString(1990643865)
			});
		}
		return _cipherKey;
	}

	public string GetHeaderKey()
	{
		if (_headerKey == null)
			_headerKey = StringTable.GetString(1990643900) + GetCipherKey();
		return _headerKey;
	}

	public string GetTrailerKey()
	{
		if (_trailerKey == null)
			_trailerKey = StringTable.GetString(1990643922) + GetCipherKey();
		return _trailerKey;
	}

	public string GetFooterKey()
	{
		if (_footerKey == null)
			_footerKey = StringTable.GetString(1990643954) + GetCipherKey();
		return _footerKey;
	}

	public void WriteBlock(Document3 document, int function, string name, int index, IList<ByteBlock<byte>> blocks)
	{
		try
		{
			// The blocks stay attached only for the Execute call; Release runs in finally even if
			// Execute throws.
			_bufferSet.byteItems = blocks;
			IFormatProvider provider = NumberFormatInfo.InvariantInfo;
			// The argument is the index and the block count joined by a separator in invariant
			// form; for example, index 3 with 2 blocks gives "3", then the separator, then "2".
			document.Execute(function, name, index.ToString(provider) + StringTable.GetString(1990522412) + blocks.Count.ToString(provider));
		}
		finally
		{
			_bufferSet.Release();
		}
	}

	public byte[] ReadBlock(Document3 document, int function, string name, int index, byte mode)
	{
		_cipherState.Mode = mode;
		document.Execute(function, name, index);
		_cipherState.Complete();
		byte[] result = _cipherState.Output;
		// The output field is cleared once the array is taken, so the context keeps no reference
		// to the returned bytes.
		_cipherState.Output = null;
		return result;
	}

	#endregion Methods
}
