/// <summary>
/// Holds two independent bits in one byte, a play flag and a scene-bias flag, and exposes the whole
/// byte through GetRaw and SetRaw for storage.
/// </summary>
internal struct PlaybackFlags
{
    private PlaybackFlags.PlaybackFlag bits;

    private void SetFlag(PlaybackFlags.PlaybackFlag flag, bool value)
    {
        if (value)
        {
            bits |= flag;
            return;
        }
        // Clearing ANDs with the flag's complement, cast back to a byte.
        bits = (PlaybackFlags.PlaybackFlag)((byte)((byte)bits & (byte)~(byte)flag));
    }

    public override string ToString()
    {
        return bits.ToString();
    }

    public byte GetRaw()
    {
        return (byte)bits;
    }

    /// <summary>
    /// Any byte is accepted, and bits other than 1 and 2 are kept; ToString then prints the plain
    /// number, so raw 5 shows as "5".
    /// </summary>
    public void SetRaw(byte value)
    {
        bits = (PlaybackFlags.PlaybackFlag)value;
    }

    public bool IsPlaying()
    {
        return (bits & PlaybackFlags.PlaybackFlag.Play) != 0;
    }

    public void SetPlaying(bool value)
    {
        SetFlag(PlaybackFlags.PlaybackFlag.Play, value);
    }

    public bool HasSceneBias2()
    {
        return (bits & PlaybackFlags.PlaybackFlag.HasSceneBias) != 0;
    }

    public void SetSceneBias(bool value)
    {
        SetFlag(PlaybackFlags.PlaybackFlag.HasSceneBias, value);
    }

    [System.Flags]
    private enum PlaybackFlag : byte
    {
        Play = 1,
        HasSceneBias = 2,
    }
}
