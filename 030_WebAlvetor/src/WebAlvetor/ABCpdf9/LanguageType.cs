using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	///<summary>LanguageType Enumeration.</summary>
	[Category("Settings")][Description("LanguageType Enumeration.")]
	internal enum LanguageType
	{
		///<summary>Latin - the default and most efficient encoding for Western languages.</summary>
		[Category("Settings")][Description("Latin - the default and most efficient encoding for Western languages.")]						Latin		= 0,

		///<summary>Unicode - the setting you will most often want to use when embedding foreign character sets.</summary>
		[Category("Settings")][Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]	Unicode		= 1,

		///<summary>Korean.</summary>
		[Category("Settings")][Description("Korean.")]				Korean		= 2,

		///<summary>Japanese.</summary>
		[Category("Settings")][Description("Japanese.")]			Japanese	= 3,

		///<summary>Simplified Chinese.</summary>
		[Category("Settings")][Description("Simplified Chinese.")]	ChineseS	= 4,

		///<summary>Traditional Chinese.</summary>
		[Category("Settings")][Description("Traditional Chinese.")]	ChineseT	= 5
	}
}
