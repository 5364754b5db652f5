/*
 * Output parameter kinds stored as byte with fixed values 0 to 9; default is String.
 */
using System;
using Renraro.Actions;
using Renraro.BL;

namespace Renraro.Model
{
	public enum OutputParameterType : byte
	{
		String = 0,
		Number = 1,
		Date = 2,
		Text = 3,
        Bool = 4,
		Selectable = 5,
		FromParameter = 6,

        FilePath = 7,
        DirectoryPath = 8,
        Misc = 9
    }
}
