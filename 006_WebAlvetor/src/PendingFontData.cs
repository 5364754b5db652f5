/*
 * Holds the inputs gathered for one font: a source, glyph handles, indices, settings, a
 * compression flag and raw data, exposed through getters.
 */
using System;

internal sealed class PendingFontData : IDisposable
{
	private NativeTextRun.ColorSpace2 _source;
	private NativeGlyphHandle[] _glyphs;
	private int[] _indices;
	private XRect2 _settings;
	private bool _compressed;
	private byte[] _data;

	internal PendingFontData(NativeTextRun.ColorSpace2 source, NativeGlyphHandle[] glyphs, int[] indices, XRect2 settings, bool compressed, byte[] data)
	{
		_source = source;
		_glyphs = glyphs;
		_indices = indices;
		_settings = settings;
		_compressed = compressed;
		_data = data;
	}

	/// <summary>
	/// Only the settings object is disposed, and only when present; nothing else is released here.
	/// </summary>
	public void Dispose()
	{
		if (GetSettings() != null)
			GetSettings().Dispose();
	}

	public NativeTextRun.ColorSpace2 GetSource()
	{
		return _source;
	}

	public NativeGlyphHandle[] GetGlyphs()
	{
		return _glyphs;
	}

	public int[] GetIndices()
	{
		return _indices;
	}

	public XRect2 GetSettings()
	{
		return _settings;
	}

	public bool IsCompressed()
	{
		return _compressed;
	}

	public byte[] GetData()
	{
		return _data;
	}
}
