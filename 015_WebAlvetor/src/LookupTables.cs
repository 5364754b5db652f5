/*
 * Holds static lookup arrays and two maps that all start as null, so any read before they are
 * assigned throws NullReferenceException.
 */
using System.Collections.Generic;

    internal sealed partial class LookupTables
    {
        public static string[] TokenNames = null;
        public static string[] TokenValues = null;
        public static string[] KeywordNames = null;
        public static uint[] TokenCodes = null;
        public static uint[] TokenFlags = null;
        public static string[] ErrorMessages = null;
        public static string[] ResourceKeys = null;
        public static string[] LocaleTags = null;

        public static Dictionary<string, ulong> NameToIdMap = null;
        /// <summary>
        /// Keys a ulong id to a list of strings, so one id can carry several names, the opposite
        /// shape to NameToIdMap.
        /// </summary>
        public static Dictionary<ulong, List<string>> IdToAliasesMap = null;
    }
