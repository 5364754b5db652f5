/// <summary>
/// Holds 111 read-only int values, each produced once during type initialization by fetching a
/// string from StringTable.adwg with a numeric key and passing that string to NumberParser.gco. No
/// field is written after initialization, so every read returns the value computed then. The fields
/// run without gaps from LookupId001 to LookupId111, and their initializers execute in declaration
/// order. The class has no static constructor, so the runtime may run these initializers at any
/// point before the first field read, not necessarily at that read.
/// </summary>
internal static class InternedIds
{
	/// <summary>
	/// Every field below follows this same pattern. If either call throws, type initialization
	/// fails, and every later access to any member of InternedIds throws
	/// TypeInitializationException; the runtime does not retry the initializers.
	/// </summary>
	public static readonly int LookupId001 = NumberParser.gco(StringTable.adwg(1990337878));

	public static readonly int LookupId002 = NumberParser.gco(StringTable.adwg(1990337881));

	public static readonly int LookupId003 = NumberParser.gco(StringTable.adwg(1990337900));

	public static readonly int LookupId004 = NumberParser.gco(StringTable.adwg(1990337911));

	/// <summary>
	/// The keys mostly climb in small steps, but some, like this one, sit outside that run. So the
	/// key of one field says nothing about its neighbours, and each key must be edited where it
	/// stands.
	/// </summary>
	public static readonly int LookupId005 = NumberParser.gco(StringTable.adwg(1990327126));

	public static readonly int LookupId006 = NumberParser.gco(StringTable.adwg(1990337914));

	public static readonly int LookupId007 = NumberParser.gco(StringTable.adwg(1990337933));

	public static readonly int LookupId008 = NumberParser.gco(StringTable.adwg(1990337936));

	public static readonly int LookupId009 = NumberParser.gco(StringTable.adwg(1990337947));

	/// <summary>
	/// The number in a field's name is only its position in this list and is not derived from its
	/// key. Renumbering or inserting a field therefore needs no change to any key.
	/// </summary>
	public static readonly int LookupId010 = NumberParser.gco(StringTable.adwg(1990519233));

	public static readonly int LookupId011 = NumberParser.gco(StringTable.adwg(1990468816));

	public static readonly int LookupId012 = NumberParser.gco(StringTable.adwg(1990337966));

	public static readonly int LookupId013 = NumberParser.gco(StringTable.adwg(1990337969));

	public static readonly int LookupId014 = NumberParser.gco(StringTable.adwg(1990337988));

	public static readonly int LookupId015 = NumberParser.gco(StringTable.adwg(1990337999));

	public static readonly int LookupId016 = NumberParser.gco(StringTable.adwg(1990338002));

	public static readonly int LookupId017 = NumberParser.gco(StringTable.adwg(1990338021));

	public static readonly int LookupId018 = NumberParser.gco(StringTable.adwg(1990338024));

	public static readonly int LookupId019 = NumberParser.gco(StringTable.adwg(1990338035));

	public static readonly int LookupId020 = NumberParser.gco(StringTable.adwg(1990337542));

	public static readonly int LookupId021 = NumberParser.gco(StringTable.adwg(1990210814));

	public static readonly int LookupId022 = NumberParser.gco(StringTable.adwg(1990337545));

	public static readonly int LookupId023 = NumberParser.gco(StringTable.adwg(1990337564));

	public static readonly int LookupId024 = NumberParser.gco(StringTable.adwg(1990337575));

	public static readonly int LookupId025 = NumberParser.gco(StringTable.adwg(1990337578));

	public static readonly int LookupId026 = NumberParser.gco(StringTable.adwg(1990337597));

	public static readonly int LookupId027 = NumberParser.gco(StringTable.adwg(1990337600));

	public static readonly int LookupId028 = NumberParser.gco(StringTable.adwg(1990337611));

	public static readonly int LookupId029 = NumberParser.gco(StringTable.adwg(1990337630));

	public static readonly int LookupId030 = NumberParser.gco(StringTable.adwg(1990337633));

