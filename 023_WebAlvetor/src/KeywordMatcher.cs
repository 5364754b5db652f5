internal sealed partial class KeywordMatcher : KeywordMatcherBase
{
	/// <summary>
	/// Decides whether a string is one of a fixed set of words held in StringTable. It hashes the
	/// input once with StringHashes.dtp and jumps to the single case whose label equals that hash.
	/// That case fetches one stored string with StringTable.aibn and compares it to the input. The
	/// result is true only when the hash matches a label and the stored text equals the input, so
	/// any call does one hash and at most one string comparison. The method is private and static,
	/// keeps no state between calls and needs no instance or setup order.
	/// </summary>
	private static bool IsKeyword(string value)
	{
		// The switch key is the uint returned by dtp, and every case label below is a value that
		// dtp is expected to give for one stored word. If dtp ever returns different numbers for
		// the same text, every label must be recomputed, or real keywords will quietly fall
		// through to the default and return false. Case labels must be distinct constants, so two
		// words whose strings hash to the same value cannot both be accepted by this
		// one-comparison-per-case shape.
		switch (StringHashes.dtp(value))
		{
		// Worked path: if dtp(value) returns 3880311349, control lands here and the result is
		// exactly whether value equals aibn(1038233371). No other case is looked at, and no other
		// table string is fetched.
		case 3880311349u:
			// The equality test is what actually decides the answer. A hash match alone only
			// narrows the input to one candidate, because unrelated strings can share a hash.
			// Without this check, any input that collides with a listed hash would be reported as
			// a keyword. String == compares characters ordinally and is case-sensitive, and this
			// method does no trimming or case folding of its own.
			return value == StringTable.aibn(1038233371);
		case 1695058924u:
			return value == StringTable.aibn(1038233527);
		case 1635096235u:
			return value == StringTable.aibn(1038233397);
		case 191953694u:
			return value == StringTable.aibn(1038233583);
		case 1323692662u:
			return value == StringTable.aibn(1038233559);
		case 1496468486u:
			return value == StringTable.aibn(1038233504);
		case 4149934955u:
			return value == StringTable.aibn(1038233548);
		case 4279247785u:
			// The integer passed to aibn selects which stored string to compare against. These
			// arguments need not follow the order of the labels or be close to the neighbouring
			// cases' arguments. Each pair of label and argument has to stay together, because
			// swapping the arguments of two cases would make both words fail to match.
			return value == StringTable.aibn(1038285505);
		case 894689925u:
			return value == StringTable.aibn(1038232390);
		case 682707277u:
			return value == StringTable.aibn(1038232410);
		case 4043461479u:
			return value == StringTable.aibn(1038232361);
		case 2311128273u:
			return value == StringTable.aibn(1038232382);
		case 4083465535u:
			return value == StringTable.aibn(1038232329);
		case 1979316826u:
			return value == StringTable.aibn(1038232348);
		case 3954272004u:
			return value == StringTable.aibn(1038232338);
		case 754422239u:
			return value == StringTable.aibn(1038232700);
		case 3635413314u:
			return value == StringTable.aibn(1038232525);
		case 3076032687u:
			return value == StringTable.aibn(1038232541);
		case 4018823297u:
			return value == StringTable.aibn(1038232492);
		case 3299722869u:
			return value == StringTable.aibn(1038232509);
		case 3220866424u:
			return value == StringTable.aibn(1038232502);
		case 2385508033u:
			return value == StringTable.aibn(1038232458);
		case 2580104964u:
			return value == StringTable.aibn(1038232473);
		case 3413371114u:
			return value == StringTable.aibn(1038232172);
		case 2339366755u:
			return value == StringTable.aibn(1038232160);
		case 3123124719u:
			return value == StringTable.aibn(1038232181);
		case 3190065193u:
			return value == StringTable.aibn(1038232143);
		case 2290484163u:
			return value == StringTable.aibn(1038232129);
		case 795473317u:
			return value == StringTable.aibn(1038232149);
		case 2931049365u:
			return value == StringTable.aibn(1038232110);
		case 3392145323u:
			return value == StringTable.aibn(1038232099);
		case 897821950u:
			return value == StringTable.aibn(1038232117);
		case 3573187696u:
			return value == StringTable.aibn(1038232073);
		case 371617621u:
			return value == StringTable.aibn(1038232093);
		case 1233024316u:
			return value == StringTable.aibn(1038232086);
		case 68538398u:
			return value == StringTable.aibn(1038232298);
		case 560682936u:
			return value == StringTable.aibn(1038232314);
		case 796199151u:
			return value == StringTable.aibn(1038232271);
		case 1355287449u:
			return value == StringTable.aibn(1038232259);
		case 114665541u:
			return value == StringTable.aibn(1038232273);
		case 1462048136u:
			return value == StringTable.aibn(1038232230);
		// Case order carries no meaning for the result. The labels are distinct constants, at most
		// one can equal the computed hash, and every case returns immediately, so there is no
		// fall-through between cases. Reordering or regrouping the cases leaves the behaviour the
		// same.
		case 3289118412u:
			return value == StringTable.aibn(1038268796);
		case 3339451269u:
			return value == StringTable.aibn(1038281178);
		case 3322673650u:
			return value == StringTable.aibn(1038266293);
		case 3238785555u:
			return value == StringTable.aibn(1038266212);
		case 3222007936u:
			return value == StringTable.aibn(1038281310);
		case 3272340793u:
			return value == StringTable.aibn(1038266301);
		case 3255563174u:
			return value == StringTable.aibn(1038273671);
		case 3440116983u:
			return value == StringTable.aibn(1038263830);
		case 3423339364u:
			return value == StringTable.aibn(1038265862);
		case 3473672221u:
			return value == StringTable.aibn(1038274494);
		case 3456894602u:
			return value == StringTable.aibn(1038263394);
		case 3373006507u:
			return value == StringTable.aibn(1038281202);
		case 3356228888u:
			return value == StringTable.aibn(1038274478);
		case 3406561745u:
			return value == StringTable.aibn(1038260684);
		case 3389784126u:
			return value == StringTable.aibn(1038266070);
		case 3574337935u:
			return value == StringTable.aibn(1038266186);
		case 3557560316u:
			return value == StringTable.aibn(1038274411);
		case 3607893173u:
			return value == StringTable.aibn(1038281162);
		case 3591115554u:
			return value == StringTable.aibn(1038273679);
		case 3507227459u:
			return value == StringTable.aibn(1038281154);
		case 3490449840u:
			return value == StringTable.aibn(1038266236);
		case 3540782697u:
			return value == StringTable.aibn(1038262701);
		case 3524005078u:
			return value == StringTable.aibn(1038274359);
		case 3708558887u:
			return value == StringTable.aibn(1038266220);
		case 3691781268u:
			return value == StringTable.aibn(1038251647);
		case 3742114125u:
			return value == StringTable.aibn(1038252701);
		case 620553930u:
			return value == StringTable.aibn(1038232249);
		case 1863842679u:
			return value == StringTable.aibn(1038232203);
		case 2034236439u:
			return value == StringTable.aibn(1038232219);
		case 2574792601u:
			return value == StringTable.aibn(1038232932);
		case 889043645u:
			return value == StringTable.aibn(1038232950);
		// Only the matching case evaluates its aibn call, so the cost of fetching a table string
		// is paid once per lookup. It is also paid again on every call, because nothing here
		// caches the fetched text.
		case 2422782770u:
			return value == StringTable.aibn(1038233377);
		case 3826002220u:
			return value == StringTable.aibn(1038278134);
		case 3876335077u:
			return value == StringTable.aibn(1038278094);
		case 3859557458u:
			return value == StringTable.aibn(1038274340);
		case 3775669363u:
			return value == StringTable.aibn(1038278086);
		case 3758891744u:
			return value == StringTable.aibn(1038276502);
		case 3809224601u:
			return value == StringTable.aibn(1038274310);
		case 3792446982u:
			return value == StringTable.aibn(1038274537);
		case 3977000791u:
			return value == StringTable.aibn(1038274396);
		case 3960223172u:
			return value == StringTable.aibn(1038232913);
		case 4010556029u:
			return value == StringTable.aibn(1038274470);
		case 3993778410u:
			return value == StringTable.aibn(1038232873);
		case 3909890315u:
			return value == StringTable.aibn(1038274348);
		case 3893112696u:
			return value == StringTable.aibn(1038274388);
		case 3943445553u:
			return value == StringTable.aibn(1038274372);
		case 3926667934u:
			return value == StringTable.aibn(1038232865);
		case 4111221743u:
			return value == StringTable.aibn(1038232889);
		case 4094444124u:
			return value == StringTable.aibn(1038273683);
		case 4144776981u:
			return value == StringTable.aibn(1038276510);
		case 4127999362u:
			return value == StringTable.aibn(1038274321);
		case 4044111267u:
			return value == StringTable.aibn(1038232881);
		case 4027333648u:
			return value == StringTable.aibn(1038232841);
		case 4077666505u:
			return value == StringTable.aibn(1038232833);
		case 4060888886u:
			return value == StringTable.aibn(1038274518);
		case 4245442695u:
			return value == StringTable.aibn(1038277847);
		case 4228665076u:
			return value == StringTable.aibn(1038277807);
		case 4278997933u:
			return value == StringTable.aibn(1038232857);
		case 3224209225u:
			return value == StringTable.aibn(1038232849);
		case 1991736602u:
			return value == StringTable.aibn(1038233057);
		case 5724138u:
			return value == StringTable.aibn(1038233083);
		case 1149122518u:
			return value == StringTable.aibn(1038233034);
		case 3902055289u:
			return value == StringTable.aibn(1038278872);
		case 2151469755u:
			return value == StringTable.aibn(1038286799);
		case 814788611u:
			return value == StringTable.aibn(1038232831);
		case 2165009602u:
			return value == StringTable.aibn(1038233461);
		case 4075356123u:
			return value == StringTable.aibn(1038233483);
		case 3242461418u:
			return value == StringTable.aibn(1038232808);
		case 2934105817u:
			return value == StringTable.aibn(1038232970);
		case 2218771011u:
			return value == StringTable.aibn(1038233013);
		case 193619472u:
			return value == StringTable.aibn(1038232615);
		case 936329221u:
			return value == StringTable.aibn(1038232627);
		case 4160372143u:
			return value == StringTable.aibn(1038283058);
		case 633341826u:
			return value == StringTable.aibn(1038233418);
		case 3933747818u:
			return value == StringTable.aibn(1038232753);
		case 151291854u:
			return value == StringTable.aibn(1038232654);
		case 956250915u:
			return value == StringTable.aibn(1038232706);
		case 2340704222u:
			return value == StringTable.aibn(1038232897);
		case 1420546355u:
			return value == StringTable.aibn(1038232546);
		case 2918480805u:
			return value == StringTable.aibn(1038232746);
		case 3335332236u:
			return value == StringTable.aibn(1038233341);
		case 1545789136u:
			return value == StringTable.aibn(1038232606);
		case 1629677231u:
			return value == StringTable.aibn(1038232593);
		case 65399724u:
			return value == StringTable.aibn(1038233187);
		case 2347024801u:
			return value == StringTable.aibn(1038224587);
		case 2645672597u:
			return value == StringTable.aibn(1038285340);
		case 835243284u:
			return value == StringTable.aibn(1038229627);
		case 662290116u:
			return value == StringTable.aibn(1038229579);
		case 1958830336u:
			return value == StringTable.aibn(1038233178);
		case 2442354828u:
			return value == StringTable.aibn(1038233131);
		case 1815363873u:
			return value == StringTable.aibn(1038233150);
		case 1428414325u:
			return value == StringTable.aibn(1038285331);
		case 3739999140u:
			return value == StringTable.aibn(1038229649);
		case 3834269720u:
			return value == StringTable.aibn(1038235564);
		case 4248779197u:
			return value == StringTable.aibn(1038233045);
		case 1289912527u:
			return value == StringTable.aibn(1038280576);
		case 1317580413u:
			return value == StringTable.aibn(1038232996);
		case 3723658806u:
			return value == StringTable.aibn(1038232687);
		case 1268723927u:
			return value == StringTable.aibn(1038280316);
		case 673148245u:
			return value == StringTable.aibn(1038233224);
		case 4242345164u:
			return value == StringTable.aibn(1038232985);
		case 3929185429u:
			return value == StringTable.aibn(1038233599);
		case 3104697662u:
			return value == StringTable.aibn(1038229792);
		case 1542024555u:
			return value == StringTable.aibn(1038233489);
		case 3158412736u:
			return value == StringTable.aibn(1038232667);
		// To accept a new word, add a case whose label is the value dtp gives for that exact text
		// and whose aibn argument selects that same text. If the label is right but the argument
		// points at another string, the case can never return true for the intended word. A label
		// that repeats an existing one will not compile.
		case 565819941u:
			return value == StringTable.aibn(1038233106);
		case 3813239489u:
			return value == StringTable.aibn(1038229829);
		case 3235391367u:
			return value == StringTable.aibn(1038233348);
		case 2564013673u:
			return value == StringTable.aibn(1038233240);
		case 623100287u:
			return value == StringTable.aibn(1038233301);
		case 678890682u:
			return value == StringTable.aibn(1038229883);
		case 3543355588u:
			return value == StringTable.aibn(1038229844);
		case 2059260051u:
			return value == StringTable.aibn(1038280408);
		case 1479414135u:
			return value == StringTable.aibn(1038285911);
		case 2415550777u:
			return value == StringTable.aibn(1038232794);
		case 3370894644u:
			return value == StringTable.aibn(1038232783);
		case 4219296573u:
			return value == StringTable.aibn(1038233537);
		case 3509173160u:
			return value == StringTable.aibn(1038233088);
		case 2307926317u:
			return value == StringTable.aibn(1038233206);
		case 957020405u:
			return value == StringTable.aibn(1038233454);
		case 1430640965u:
			return value == StringTable.aibn(1038233273);
		case 1134981138u:
			return value == StringTable.aibn(1038233287);
		case 4091599550u:
			return value == StringTable.aibn(1038229871);
		case 1989733269u:
			return value == StringTable.aibn(1038233428);
		case 145598445u:
			return value == StringTable.aibn(1038285098);
		case 897475096u:
			return value == StringTable.aibn(1038285113);
		case 891186786u:
			return value == StringTable.aibn(1038229808);
		case 2653089290u:
			return value == StringTable.aibn(1038285056);
		case 504376492u:
			return value == StringTable.aibn(1038229762);
		case 2940836326u:
			return value == StringTable.aibn(1038285288);
		case 668277163u:
			return value == StringTable.aibn(1038233502);
		case 1918284368u:
			return value == StringTable.aibn(1038229778);
		case 3971587521u:
			return value == StringTable.aibn(1038285255);
		case 1992519868u:
			return value == StringTable.aibn(1038285274);
		case 359542462u:
			return value == StringTable.aibn(1038229987);
		case 1133652888u:
			return value == StringTable.aibn(1038229965);
		case 776067221u:
			return value == StringTable.aibn(1038285238);
		case 1952504512u:
			return value == StringTable.aibn(1038285189);
		case 1643411194u:
			return value == StringTable.aibn(1038229981);
		case 737706244u:
			return value == StringTable.aibn(1038229935);
		case 3886196380u:
			return value == StringTable.aibn(1038233293);
		case 3179013341u:
			return value == StringTable.aibn(1038284923);
		case 1052879335u:
			return value == StringTable.aibn(1038284878);
		case 2244589370u:
			return value == StringTable.aibn(1038284893);
		case 1219821124u:
			return value == StringTable.aibn(1038229951);
		case 2988033816u:
			return value == StringTable.aibn(1038284836);
		case 2982579874u:
			return value == StringTable.aibn(1038229897);
		case 4287898693u:
			return value == StringTable.aibn(1038279302);
		case 3476087315u:
			return value == StringTable.aibn(1038284800);
		case 1509211601u:
			return value == StringTable.aibn(1038284823);
		case 769611340u:
			return value == StringTable.aibn(1038285034);
		case 3064570446u:
			return value == StringTable.aibn(1038229913);
		case 2247736168u:
			return value == StringTable.aibn(1038229611);
		case 314894352u:
			return value == StringTable.aibn(1038284998);
		case 3009669186u:
			return value == StringTable.aibn(1038233253);
		case 2918126872u:
			return value == StringTable.aibn(1038233137);
		case 3264781005u:
			return value == StringTable.aibn(1038284989);
		case 3975184120u:
			return value == StringTable.aibn(1038284976);
		case 890392770u:
			return value == StringTable.aibn(1038229598);
		case 1477407722u:
			return value == StringTable.aibn(1038284955);
		case 4186101516u:
			return value == StringTable.aibn(1038229544);
		case 543192134u:
			return value == StringTable.aibn(1038285667);
		case 1210383851u:
			return value == StringTable.aibn(1038233155);
		case 1279571504u:
			return value == StringTable.aibn(1038229560);
		case 4284375201u:
			return value == StringTable.aibn(1038285662);
		case 2305307548u:
			return value == StringTable.aibn(1038285613);
		case 1110825502u:
			return value == StringTable.aibn(1038229513);
		case 3140176888u:
			return value == StringTable.aibn(1038229531);
		case 24843125u:
			return value == StringTable.aibn(1038285577);
		case 735246240u:
			return value == StringTable.aibn(1038285596);
		case 3027043162u:
			return value == StringTable.aibn(1038229739);
		case 2987171172u:
			return value == StringTable.aibn(1038229749);
		case 2191266556u:
			return value == StringTable.aibn(1038285816);
		case 1961755069u:
			return value == StringTable.aibn(1038285810);
		case 3388257735u:
			return value == StringTable.aibn(1038285761);
		case 285000474u:
			return value == StringTable.aibn(1038285780);
		case 3824057764u:
			return value == StringTable.aibn(1038229701);
		case 1770775544u:
			return value == StringTable.aibn(1038285759);
		case 2369337602u:
			return value == StringTable.aibn(1038229719);
		case 1632789104u:
			return value == StringTable.aibn(1038285703);
		case 2300405747u:
			return value == StringTable.aibn(1038285722);
		case 757987505u:
			return value == StringTable.aibn(1038285417);
		case 3146566444u:
			return value == StringTable.aibn(1038285436);
		case 2223556782u:
			return value == StringTable.aibn(1038229671);
		case 2380529352u:
			return value == StringTable.aibn(1038229681);
		case 586105328u:
			return value == StringTable.aibn(1038285400);
		case 229041058u:
			return value == StringTable.aibn(1038285359);
		case 2141013364u:
			return value == StringTable.aibn(1038229633);
		case 3577057898u:
			return value == StringTable.aibn(1038300418);
		case 2252740341u:
			return value == StringTable.aibn(1038330510);
		case 1136722199u:
			return value == StringTable.aibn(1038298350);
		case 3806647739u:
			return value == StringTable.aibn(1038348731);
		case 1797863402u:
			return value == StringTable.aibn(1038320521);
		case 55079499u:
			return value == StringTable.aibn(1038285525);
		case 375487463u:
			return value == StringTable.aibn(1038285481);
		case 1477452293u:
			return value == StringTable.aibn(1038286281);
		case 1023147713u:
			return value == StringTable.aibn(1038285494);
		case 2978273213u:
			return value == StringTable.aibn(1038285450);
		case 3075058468u:
			return value == StringTable.aibn(1038286327);
		case 1978013866u:
			return value == StringTable.aibn(1038285474);
		case 4037194951u:
			return value == StringTable.aibn(1038286189);
		case 706395130u:
			return value == StringTable.aibn(1038286203);
		case 1976490910u:
			return value == StringTable.aibn(1038296187);
		case 2143020712u:
			return value == StringTable.aibn(1038286156);
		case 3306744842u:
			return value == StringTable.aibn(1038286144);
		// Removing a case makes its word fall to the default and return false. The word is not
		// reported as an error, so callers see it simply as a non-keyword.
		case 1474294423u:
			return value == StringTable.aibn(1038286167);
		case 1206293804u:
			return value == StringTable.aibn(1038286126);
		case 447191612u:
			return value == StringTable.aibn(1038286136);
		case 1207971090u:
			return value == StringTable.aibn(1038286094);
		case 1989698107u:
			return value == StringTable.aibn(1038286183);
		case 2392804120u:
			return value == StringTable.aibn(1038286081);
		case 2386938644u:
			return value == StringTable.aibn(1038286107);
		case 176386185u:
			return value == StringTable.aibn(1038286319);
		case 3686366637u:
			return value == StringTable.aibn(1038286305);
		case 713782943u:
			return value == StringTable.aibn(1038291986);
		case 804990920u:
			return value == StringTable.aibn(1038286293);
		case 1209251018u:
			return value == StringTable.aibn(1038286113);
		case 3615340775u:
			return value == StringTable.aibn(1038286275);
		case 3852498143u:
			return value == StringTable.aibn(1038285464);
		case 4236940919u:
			return value == StringTable.aibn(1038296171);
		case 504418323u:
			return value == StringTable.aibn(1038316261);
		case 1423488112u:
			return value == StringTable.aibn(1038290870);
		case 1569418667u:
			return value == StringTable.aibn(1038277161);
		case 2944525511u:
			return value == StringTable.aibn(1038286249);
		case 4119169637u:
			return value == StringTable.aibn(1038286044);
		case 1795259425u:
			return value == StringTable.aibn(1038286262);
		case 4272119581u:
			return value == StringTable.aibn(1038286218);
		case 1380231812u:
			return value == StringTable.aibn(1038286026);
		case 3492353034u:
			return value == StringTable.aibn(1038286242);
		case 2342265127u:
			return value == StringTable.aibn(1038285933);
		case 2850975706u:
			return value == StringTable.aibn(1038285947);
		case 924367599u:
			return value == StringTable.aibn(1038316182);
		case 2873555720u:
			return value == StringTable.aibn(1038285900);
		case 2131063274u:
			return value == StringTable.aibn(1038285888);
		case 1211516684u:
			return value == StringTable.aibn(1038285870);
		case 55276444u:
			return value == StringTable.aibn(1038285880);
		case 1213090802u:
			return value == StringTable.aibn(1038285838);
		case 3504140443u:
			return value == StringTable.aibn(1038285927);
		case 739554168u:
			return value == StringTable.aibn(1038285825);
		case 30871156u:
			return value == StringTable.aibn(1038286062);
		case 2818000361u:
			return value == StringTable.aibn(1038286050);
		case 2869993997u:
			return value == StringTable.aibn(1038286068);
		case 3143123291u:
			return value == StringTable.aibn(1038318459);
		case 2319433256u:
			return value == StringTable.aibn(1038285992);
		case 1214473898u:
			return value == StringTable.aibn(1038285857);
		case 1920514119u:
			return value == StringTable.aibn(1038286038);
		case 1702111423u:
			return value == StringTable.aibn(1038286232);
		case 1813533222u:
			return value == StringTable.aibn(1038292851);
		case 2164309140u:
			return value == StringTable.aibn(1038344072);
		case 954666857u:
			return value == StringTable.aibn(1038313476);
		case 3458160304u:
			return value == StringTable.aibn(1038310926);
		case 1135433081u:
			return value == StringTable.aibn(1038306482);
		case 1829186189u:
			return value == StringTable.aibn(1038320019);
		case 2976845991u:
			return value == StringTable.aibn(1038327763);
		case 246031843u:
			return value == StringTable.aibn(1038335950);
		// An input whose hash is listed but whose text differs from the stored string returns
		// false from its case. It never reaches the default, so the result is the same false
		// either way and callers cannot tell the two apart.
		case 893954450u:
			return value == StringTable.aibn(1038297967);
		case 3253401229u:
			return value == StringTable.aibn(1038351753);
		case 3304671587u:
			return value == StringTable.aibn(1038352176);
		case 821721083u:
			return value == StringTable.aibn(1038351923);
		case 2879007468u:
			return value == StringTable.aibn(1038352298);
		case 2599823278u:
			return value == StringTable.aibn(1038351564);
		case 2885211357u:
			return value == StringTable.aibn(1038294157);
		case 4149348563u:
			return value == StringTable.aibn(1038334218);
		case 1149765162u:
			return value == StringTable.aibn(1038289380);
		case 716115841u:
			return value == StringTable.aibn(1038316023);
		case 2127186462u:
			return value == StringTable.aibn(1038312824);
		case 3453231327u:
			return value == StringTable.aibn(1038329912);
		case 849065631u:
			return value == StringTable.aibn(1038351703);
		case 759730132u:
			return value == StringTable.aibn(1038352024);
		case 2889194853u:
			return value == StringTable.aibn(1038352167);
		case 3134984681u:
			return value == StringTable.aibn(1038322974);
		case 3485989871u:
			return value == StringTable.aibn(1038351227);
		case 2219818903u:
			return value == StringTable.aibn(1038338578);
		case 3848288996u:
			return value == StringTable.aibn(1038337844);
		case 2632123291u:
			return value == StringTable.aibn(1038142798);
		case 394605889u:
			return value == StringTable.aibn(1038323351);
		case 583986249u:
			return value == StringTable.aibn(1038319987);
		case 2025653206u:
			return value == StringTable.aibn(1038325418);
		case 1809966536u:
			return value == StringTable.aibn(1038278248);
		case 3688814324u:
			return value == StringTable.aibn(1038278197);
		case 1771842946u:
			return value == StringTable.aibn(1038289166);
		case 3276655538u:
			return value == StringTable.aibn(1038287322);
		case 738042936u:
			return value == StringTable.aibn(1038312876);
		case 614805985u:
			return value == StringTable.aibn(1038289213);
		case 1379614481u:
			return value == StringTable.aibn(1038287305);
		case 1330461687u:
			return value == StringTable.aibn(1038325695);
		case 2701713282u:
			return value == StringTable.aibn(1038312092);
		case 2907980824u:
			return value == StringTable.aibn(1038277493);
		case 2633020069u:
			return value == StringTable.aibn(1038329526);
		case 1665070261u:
			return value == StringTable.aibn(1038287282);
		case 3684493371u:
			return value == StringTable.aibn(1038320722);
		case 1377310857u:
			return value == StringTable.aibn(1038302506);
		case 3846717740u:
			return value == StringTable.aibn(1038289248);
		case 2604231389u:
			return value == StringTable.aibn(1038290848);
		case 3080070398u:
			return value == StringTable.aibn(1038323822);
		case 319898229u:
			return value == StringTable.aibn(1038307361);
		case 3715457417u:
			return value == StringTable.aibn(1038307355);
		case 219569823u:
			return value == StringTable.aibn(1038351406);
		case 1766083233u:
			return value == StringTable.aibn(1038351364);
		case 2656709965u:
			return value == StringTable.aibn(1038351613);
		case 967232706u:
			return value == StringTable.aibn(1038351377);
		case 671522156u:
			return value == StringTable.aibn(1038351419);
		case 3772216453u:
			return value == StringTable.aibn(1038307469);
		case 1413975209u:
			return value == StringTable.aibn(1038350914);
		case 3103714051u:
			return value == StringTable.aibn(1038287265);
		// Every case follows the same pattern, fetching one table string and returning the
		// comparison. No case has side effects, which is why calling this method repeatedly with
		// the same input gives the same answer as long as dtp and StringTable return the same
		// values.
		case 480826037u:
			return value == StringTable.aibn(1038320710);
		case 327688759u:
			return value == StringTable.aibn(1038302558);
		case 1159871076u:
			return value == StringTable.aibn(1038298253);
		case 925952886u:
			return value == StringTable.aibn(1038319292);
		case 1158323623u:
			return value == StringTable.aibn(1038319356);
		case 922304124u:
			return value == StringTable.aibn(1038319122);
		case 53325278u:
			return value == StringTable.aibn(1038321842);
		case 17254111u:
			return value == StringTable.aibn(1038321885);
		case 49676516u:
			return value == StringTable.aibn(1038321905);
		case 295320149u:
			return value == StringTable.aibn(1038322050);
		case 1466648737u:
			return value == StringTable.aibn(1038322115);
		case 158141983u:
			return value == StringTable.aibn(1038322161);
		case 1487098957u:
			return value == StringTable.aibn(1038322147);
		case 2844202186u:
			return value == StringTable.aibn(1038350930);
		case 2111105165u:
			return value == StringTable.aibn(1038307181);
		case 1800112081u:
			return value == StringTable.aibn(1038307125);
		case 1562518464u:
			return value == StringTable.aibn(1038307160);
		case 1798537963u:
			return value == StringTable.aibn(1038307145);
		case 3896403619u:
			return value == StringTable.aibn(1038315779);
		case 4195590642u:
			return value == StringTable.aibn(1038315846);
		case 4028358905u:
			return value == StringTable.aibn(1038315893);
		case 3024840459u:
			return value == StringTable.aibn(1038322516);
		case 3060808458u:
			return value == StringTable.aibn(1038322533);
		case 3162018625u:
			return value == StringTable.aibn(1038321822);
		case 4140848382u:
			return value == StringTable.aibn(1038321693);
		case 672389792u:
			return value == StringTable.aibn(1038321729);
		case 4137302788u:
			return value == StringTable.aibn(1038321780);
		// Reached when the computed hash equals none of the labels above. The method then answers
		// false without fetching any table string or comparing text, which makes a miss on an
		// unlisted hash the cheapest path through the method.
		default:
			return false;
		}
	}
}
