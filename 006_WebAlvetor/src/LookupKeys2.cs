/// <summary>
/// Holds 111 integer keys, each made by resolving a stored string and converting it with
/// Utilities.ToFourCC. All are static readonly and computed once, in declaration order, before the
/// class is first used, so every key stays fixed for the life of the process. Callers compare or
/// pass these ints, not the strings behind them.
/// </summary>
internal static class LookupKeys2
{
	/// <summary>
	/// If resolving or converting any one string throws, the type initializer fails and every later
	/// use of LookupKeys2 throws TypeInitializationException.
	/// </summary>
	public static readonly int LookupKey001 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421128));

	public static readonly int LookupKey002 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421129));

	public static readonly int LookupKey003 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421182));

	public static readonly int LookupKey004 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421159));

	public static readonly int LookupKey005 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243464));

	public static readonly int LookupKey006 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421164));

	public static readonly int LookupKey007 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421085));

	public static readonly int LookupKey008 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421058));

	public static readonly int LookupKey009 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421067));

	public static readonly int LookupKey010 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42043153));

	public static readonly int LookupKey011 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027522));

	public static readonly int LookupKey012 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421120));

	public static readonly int LookupKey013 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421089));

	public static readonly int LookupKey014 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421014));

	public static readonly int LookupKey015 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421023));

	public static readonly int LookupKey016 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420996));

	public static readonly int LookupKey017 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421045));

	public static readonly int LookupKey018 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421050));

	public static readonly int LookupKey019 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42421027));

	public static readonly int LookupKey020 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420952));

	public static readonly int LookupKey021 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42293808));

	public static readonly int LookupKey022 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420953));

	public static readonly int LookupKey023 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420942));

	public static readonly int LookupKey024 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420983));

	public static readonly int LookupKey025 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420988));

	public static readonly int LookupKey026 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420973));

	public static readonly int LookupKey027 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420882));

	public static readonly int LookupKey028 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420891));

	public static readonly int LookupKey029 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420880));

	public static readonly int LookupKey030 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420913));

	public static readonly int LookupKey031 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42242576));

	public static readonly int LookupKey032 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420902));

	public static readonly int LookupKey033 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243518));

	public static readonly int LookupKey034 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420911));

	public static readonly int LookupKey035 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42042284));

	public static readonly int LookupKey036 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420820));

	public static readonly int LookupKey037 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420805));

	public static readonly int LookupKey038 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420810));

	public static readonly int LookupKey039 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420851));

	public static readonly int LookupKey040 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420840));

	public static readonly int LookupKey041 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420841));

	public static readonly int LookupKey042 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420766));

	public static readonly int LookupKey043 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420743));

	public static readonly int LookupKey044 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420748));

	public static readonly int LookupKey045 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420797));

	public static readonly int LookupKey046 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298055));

	public static readonly int LookupKey047 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42056922));

	public static readonly int LookupKey048 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420770));

	public static readonly int LookupKey049 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42420779));

	public static readonly int LookupKey050 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431968));

	public static readonly int LookupKey051 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431937));

	public static readonly int LookupKey052 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431990));

	public static readonly int LookupKey053 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42056917));

	public static readonly int LookupKey054 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431999));

	public static readonly int LookupKey055 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431972));

	public static readonly int LookupKey056 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431893));

	public static readonly int LookupKey057 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431898));

	public static readonly int LookupKey058 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431875));

	public static readonly int LookupKey059 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431928));

	public static readonly int LookupKey060 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431929));

	public static readonly int LookupKey061 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431918));

	public static readonly int LookupKey062 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431831));

	public static readonly int LookupKey063 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431836));

	public static readonly int LookupKey064 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431821));

	public static readonly int LookupKey065 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431858));

	public static readonly int LookupKey066 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431867));

	public static readonly int LookupKey067 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431856));

	public static readonly int LookupKey068 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431761));

	public static readonly int LookupKey069 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431750));

	public static readonly int LookupKey070 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431759));

	public static readonly int LookupKey071 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431796));

	public static readonly int LookupKey072 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431781));

	public static readonly int LookupKey073 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431786));

	public static readonly int LookupKey074 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431699));

	public static readonly int LookupKey075 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244033));

	public static readonly int LookupKey076 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431688));

	public static readonly int LookupKey077 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431689));

	public static readonly int LookupKey078 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243557));

	public static readonly int LookupKey079 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431742));

	public static readonly int LookupKey080 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431719));

	public static readonly int LookupKey081 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431724));

	public static readonly int LookupKey082 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431645));

	public static readonly int LookupKey083 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431618));

	public static readonly int LookupKey084 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431627));

	public static readonly int LookupKey085 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431680));

	public static readonly int LookupKey086 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431649));

	public static readonly int LookupKey087 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431574));

	public static readonly int LookupKey088 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431583));

	public static readonly int LookupKey089 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431556));

	public static readonly int LookupKey090 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42291818));

	public static readonly int LookupKey091 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431605));

	public static readonly int LookupKey092 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431610));

	public static readonly int LookupKey093 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431587));

	public static readonly int LookupKey094 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297915));

	public static readonly int LookupKey095 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431512));

	public static readonly int LookupKey096 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431513));

	public static readonly int LookupKey097 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431502));

	public static readonly int LookupKey098 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431543));

	public static readonly int LookupKey099 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431548));

	public static readonly int LookupKey100 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42431533));

	public static readonly int LookupKey101 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432466));

	public static readonly int LookupKey102 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432475));

	public static readonly int LookupKey103 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432464));

	public static readonly int LookupKey104 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432497));

	public static readonly int LookupKey105 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432486));

	public static readonly int LookupKey106 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432495));

	public static readonly int LookupKey107 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432404));

	public static readonly int LookupKey108 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432389));

	public static readonly int LookupKey109 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432394));

	public static readonly int LookupKey110 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432435));

	public static readonly int LookupKey111 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42432424));
}
