/*
 * Holds the file and network access configuration for a worker process. Most properties are views
 * onto the owning HtmlConverterSettings and its engine handle, not fields of this class; only the
 * rule list is stored here. The internal constructor seeds that list with a fixed sequence of path
 * rules followed by two network address ranges. Each rule type derives from AccessRule and
 * describes itself through ILabel, building its label from resolved strings and its own fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;

[Category("Settings")]
internal sealed partial class FileAccessSettings
{
	/// <summary>
	/// Owning settings object; IsEnabled, AccessMode and AccessLog all read and write through it,
	/// so it must be non-null before they are used.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlConverterSettings owner;

	/// <summary>
	/// Starts empty for each instance; the AccessRules setter can replace it with any list,
	/// including null.
	/// </summary>
	private List<FileAccessSettings.AccessRule> rules = new List<FileAccessSettings.AccessRule>();

	/// <summary>
	/// Leaves owner null, so IsEnabled, AccessMode and AccessLog throw NullReferenceException on an
	/// instance built this way.
	/// </summary>
	private FileAccessSettings()
	{
	}

	internal FileAccessSettings(HtmlConverterSettings owner)
	{
		this.owner = owner;
		// Seeds the default rules in a fixed order: seventeen Allow path rules, four Deny path
		// rules, five more Allow path rules, then two network ranges; every pattern and address
		// comes from ManifestStrings.
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42293872), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42293766), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388964), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388890), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388876), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388904), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388817), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388812), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388835), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388742), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388799), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388691), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388735), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388615), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388649), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388601), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42388491), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389468), PathAccessRule.PathAccessKind.Deny));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389491), PathAccessRule.PathAccessKind.Deny));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389398), PathAccessRule.PathAccessKind.Deny));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389389), PathAccessRule.PathAccessKind.Deny));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389416), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389338), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389366), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389354), PathAccessRule.PathAccessKind.Allow));
		this.AccessRules.Add(new PathAccessRule(ManifestStrings.ResolveString(-42389264), PathAccessRule.PathAccessKind.Allow));
		// Both ends of each range go through IPAddress.Parse, which throws FormatException on a
		// malformed string, and the NetworkAccessRule constructor then checks the range order, so
		// one bad entry fails this whole constructor.
		this.AccessRules.Add(new NetworkAccessRule(IPAddress.Parse(ManifestStrings.ResolveString(-42389311)), IPAddress.Parse(ManifestStrings.ResolveString(-42389293)), NetworkAccessRule.NetworkAccessKind.Allow));
		this.AccessRules.Add(new NetworkAccessRule(IPAddress.Parse(ManifestStrings.ResolveString(-42389211)), IPAddress.Parse(ManifestStrings.ResolveString(-42389225)), NetworkAccessRule.NetworkAccessKind.Allow));
	}

	/// <summary>
	/// A value indicating whether this instance is enabled.
	/// </summary>
	[Category("Settings")]
	[Description("Whether FireShield is enabled. Default is true.")]
	public bool IsEnabled
	{
		get
		{
			// Stored inverted: the owner's second flag holds the negation, so setting true here
			// writes false there and the reverse.
			return !this.owner.GetFlagTwo();
		}
		set
		{
			this.owner.SetFlagTwo(!value);
		}
	}

	/// <summary>
	/// Enforcement level of file access control for the worker process.
	/// </summary>
	[Category("Settings")]
	[Description("File access enforcement for the worker process.")]
	public FileAccessSettings.FileAccessMode AccessMode
	{
		get
		{
			// The enum casts keep the numeric value, so FileAccessMode and RuleBuilder.RuleAction
			// must keep matching numbers for each member or the mode read back will differ from
			// the one written.
			return (FileAccessSettings.FileAccessMode)this.owner.GetEngineHandle().Action;
		}
		set
		{
			this.owner.GetEngineHandle().Action = (RuleBuilder.RuleAction)value;
		}
	}

	/// <summary>
	/// The getter returns the live list, so adding to it changes this instance's rules directly;
	/// the setter swaps the reference without copying.
	/// </summary>
	[Category("Settings")]
	[Description("File access rules for the worker process.")]
	public List<FileAccessSettings.AccessRule> AccessRules
	{
		get
		{
			return this.rules;
		}
		set
		{
			this.rules = value;
		}
	}

	[Category("Settings")]
	[Description("File access log for the worker process.")]
	public string AccessLog
	{
		get
		{
			// The log setting is the engine handle's Name, so reads and writes go straight to that
			// object and nothing is kept here.
			return this.owner.GetEngineHandle().Name;
		}
		set
		{
			this.owner.GetEngineHandle().Name = value;
		}
	}

	/// <summary>
	/// Pairs a pattern with one of the four PathAccessKind values; built with the parameterless
	/// constructor, the pattern is null and the control is Allow, the enum's zero value.
	/// </summary>
	[Category("Settings")]
	internal class PathAccessRule : FileAccessSettings.AccessRule
	{
		private string pattern;
		private PathAccessRule.PathAccessKind control;

		[Category("Settings")]
		[Description("Path access rule constructor.")]
		public PathAccessRule()
		{
		}

		[Category("Settings")]
		[Description("Path access rule constructor.")]
		public PathAccessRule(string pattern, PathAccessRule.PathAccessKind control)
		{
			this.pattern = pattern;
			this.control = control;
		}

		[Category("Settings")]
		[Description("A pattern specifying a path that that should be the target of control.")]
		public string Pattern
		{
			get
			{
				return this.pattern;
			}
			set
			{
				this.pattern = value;
			}
		}

		[Category("Settings")]
		[Description("The type of control to exercise over the resource.")]
		public PathAccessRule.PathAccessKind Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
			}
		}

		private protected override string GetLabel()
		{
			// Label is prefix, pattern, separator, the control's enum name and suffix;
			// NetworkAccessRule uses the same separator and suffix strings, and a null pattern
			// adds nothing because string concatenation treats null as empty.
			return ManifestStrings.ResolveString(-42175545) + this.pattern + ManifestStrings.ResolveString(-42070574) + this.control.ToString() + ManifestStrings.ResolveString(-42045813);
		}

		[Category("Settings")]
		[Description("The type of access to allow to the resource.")]
		internal enum PathAccessKind
		{
			[Category("Settings")]
			[Description("Allow full access to the resource.")]
			Allow = 0,
			[Category("Settings")]
			[Description("Do not allow any access to the resource.")]
			Deny = 1,
			[Category("Settings")]
			[Description("Allow read only access to the resource.")]
			Read = 2,
			[Category("Settings")]
			[Description("Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.")]
			Mask = 3,
		}
	}

	/// <summary>
	/// Covers the address range from LowAddress to HighAddress with Allow or Deny.
	/// </summary>
	[Category("Settings")]
	internal sealed class NetworkAccessRule : FileAccessSettings.AccessRule
	{
		private IPAddress lowAddress;
		private IPAddress highAddress;
		private NetworkAccessRule.NetworkAccessKind control;

		/// <summary>
		/// Skips Validate, so a rule built here and filled through the setters is first checked
		/// when GetLabel runs.
		/// </summary>
		[Category("Settings")]
		[Description("Network access rule constructor.")]
		public NetworkAccessRule()
		{
		}

		[Category("Settings")]
		[Description("Network access rule constructor.")]
		public NetworkAccessRule(IPAddress lowAddress, IPAddress highAddress, NetworkAccessRule.NetworkAccessKind control)
		{
			this.lowAddress = lowAddress;
			this.highAddress = highAddress;
			this.control = control;
			// Rejects the range at construction when the low end compares above the high end.
			this.Validate();
		}

		/// <summary>
		/// The low address in a range specifying IP addresses to control.
		/// </summary>
		[Category("Settings")]
		[Description("The low address in a range specifying IP addresses to control.")]
		public IPAddress LowAddress
		{
			get
			{
				return this.lowAddress;
			}
			set
			{
				this.lowAddress = value;
			}
		}

		/// <summary>
		/// The high address in a range specifying IP addresses to control.
		/// </summary>
		[Category("Settings")]
		[Description("The low address in a range specifying IP addresses to control.")]
		public IPAddress HighAddress
		{
			get
			{
				return this.highAddress;
			}
			set
			{
				this.highAddress = value;
			}
		}

		[Category("Settings")]
		[Description("The type of control to exercise over the resource.")]
		public NetworkAccessRule.NetworkAccessKind Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
			}
		}

		/// <summary>
		/// Throws only when CompareIPAddresses returns 1; any exception from the comparison itself
		/// is caught and leaves num at 0, so the range then passes.
		/// </summary>
		private void Validate()
		{
			int num = 0;
			try
			{
				num = Utilities.CompareIPAddresses(this.lowAddress, this.highAddress);
			}
			catch (Exception)
			{
			}
			if (num == 1)
			{
				throw new Exception(ManifestStrings.ResolveString(-42385978));
			}
		}

		private protected override string GetLabel()
		{
			// Checked again here because the setters can change either end after construction, so
			// asking for the label of a range whose ends compare as 1 throws.
			this.Validate();
			// Both ends are formatted with Utilities.FormatIPv6 and joined by the same separator
			// that also comes before the control name.
			return ManifestStrings.ResolveString(-42176103) + Utilities.FormatIPv6(this.lowAddress) + ManifestStrings.ResolveString(-42070574) + Utilities.FormatIPv6(this.highAddress) + ManifestStrings.ResolveString(-42070574) + this.control.ToString() + ManifestStrings.ResolveString(-42045813);
		}

		[Category("Settings")]
		[Description("The type of access to allow to the resource.")]
		internal enum NetworkAccessKind
		{
			[Category("Settings")]
			[Description("Allow full access to the resource.")]
			Allow = 0,
			[Category("Settings")]
			[Description("Do not allow any access to the resource.")]
			Deny = 1,
		}
	}

	/// <summary>
	/// Carries only a pattern string and no control kind, so its label is just prefix, pattern and
	/// suffix.
	/// </summary>
	[Category("Settings")]
	internal sealed class PathRewriteRule : FileAccessSettings.AccessRule
	{
		private string pattern;

		[Category("Settings")]
		[Description("Path rewrite rule constructor.")]
		public PathRewriteRule()
		{
		}

		[Category("Settings")]
		[Description("Path rewrite rule constructor.")]
		public PathRewriteRule(string pattern)
		{
			this.pattern = pattern;
		}

		/// <summary>
		/// A case insensitive ECMAScript type RegEx used to process each file path.
		/// </summary>
		[Category("Settings")]
		[Description("A case insensitive ECMAScript type RegEx used to process each file path.")]
		public string Pattern
		{
			get
			{
				return this.pattern;
			}
			set
			{
				this.pattern = value;
			}
		}

		private protected override string GetLabel()
		{
			return ManifestStrings.ResolveString(-42176479) + this.pattern + ManifestStrings.ResolveString(-42045813);
		}
	}

	/// <summary>
	/// The base class that specifies an access rule.
	/// </summary>
	[Category("Settings")]
	internal abstract class AccessRule : ILabel
	{
		/// <summary>
		/// Derived classes supply the label; being private protected, it is reachable from outside
		/// the hierarchy only through the explicit ILabel implementation below.
		/// </summary>
		private protected abstract string GetLabel();

		[Category("Settings")]
		[Description("Default rule constructor.")]
		public AccessRule()
		{
		}

		string ILabel.GetLabel()
		{
			return this.GetLabel();
		}
	}

	/// <summary>
	/// Plain counters and times for one process with no behaviour; Tag is internal and hidden from
	/// the debugger, unlike the public counters.
	/// </summary>
	[Category("Settings")]
	internal sealed class ProcessStatistics
	{
		public int ThreadCount;
		public TimeSpan UserTime;
		public TimeSpan KernelTime;
		public int HandleCount;
		public int PageFaultCount;
		public long PeakWorkingSet;
		public long WorkingSet;
		public long PagedPoolUsage;
		public long NonPagedPoolUsage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal object Tag;
	}
}
