/*
 * Holds four 64-bit flag words for a node and checks them against limits that are read once from
 * native validation. Flag handles set or clear bits in the first three words. It also keeps font
 * family and style lists that the caller supplies. It hands out a source object only after a
 * license check passes; CreateSourceHolder must run first, or GetSource returns null from the
 * default struct.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd;
using WebAlvetor.ImageGlue.Internal;

internal abstract class FeatureSetBase : Node
{
	/// <summary>
	/// Shared by every instance: the limits below load at most once per process, on the first
	/// AreFlagsAllowed call that finds a nonzero flag.
	/// </summary>
	private static bool limitsLoaded;

	private static long allowedFlags1;

	private static long allowedFlags2;

	private static long allowedFlags3;

	protected long flags1;

	protected long flags2;

	protected long flags3;

	protected long flags4;

	private WrappedSource source;

	private List<string> families;

	private List<string> styles;

	public FeatureSetBase(Document3 document) : base(document)
	{
	}

	public void CreateSourceHolder()
	{
		source = new WrappedSource(this);
	}

	[SpecialName]
	public override long __nf2fde234e22424fedf83d5ec()
	{
		return flags1;
	}

	[SpecialName]
	public override long GetFlags2()
	{
		return flags2;
	}

	[SpecialName]
	public override long GetFlags3()
	{
		return flags3;
	}

	[SpecialName]
	public override long GetFlags4()
	{
		return flags4;
	}

	public bool AreFlagsAllowed()
	{
		if(!limitsLoaded)
		{
			// All-zero flags pass without touching native code, so the limits stay unloaded until
			// some instance has a bit set.
			if(flags1 == 0 && flags2 == 0 && flags3 == 0 && flags4 == 0)
			{
				return true;
			}
			long[] limits = new long[3];
			int count = NativeValidation.GetConformityFlag(FlagHandle.ni5011fcd1134c1b20e64298d769173400fd35858d(), limits, limits.Length);
			// Limit words that the native call does not fill stay 0, so any set bit in such a word
			// fails the check below.
			if(count > 0)
			{
				allowedFlags1 = limits[0];
			}
			if(count > 1)
			{
				allowedFlags2 = limits[1];
			}
			if(count > 2)
			{
				allowedFlags3 = limits[2];
			}
			limitsLoaded = true;
		}
		// flags4 has no limit word, and masking with ~0L keeps every bit, so flags4 passes only
		// when it is zero.
		return (flags1 & ~allowedFlags1) == 0 && (flags2 & ~allowedFlags2) == 0 && (flags3 & ~allowedFlags3) == 0 && (flags4 & ~0L) == 0;
	}

	public List<string> GetFamilies()
	{
		return families;
	}

	public void SetFamilies(List<string> value)
	{
		families = value;
	}

	public List<string> GetStyles()
	{
		return styles;
	}

	public void SetStyles(List<string> value)
	{
		styles = value;
	}

	public void SetFlags(FlagHandle handle, bool enable)
	{
		long[] values = new long[3];
		int count = NativeValidation.GetConformityFlag(handle, values, values.Length);
		// A count of zero leaves all flags untouched, and a count of 2 updates flags1 and flags2
		// only; flags4 is never changed here.
		if(count <= 0)
		{
			return;
		}
		if(enable)
		{
			flags1 |= values[0];
		}
		else
		{
			flags1 &= ~values[0];
		}
		if(count <= 1)
		{
			return;
		}
		if(enable)
		{
			flags2 |= values[1];
		}
		else
		{
			flags2 &= ~values[1];
		}
		if(count <= 2)
		{
			return;
		}
		if(enable)
		{
			flags3 |= values[2];
		}
		else
		{
			flags3 &= ~values[2];
		}
	}

	[SpecialName]
	public override dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd GetSource()
	{
		// Throws when the license check fails, before the source is read.
		EnsureLicensed();
		return source.Source;
	}

	private void AppendFamily(string name)
	{
		// families is null until SetFamilies supplies a list, and the setter stores the caller's
		// list itself, so additions appear in that list.
		families.Add(name);
	}

	private void AppendStyle(string name)
	{
		styles.Add(name);
	}

	public override void AddFamily(string name)
	{
		AppendFamily(name);
	}

	public override void AddStyle(string name)
	{
		AppendStyle(name);
	}

	private static void EnsureLicensed()
	{
		if(!LicenseCheck.afhu())
		{
			throw IGException.Create(StringTable.adwg(1990290234));
		}
	}

	[StructLayout(LayoutKind.Auto)]
	private struct WrappedSource
	{
		public readonly dje_zFSEDBSPD_ejd Source;

		public WrappedSource(Node node)
		{
			Source = new dje_zFSEDBSPD_ejd(node.wgu);
		}
	}
}
