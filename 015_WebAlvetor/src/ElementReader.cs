/*
 * Turns a form field reached through a COM wrapper into a PatternContext holding the field
 * description, its page-relative box and its page number. Read dispatches on the field type to the
 * check box, drop-down or text-input reader and returns null for any other type. Each reader that
 * builds a result takes the field's range child and passes it to ReadBounds and
 * GetActivePageNumber. Every property and member name is fetched from StringTable by numeric key.
 */
using System;
using System.Collections.Generic;

internal static class ElementReader
{
  private static PatternContext ReadCheckBox(ComObjectWrapper field)
  {
    PatternContext context = new PatternContext();
    context.CheckBox = new CheckBoxField();
    context.CheckBox.Name = (string) field.GetValue(StringTable.GetString(1990487697));
    // The checked state is captured first and then cleared on the live field when set, so reading
    // changes the document while the context keeps the original true.
    context.CheckBox.Checked = (bool) field.GetChild(StringTable.GetString(1990204997)).GetValue(StringTable.GetString(1990646546));
    if (context.CheckBox.Checked)
      field.GetChild(StringTable.GetString(1990204997)).SetProperty(StringTable.GetString(1990646546), false);
    ComObjectWrapper range = field.GetChild(StringTable.GetString(1990505674));
    context.Box = ElementReader.ReadBounds(range);
    context.Index = ElementReader.GetActivePageNumber(range);
    return context;
  }

  private static PatternContext ReadDropDown(ComObjectWrapper field)
  {
    PatternContext context = new PatternContext();
    context.DropDown = new DropDownField();
    context.DropDown.Name = (string) field.GetValue(StringTable.GetString(1990487697));
    // Each entry's name becomes both the key and the value of its drop-down item.
    foreach (ComObjectWrapper entry in field.GetChild(StringTable.GetString(1990205012)).GetChild(StringTable.GetString(1990205019)).EnumerateItems())
    {
      string entryName = (string) entry.GetValue(StringTable.GetString(1990487697));
      context.DropDown.Items.Add(new KeyValuePair<string, string>(entryName, entryName));
    }
    ComObjectWrapper range = field.GetChild(StringTable.GetString(1990505674));
    // The same child value feeds the height computed in ReadBounds.
    context.DropDown.FontSize = (float) range.GetChild(StringTable.GetString(1990498619)).GetValue(StringTable.GetString(1990497440));
    context.Box = ElementReader.ReadBounds(range);
    context.Index = ElementReader.GetActivePageNumber(range);
    return context;
  }

  private static bool IsWhiteSpace(string text)
  {
    // An empty string has no non-whitespace character and counts as whitespace.
    for (int index = 0; index < text.Length; ++index)
    {
      if (!char.IsWhiteSpace(text[index]))
        return false;
    }
    return true;
  }

  private static PatternContext ReadTextInput(ComObjectWrapper field)
  {
    PatternContext context = new PatternContext();
    ComObjectWrapper range = field.GetChild(StringTable.GetString(1990505674));
    string text = (string) range.GetValue(StringTable.GetString(1990482147));
    // Only a field whose range text is null, empty or whitespace yields a context; any visible
    // text returns null.
    if (text != null && !ElementReader.IsWhiteSpace(text))
      return null;
    context.TextInput = new TextInputField();
    context.TextInput.Name = (string) field.GetValue(StringTable.GetString(1990487697));
    context.TextInput.FontSize = (float) range.GetChild(StringTable.GetString(1990498619)).GetValue(StringTable.GetString(1990497440));
    context.TextInput.DefaultText = string.Empty;
    context.Box = ElementReader.ReadBounds(range);
    context.Index = ElementReader.GetActivePageNumber(range);
    return context;
  }

  public static PatternContext Read(BoolBox.WdFieldType fieldType, ComObjectWrapper field)
  {
    if (fieldType == BoolBox.WdFieldType.wdFieldFormCheckBox)
      return ElementReader.ReadCheckBox(field);
    if (fieldType == BoolBox.WdFieldType.wdFieldFormDropDown)
      return ElementReader.ReadDropDown(field);
    return fieldType == BoolBox.WdFieldType.wdFieldFormTextInput ? ElementReader.ReadTextInput(field) : null;
  }

  public static float GetHorizontalPosition(ComObjectWrapper range)
  {
    // The position queries pass one WdInformation selector and unbox the result, so a boxed value
    // of another type throws InvalidCastException.
    return (float) range.GetValue(StringTable.GetString(1990205045), new object[1]
    {
      BoolBox.WdInformation.wdHorizontalPositionRelativeToPage
    });
  }

  private static float GetVerticalPosition(ComObjectWrapper range)
  {
    return (float) range.GetValue(StringTable.GetString(1990205045), new object[1]
    {
      BoolBox.WdInformation.wdVerticalPositionRelativeToPage
    });
  }

  public static int GetActivePageNumber(ComObjectWrapper range)
  {
    return (int) range.GetValue(StringTable.GetString(1990205045), new object[1]
    {
      BoolBox.WdInformation.wdActiveEndPageNumber
    });
  }

  public static FloatBox ReadBounds(ComObjectWrapper range)
  {
    float left = ElementReader.GetHorizontalPosition(range);
    float top = ElementReader.GetVerticalPosition(range);
    // Height is the font-size value times 1.23, so a size of 10 gives 12.3.
    float height = (float) range.GetChild(StringTable.GetString(1990498619)).GetValue(StringTable.GetString(1990497440)) * 1.23f;
    ComObjectWrapper container = range.GetChild(StringTable.GetString(1990472954));
    ComObjectWrapper endPart = container.GetChild(StringTable.GetString(1990207030));
    ComObjectWrapper layout = container.GetChild(StringTable.GetString(1990205063));
    _ = (float) layout.GetValue(StringTable.GetString(1990205079));
    range.Invoke(StringTable.GetString(1990205088));
    // The right edge comes from the child reached through the container's end part, read after
    // invoking members on range and on that child with wdCharacter and wdMove.
    ComObjectWrapper endPosition = endPart.GetChild(StringTable.GetString(1990205109));
    endPosition.Invoke(StringTable.GetString(1990205125), new object[] { BoolBox.WdUnits.wdCharacter, BoolBox.WdMovementType.wdMove });
    float right = ElementReader.GetHorizontalPosition(endPosition);
    // When the end lies left of the start, right falls back to the difference of two layout
    // values. With left 100, end 80 and values 500 and 72, right becomes 428 and width 328; if the
    // fallback is still left of start, no box is returned.
    if (right < left)
    {
      right = (float) layout.GetValue(StringTable.GetString(1990205129)) - (float) layout.GetValue(StringTable.GetString(1990205145));
      if (right < left)
        return null;
    }
    float width = right - left;
    return new FloatBox(left, top, width, height);
  }
}