	public static readonly int LookupId031 = NumberParser.gco(StringTable.adwg(1990327518));

	public static readonly int LookupId032 = NumberParser.gco(StringTable.adwg(1990337652));

	public static readonly int LookupId033 = NumberParser.gco(StringTable.adwg(1990327148));

	public static readonly int LookupId034 = NumberParser.gco(StringTable.adwg(1990337663));

	public static readonly int LookupId035 = NumberParser.gco(StringTable.adwg(1990520186));

	public static readonly int LookupId036 = NumberParser.gco(StringTable.adwg(1990337666));

	public static readonly int LookupId037 = NumberParser.gco(StringTable.adwg(1990337685));

	public static readonly int LookupId038 = NumberParser.gco(StringTable.adwg(1990337688));

	public static readonly int LookupId039 = NumberParser.gco(StringTable.adwg(1990337699));

	public static readonly int LookupId040 = NumberParser.gco(StringTable.adwg(1990337718));

	public static readonly int LookupId041 = NumberParser.gco(StringTable.adwg(1990337721));

	public static readonly int LookupId042 = NumberParser.gco(StringTable.adwg(1990337740));

	public static readonly int LookupId043 = NumberParser.gco(StringTable.adwg(1990337751));

	public static readonly int LookupId044 = NumberParser.gco(StringTable.adwg(1990337754));

	public static readonly int LookupId045 = NumberParser.gco(StringTable.adwg(1990337773));

	public static readonly int LookupId046 = NumberParser.gco(StringTable.adwg(1990198295));

	public static readonly int LookupId047 = NumberParser.gco(StringTable.adwg(1990513160));

	public static readonly int LookupId048 = NumberParser.gco(StringTable.adwg(1990337776));

	public static readonly int LookupId049 = NumberParser.gco(StringTable.adwg(1990337787));

	public static readonly int LookupId050 = NumberParser.gco(StringTable.adwg(1990335246));

	public static readonly int LookupId051 = NumberParser.gco(StringTable.adwg(1990335249));

	public static readonly int LookupId052 = NumberParser.gco(StringTable.adwg(1990335268));

	public static readonly int LookupId053 = NumberParser.gco(StringTable.adwg(1990513157));

	public static readonly int LookupId054 = NumberParser.gco(StringTable.adwg(1990335279));

	public static readonly int LookupId055 = NumberParser.gco(StringTable.adwg(1990335282));

	public static readonly int LookupId056 = NumberParser.gco(StringTable.adwg(1990335301));

	public static readonly int LookupId057 = NumberParser.gco(StringTable.adwg(1990335304));

	public static readonly int LookupId058 = NumberParser.gco(StringTable.adwg(1990335315));

	public static readonly int LookupId059 = NumberParser.gco(StringTable.adwg(1990335334));

	public static readonly int LookupId060 = NumberParser.gco(StringTable.adwg(1990335337));

	public static readonly int LookupId061 = NumberParser.gco(StringTable.adwg(1990335356));

	public static readonly int LookupId062 = NumberParser.gco(StringTable.adwg(1990335367));

	public static readonly int LookupId063 = NumberParser.gco(StringTable.adwg(1990335370));

	public static readonly int LookupId064 = NumberParser.gco(StringTable.adwg(1990335389));

	public static readonly int LookupId065 = NumberParser.gco(StringTable.adwg(1990335392));

	public static readonly int LookupId066 = NumberParser.gco(StringTable.adwg(1990335403));

	public static readonly int LookupId067 = NumberParser.gco(StringTable.adwg(1990335422));

	public static readonly int LookupId068 = NumberParser.gco(StringTable.adwg(1990335425));

	public static readonly int LookupId069 = NumberParser.gco(StringTable.adwg(1990335444));

	public static readonly int LookupId070 = NumberParser.gco(StringTable.adwg(1990335455));

	public static readonly int LookupId071 = NumberParser.gco(StringTable.adwg(1990335458));

