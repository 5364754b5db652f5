internal static partial class LookupKeys3
{
	/// <summary>
	/// Every key here is built the same way: ManifestStrings.ResolveString turns the integer id
	/// into a string, and Utilities.ToFourCC turns that string into the stored int. The id is the
	/// only input that differs between fields. The initializers in this declaration run in textual
	/// order, no later than the first read of any key, so reading one key computes them all. An
	/// exception from either helper for any single id then fails the type initializer, and every
	/// later read of any key throws TypeInitializationException.
	/// </summary>
	public static readonly int LookupKey001 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298214));

	public static readonly int LookupKey002 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298223));

	public static readonly int LookupKey003 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298132));

	public static readonly int LookupKey004 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298117));

	/// <summary>
	/// LookupKey005 takes an id from outside the run of nearby ids its neighbours use, but its
	/// value still depends only on what ResolveString returns for that id.
	/// </summary>
	public static readonly int LookupKey005 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027760));

	public static readonly int LookupKey006 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298122));

	public static readonly int LookupKey007 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298163));

	public static readonly int LookupKey008 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298152));

	public static readonly int LookupKey009 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298153));

	/// <summary>
	/// LookupKey010 also uses an id outside the surrounding run and is built the same way as the
	/// others.
	/// </summary>
	public static readonly int LookupKey010 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038711));

	public static readonly int LookupKey011 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298078));

	public static readonly int LookupKey012 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298055));

	/// <summary>
	/// LookupKey013 resolves the same id as LookupKey021, so both keys are built from the same
	/// input string.
	/// </summary>
	public static readonly int LookupKey013 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298060));

	public static readonly int LookupKey014 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298109));

	public static readonly int LookupKey015 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298082));

	public static readonly int LookupKey016 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298091));

	public static readonly int LookupKey017 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298016));

	public static readonly int LookupKey018 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297985));

	public static readonly int LookupKey019 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298038));

	public static readonly int LookupKey020 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298047));

	/// <summary>
	/// Shares its id with LookupKey013, so editing either id is what would make the two keys come
	/// from different strings.
	/// </summary>
	public static readonly int LookupKey021 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298060));

	public static readonly int LookupKey022 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42298020));

	public static readonly int LookupKey023 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297941));

	public static readonly int LookupKey024 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297946));

	public static readonly int LookupKey025 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297923));

	public static readonly int LookupKey026 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297976));

	public static readonly int LookupKey027 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297977));

	public static readonly int LookupKey028 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297966));

	public static readonly int LookupKey029 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297879));

	public static readonly int LookupKey030 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297884));

	public static readonly int LookupKey031 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297869));

	public static readonly int LookupKey032 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297906));

	public static readonly int LookupKey033 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297915));

	public static readonly int LookupKey034 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42297904));

	/// <summary>
	/// From LookupKey035 onward the ids move to a second numeric run, and the helpers are called
	/// exactly as before.
	/// </summary>
	public static readonly int LookupKey035 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243537));

	public static readonly int LookupKey036 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243526));

	public static readonly int LookupKey037 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243535));

	public static readonly int LookupKey038 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243572));

	public static readonly int LookupKey039 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243557));

	public static readonly int LookupKey040 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243562));

	public static readonly int LookupKey041 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243475));

	public static readonly int LookupKey042 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243464));

	public static readonly int LookupKey043 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243465));

	public static readonly int LookupKey044 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243518));

	public static readonly int LookupKey045 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243495));

	public static readonly int LookupKey046 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243500));

	public static readonly int LookupKey047 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243421));

	public static readonly int LookupKey048 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243394));

	/// <summary>
	/// LookupKey049 is another id outside the run around it.
	/// </summary>
	public static readonly int LookupKey049 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42057207));

	public static readonly int LookupKey050 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243403));

	public static readonly int LookupKey051 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243456));

	public static readonly int LookupKey052 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243425));

	/// <summary>
	/// LookupKey053 resolves the same id as LookupKey109, so these two keys are also built from one
	/// input string.
	/// </summary>
	public static readonly int LookupKey053 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243350));

	/// <summary>
	/// LookupKey054 uses an id outside the surrounding run.
	/// </summary>
	public static readonly int LookupKey054 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42055422));

	public static readonly int LookupKey055 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243359));

	public static readonly int LookupKey056 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243332));

	public static readonly int LookupKey057 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243381));

	public static readonly int LookupKey058 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243386));

	public static readonly int LookupKey059 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243363));

	public static readonly int LookupKey060 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243288));

	/// <summary>
	/// LookupKey061 uses an id outside the surrounding run.
	/// </summary>
	public static readonly int LookupKey061 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42042284));

	public static readonly int LookupKey062 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243289));

	/// <summary>
	/// LookupKey063 uses an id outside the surrounding run.
	/// </summary>
	public static readonly int LookupKey063 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027663));

	public static readonly int LookupKey064 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243278));

	public static readonly int LookupKey065 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243319));

	public static readonly int LookupKey066 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243324));

	public static readonly int LookupKey067 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243309));

	public static readonly int LookupKey068 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243218));

	public static readonly int LookupKey069 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243227));

	public static readonly int LookupKey070 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243216));

	public static readonly int LookupKey071 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243249));

	public static readonly int LookupKey072 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243238));

	public static readonly int LookupKey073 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243247));

	public static readonly int LookupKey074 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243156));

	public static readonly int LookupKey075 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243141));

	public static readonly int LookupKey076 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243146));

	public static readonly int LookupKey077 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243187));

	public static readonly int LookupKey078 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243176));

	public static readonly int LookupKey079 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243177));

	public static readonly int LookupKey080 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243102));

	public static readonly int LookupKey081 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243079));

	public static readonly int LookupKey082 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243084));

	public static readonly int LookupKey083 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243133));

	public static readonly int LookupKey084 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243106));

	public static readonly int LookupKey085 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243115));

	/// <summary>
	/// From LookupKey086 the ids continue in a slightly different numeric block, still within the
	/// second run.
	/// </summary>
	public static readonly int LookupKey086 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244064));

	public static readonly int LookupKey087 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244033));

	public static readonly int LookupKey088 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244086));

	public static readonly int LookupKey089 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244095));

	public static readonly int LookupKey090 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244068));

	public static readonly int LookupKey091 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243989));

	public static readonly int LookupKey092 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243994));

	public static readonly int LookupKey093 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243971));

	public static readonly int LookupKey094 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244024));

	public static readonly int LookupKey095 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244025));

	public static readonly int LookupKey096 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42244014));

	public static readonly int LookupKey097 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243927));

	public static readonly int LookupKey098 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243932));

	public static readonly int LookupKey099 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243917));

	public static readonly int LookupKey100 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243954));

	public static readonly int LookupKey101 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243963));

	public static readonly int LookupKey102 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243952));

	public static readonly int LookupKey103 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243857));

	public static readonly int LookupKey104 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243846));

	public static readonly int LookupKey105 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243855));

	public static readonly int LookupKey106 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243892));

	public static readonly int LookupKey107 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243877));

	public static readonly int LookupKey108 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243882));

	/// <summary>
	/// Shares its id with LookupKey053.
	/// </summary>
	public static readonly int LookupKey109 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243350));

	public static readonly int LookupKey110 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243795));

	public static readonly int LookupKey111 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243784));

	public static readonly int LookupKey112 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243785));

	public static readonly int LookupKey113 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243838));

	public static readonly int LookupKey114 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243815));

	public static readonly int LookupKey115 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243820));

	public static readonly int LookupKey116 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243741));

	public static readonly int LookupKey117 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243714));

	/// <summary>
	/// Because the fields are static readonly, the values computed at initialization cannot be
	/// reassigned outside a static constructor of this class. An edited id therefore takes effect
	/// only when the class is initialized again, which happens once per application domain.
	/// </summary>
	public static readonly int LookupKey118 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42243723));
}
