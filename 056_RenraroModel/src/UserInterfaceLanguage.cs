/*
 * Lists the user interface languages, each a culture code with a localized display name, and
 * indexes them by culture code.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserInterfaceLanguage
    {
        public UserInterfaceLanguage(String culture, LOC.ID nameLocId)
        {
            Culture = culture;
            this.nameLocId = nameLocId;
        }

        public String Culture { get; set; }

        /// <summary>
        /// The name is looked up through LOC.TEXT on every read rather than stored.
        /// </summary>
        public String Name { get { return LOC.TEXT(nameLocId); } }

        /// <summary>
        /// This property is private by default and is set only by the constructor.
        /// </summary>
        LOC.ID nameLocId { get; set; }

		/// <summary>
		/// Static fields are initialized in textual order, so these instances exist before the List
		/// below is built from them.
		/// </summary>
		public static readonly UserInterfaceLanguage Danish = new UserInterfaceLanguage("da", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_DANISH);
		public static readonly UserInterfaceLanguage Dutch = new UserInterfaceLanguage("nl", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_DUTCH);
		public static readonly UserInterfaceLanguage English = new UserInterfaceLanguage("en", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_ENGLISH);
		public static readonly UserInterfaceLanguage French = new UserInterfaceLanguage("fr", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_FRENCH);
		public static readonly UserInterfaceLanguage German = new UserInterfaceLanguage("de", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_GERMAN);
        public static readonly UserInterfaceLanguage Italian = new UserInterfaceLanguage("it", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_ITALIAN);
        public static readonly UserInterfaceLanguage PortugueseBrazilian = new UserInterfaceLanguage("pt-br", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_PORTUGUESE_BRAZILIAN);
        public static readonly UserInterfaceLanguage Spanish = new UserInterfaceLanguage("es", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_SPANISH);
        public static readonly UserInterfaceLanguage ChineseSimplified = new UserInterfaceLanguage("zh-hans", LOC.ID.USER_INTERFACE_LANGUAGE_NAME_CHINESE_SIMPLIFIED);


		/// <summary>
		/// The keys use the default case-sensitive comparer, so "pt-BR" does not find "pt-br";
		/// adding a language whose culture is already present makes this initializer throw when the
		/// type is first used.
		/// </summary>
		public static Dictionary<String, UserInterfaceLanguage> List = new Dictionary<string, UserInterfaceLanguage>
		{
            { Danish.Culture, Danish },
			{ Dutch.Culture, Dutch },
			{ English.Culture, English },
			{ French.Culture, French },
			{ German.Culture, German },
			{ Italian.Culture, Italian },
			{ PortugueseBrazilian.Culture, PortugueseBrazilian },
			{ Spanish.Culture, Spanish },
            { ChineseSimplified.Culture, ChineseSimplified }
        };
    }
}
