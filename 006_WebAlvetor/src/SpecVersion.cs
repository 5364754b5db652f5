/*
 * Wraps a VersionNumber that can carry a conformance level inside its build field, and compares
 * versions with that level taken into account. A level-tagged build has bit 30 set and bit 31
 * clear, so a plain build of -1 is never mistaken for a level. ResolveLevel folds the PdfA1, PdfA2
 * and PdfA3 variants to PdfA1b, PdfA2b and PdfA3b; the comparison methods use that result and
 * otherwise compare the version with any level tag replaced by build -1.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct SpecVersion
{
	private const int LevelFlag = 0x40000000;
	private const int MarkerMask = unchecked((int)0xC0000000);

	private VersionNumber _version;

	public SpecVersion(int major, int minor, int build = -1)
	{
		_version = new VersionNumber(major, minor, build);
	}

	public SpecVersion(VersionNumber version)
	{
		_version = version;
	}

	private SpecVersion(int major, int minor, ActionKind level)
	{
		// Example: a level of PdfA2u is stored as its enum value OR 0x40000000, keeping major and
		// minor.
		_version = new VersionNumber(major, minor, (int)level | LevelFlag);
	}

	public SpecVersion WithLevel(ActionKind level)
	{
		return new SpecVersion(_version.major, _version.minor, level);
	}

	public ActionKind ResolveLevel(ActionKind level)
	{
		// A result other than None needs the stored level and the requested one to fall in the
		// same family: PdfA2u stored with PdfA2a requested gives PdfA2b, while PdfA1b requested
		// gives None.
		if (level == ActionKind.None || (_version.build & MarkerMask) != LevelFlag)
			return ActionKind.None;
		switch ((ActionKind)(_version.build & ~LevelFlag))
		{
			case ActionKind.PdfA1b:
			case ActionKind.PdfA1a:
				if (level == ActionKind.PdfA1b || level == ActionKind.PdfA1a)
					return ActionKind.PdfA1b;
				break;
			case ActionKind.PdfA2b:
			case ActionKind.PdfA2u:
			case ActionKind.PdfA2a:
				if (level == ActionKind.PdfA2b || level == ActionKind.PdfA2u || level == ActionKind.PdfA2a)
					return ActionKind.PdfA2b;
				break;
			case ActionKind.PdfA3b:
			case ActionKind.PdfA3u:
			case ActionKind.PdfA3a:
				if (level == ActionKind.PdfA3b || level == ActionKind.PdfA3u || level == ActionKind.PdfA3a)
					return ActionKind.PdfA3b;
				break;
		}
		return ActionKind.None;
	}

	public bool NeedsUpgrade(ActionKind level, VersionNumber version)
	{
		return ResolveLevel(level) == ActionKind.None && EffectiveVersion() > version;
	}

	public bool NeedsUpgradeAgainst(ActionKind level, VersionNumber version)
	{
		return NeedsUpgrade(level, ClampToLevel(level, version));
	}

	public bool NeedsUpgrade(ActionKind level, SpecVersion other)
	{
		if (level == ActionKind.None)
			return EffectiveVersion() > other.EffectiveVersion();
		// With a level given, this version needs an upgrade only if it does not satisfy the level
		// and either the other does or this one is newer.
		return ResolveLevel(level) == ActionKind.None && (other.ResolveLevel(level) != ActionKind.None || EffectiveVersion() > other.EffectiveVersion());
	}

	public bool IsNewerThan(ActionKind level, SpecVersion other)
	{
		if (level == ActionKind.None)
			return EffectiveVersion() > other.EffectiveVersion();
		ActionKind mine = ResolveLevel(level);
		ActionKind theirs = other.ResolveLevel(level);
		if (mine == theirs)
			return EffectiveVersion() > other.EffectiveVersion();
		// When just one side meets the level, the one that does not counts as newer.
		return mine == ActionKind.None;
	}

	public bool EqualsVersion(SpecVersion other)
	{
		if (_version.major != other._version.major || _version.minor != other._version.minor)
			return false;
		if (_version.build == other._version.build)
			return true;
		// Level tags count as build -1 here, so a tagged 1.4 equals a plain 1.4 with build -1.
		int mine = (_version.build & MarkerMask) == LevelFlag ? -1 : _version.build;
		int theirs = (other._version.build & MarkerMask) == LevelFlag ? -1 : other._version.build;
		return mine == theirs;
	}

	private VersionNumber EffectiveVersion()
	{
		if ((_version.build & MarkerMask) != LevelFlag)
			return _version;
		return new VersionNumber(_version.major, _version.minor, -1);
	}

	public string ToDisplayString(ActionKind level, bool full)
	{
		switch (ResolveLevel(level))
		{
			case ActionKind.PdfA1b:
				return ManifestStrings.ResolveString(-42206319);
			case ActionKind.PdfA2b:
				return ManifestStrings.ResolveString(-42206237);
			case ActionKind.PdfA3b:
				return ManifestStrings.ResolveString(-42206211);
			default:
				return EffectiveVersion().Format(full);
		}
	}

	public static VersionNumber ClampToLevel(ActionKind level, VersionNumber version)
	{
		VersionNumber limit;
		switch (level)
		{
			case ActionKind.None:
				return version;
			case ActionKind.PdfA1b:
			case ActionKind.PdfA1a:
				limit = new VersionNumber(1, 4, -1);
				break;
			case ActionKind.PdfA2b:
			case ActionKind.PdfA2u:
			case ActionKind.PdfA2a:
				limit = new VersionNumber(1, 7, 5);
				break;
			case ActionKind.PdfA3b:
			case ActionKind.PdfA3u:
			case ActionKind.PdfA3a:
				limit = new VersionNumber(1, 7, 5);
				break;
			default:
				return version;
		}
		// Example: a PdfA1a level caps 1.7 at 1.4, while 1.3 passes through unchanged.
		return limit >= version ? version : limit;
	}
}
