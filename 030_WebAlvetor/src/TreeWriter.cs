/*
 * A keyed document interface. It gets and sets flags, position and length, reads mode and language
 * info, and reads or writes values by object number and key as string, integer, double or date. It
 * also looks up keys by index, by language and by match count.
 */
#pragma warning disable 1591
#region Using directives

using System;

#endregion

internal interface TreeWriter
{
#region Properties

	/// <summary>
	/// The properties are written as Get/Set method pairs. Mode and language info have only
	/// getters, so they cannot be assigned through this interface.
	/// </summary>
	Int32 GetFlags();
	void SetFlags(Int32 value);
	Int32 GetMode();
	Int32 GetPosition();
	void SetPosition(Int32 value);
	Int32 GetLength();
	FormatOptions.LanguageInfo GetLanguageInfo();
#endregion

	// Methods
	void SetLength(Int32 value);
	string GetText(string key, string value, bool insert, IDocumentInfo textEncoding);
	void SetText(string key, IDocumentInfo textEncoding);
	string GetName(Int32 obj, string key);
	Int32 GetInt(Int32 obj, string key);
	double GetDouble(Int32 obj, string key);

	/// <summary>
	/// The four SetValue overloads differ only in value type, and the call is chosen by the
	/// argument's static type. For example, SetValue(1, "k", 3) goes to the Int32 overload and not
	/// the double one.
	/// </summary>
	void SetValue(Int32 obj, string key, string value);

	void SetValue(Int32 obj, string key, Int32 value);

	void SetValue(Int32 obj, string key, double value);

	void SetValue(Int32 obj, string key, DateTime value);

	Int32 IndexOf(string key);
	Int32 FindLanguage(string key, WebAlvetor.IG.LanguageType languageType, bool allowStream, bool allowDict);
	Int32 CountMatches(string key);
	Int32 GetCount();
}
