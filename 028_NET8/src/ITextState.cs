/*
 * Holds text layout state (font size, line spacing, indent, column and alignment) and a table of
 * fields addressed by index and name. The table has typed getters and setters, and find, count,
 * replace and append operations, the last two tied to a job context.
 */
using System;

internal interface ITextState
{
	int GetFontSize();

	void SetFontSize(int size);

	int GetLineSpacing();

	int GetIndent();

	void SetIndent(int indent);

	int GetColumn();

	TextLayout.Alignment GetAlignment();

	void SetColumn(int column);

	string Replace(string oldValue, string newValue, bool matchCase, IJobContext context);

	void Append(string text, IJobContext context);

	string GetText(int index, string name);

	int GetIntValue(int index, string name);

	double GetDoubleValue(int index, string name);

	/// <summary>
	/// Four overloads choose the stored type from the argument: string, int, double or DateTime.
	/// </summary>
	void SetValue(int index, string name, string value);

	void SetValue(int index, string name, int value);

	void SetValue(int index, string name, double value);

	void SetValue(int index, string name, DateTime value);

	int IndexOfName(string name);

	int Find(string text, SearchOptions options, bool matchCase, bool wholeWord);

	int CountName(string name);

	int GetCount();
}
