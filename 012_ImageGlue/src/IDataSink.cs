/*
 * Declares the operations a sink offers to callers that write formatted or aligned text, register
 * named items with font options and style flags, and read or set typed values addressed by an
 * index plus a name. It also exposes paired getters and setters for mode, flags and level, as well
 * as a page index, a length and a snapshot of default graphics settings.
 */
using System;
using System.Runtime.CompilerServices;

internal interface IDataSink
{
    int GetPageIndex();
    Graphics.SettingsSnapshot GetDefaults();
    void SetMode(int mode);
    int GetFlags();
    void SetFlags(int flags);
    string FormatText(string text, string format, bool trim, TextAlignment alignment);
    void WriteText(string text, TextAlignment alignment);
    string GetNameAt(int index, string defaultName);
    int GetSize(string name);
    int AddItem(string name, FontOptions options, bool bold, bool italic);
    int GetIdOf(string name);
    int GetMode();
    int GetLength();
    int GetLevel();
    void SetLevel(int level);
    int FindIndex(int start, string name);
    void SetStringValue(int index, string name, string value);
    void SetDateValue(int index, string name, System.DateTime value);
    void SetIntValue(int index, string name, int value);
    void SetDoubleValue(int index, string name, double value);
    double GetNumber(int index, string name);
}
