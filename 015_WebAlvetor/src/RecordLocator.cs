/*
 * Holds a record's kind, offset, length and checksum. The values are set only through the
 * constructors and read back through getters, because the fields are private and have no setters.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct RecordLocator
{
	private ushort kind;
	private long offset;
	private uint length;
	private uint checksum;
	/// <summary>
	/// Omitting the checksum stores 0 through the four-argument constructor.
	/// </summary>
	public RecordLocator(ushort kind,long offset,uint length):this(kind,offset,length,0)
	{
	}
	public RecordLocator(ushort kind,long offset,uint length, uint checksum)
	{
		this.kind=kind;
		this.offset=offset;
		this.length=length;
		this.checksum=checksum;
	}
	public ushort GetKind()
	{
		return kind;
	}
	public long GetOffset()
	{
		return offset;
	}
	public uint  GetLength()
	{
		return length;
	}
	public uint GetChecksum()
	{
		return checksum;
	}
}