	public static readonly int LookupId072 = NumberParser.gco(StringTable.adwg(1990335477));

	public static readonly int LookupId073 = NumberParser.gco(StringTable.adwg(1990335480));

	public static readonly int LookupId074 = NumberParser.gco(StringTable.adwg(1990334979));

	public static readonly int LookupId075 = NumberParser.gco(StringTable.adwg(1990326545));

	public static readonly int LookupId076 = NumberParser.gco(StringTable.adwg(1990334998));

	public static readonly int LookupId077 = NumberParser.gco(StringTable.adwg(1990335001));

	public static readonly int LookupId078 = NumberParser.gco(StringTable.adwg(1990327093));

	public static readonly int LookupId079 = NumberParser.gco(StringTable.adwg(1990335020));

	public static readonly int LookupId080 = NumberParser.gco(StringTable.adwg(1990335031));

	public static readonly int LookupId081 = NumberParser.gco(StringTable.adwg(1990335034));

	public static readonly int LookupId082 = NumberParser.gco(StringTable.adwg(1990335053));

	public static readonly int LookupId083 = NumberParser.gco(StringTable.adwg(1990335056));

	public static readonly int LookupId084 = NumberParser.gco(StringTable.adwg(1990335067));

	public static readonly int LookupId085 = NumberParser.gco(StringTable.adwg(1990335086));

	public static readonly int LookupId086 = NumberParser.gco(StringTable.adwg(1990335089));

	public static readonly int LookupId087 = NumberParser.gco(StringTable.adwg(1990335108));

	public static readonly int LookupId088 = NumberParser.gco(StringTable.adwg(1990335119));

	public static readonly int LookupId089 = NumberParser.gco(StringTable.adwg(1990335122));

	public static readonly int LookupId090 = NumberParser.gco(StringTable.adwg(1990212792));

	public static readonly int LookupId091 = NumberParser.gco(StringTable.adwg(1990335141));

	public static readonly int LookupId092 = NumberParser.gco(StringTable.adwg(1990335144));

	public static readonly int LookupId093 = NumberParser.gco(StringTable.adwg(1990335155));

	public static readonly int LookupId094 = NumberParser.gco(StringTable.adwg(1990198507));

	public static readonly int LookupId095 = NumberParser.gco(StringTable.adwg(1990335174));

	public static readonly int LookupId096 = NumberParser.gco(StringTable.adwg(1990335177));

	public static readonly int LookupId097 = NumberParser.gco(StringTable.adwg(1990335196));

	public static readonly int LookupId098 = NumberParser.gco(StringTable.adwg(1990335207));

	public static readonly int LookupId099 = NumberParser.gco(StringTable.adwg(1990335210));

	public static readonly int LookupId100 = NumberParser.gco(StringTable.adwg(1990335229));

	public static readonly int LookupId101 = NumberParser.gco(StringTable.adwg(1990334720));

	public static readonly int LookupId102 = NumberParser.gco(StringTable.adwg(1990334731));

	public static readonly int LookupId103 = NumberParser.gco(StringTable.adwg(1990334750));

	public static readonly int LookupId104 = NumberParser.gco(StringTable.adwg(1990334753));

	public static readonly int LookupId105 = NumberParser.gco(StringTable.adwg(1990334772));

	public static readonly int LookupId106 = NumberParser.gco(StringTable.adwg(1990334783));

	public static readonly int LookupId107 = NumberParser.gco(StringTable.adwg(1990334786));

	public static readonly int LookupId108 = NumberParser.gco(StringTable.adwg(1990334805));

	public static readonly int LookupId109 = NumberParser.gco(StringTable.adwg(1990334808));

	public static readonly int LookupId110 = NumberParser.gco(StringTable.adwg(1990334819));

	/// <summary>
	/// Nothing in this class enumerates the fields. Adding another one only adds one more lookup
	/// and conversion to type initialization, and no count elsewhere in this file has to change.
	/// </summary>
	public static readonly int LookupId111 = NumberParser.gco(StringTable.adwg(1990334838));
}
