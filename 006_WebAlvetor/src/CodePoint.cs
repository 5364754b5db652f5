using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

///<summary>A Unicode scalar value, which is any Unicode code point except high and low surrogate code points.</summary>
internal readonly struct CodePoint : IComparable, IComparable<CodePoint>, IEquatable<CodePoint> {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly System.Text.Rune rune;

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided UTF-16 code unit.
  /// </summary>
  /// <exception cref="ArgumentException">
  /// <paramref name="utf16CodeUnit" /> is a UTF-16 surrogate code point.
  /// </exception>
  public CodePoint(char utf16CodeUnit) {
    rune = new System.Text.Rune(utf16CodeUnit);
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided Unicode scalar value.
  /// </summary>
  /// <exception cref="ArgumentOutOfRangeException">
  /// <paramref name="value"/> does not represent a value Unicode scalar value.
  /// </exception>
  public CodePoint(int value) {
    rune = new System.Text.Rune(value);
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided Unicode scalar value.
  /// </summary>
  /// <exception cref="ArgumentOutOfRangeException">
  /// <paramref name="value"/> does not represent a value Unicode scalar value.
  /// </exception>
  [CLSCompliant(false)]
  public CodePoint(uint value) {
    rune = new System.Text.Rune(value);
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided UTF-16 surrogate pair.
  /// </summary>
  /// <exception cref="ArgumentException">
  /// <paramref name="highSurrogate"/>  is not a UTF-16 high surrogate code point -or-
  /// <paramref name="lowSurrogate"/> is not a UTF-16 low surrogate code point.
  /// </exception>
  public CodePoint(char highSurrogate, char lowSurrogate) {
    rune = new System.Text.Rune(highSurrogate, lowSurrogate);
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the code point held by the provided value.
  /// </summary>
  internal CodePoint(CodePoint2 source) {
    // Rune's constructor checks the value, so an invalid scalar value from the source throws here.
    rune = new System.Text.Rune(source.GetCodePoint());
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided <see cref="Rune"/>.
  /// </summary>
  public CodePoint(System.Text.Rune value) {
    rune = value;
  }

  /// <summary>
  /// Returns the Unicode scalar value as an integer.
  /// </summary>
  public int GetValue() => rune.Value;

  /// <summary>
  /// Returns a string representation of this Unicode scalar value suitable
  /// for display to an end user.
  /// </summary>
  public override string ToString() => rune.ToString();

  /// <summary>
  /// Returns the hash code for this Unicode scalar value.
  /// </summary>
  public override int GetHashCode() => rune.GetHashCode();

  /// <summary>
  /// Returns a value that indicates whether this instance is equal to a specified object.
  /// </summary>
  public override bool Equals(object obj)
  {
    if (obj is CodePoint that_value) return rune.Equals(that_value.rune);
    // Non-CodePoint objects go to Rune.Equals, so a boxed Rune with the same value also compares
    // equal.
    return (rune.Equals(obj));
  }

  int IComparable.CompareTo(object? value)
  {
    if (value is CodePoint that_value) return (rune.CompareTo(that_value.rune));
    if (value is Rune wvalue) return (rune.CompareTo(wvalue));
    // Null sorts before every value, as IComparable requires.
    if (value is null) return (1);
    // Any type other than CodePoint or Rune is rejected.
    throw new ArgumentException(ManifestStrings.ResolveString(-42399379));
  }

  /// <summary>
  /// Returns a value that indicates whether this instance is equal to a specified object.
  /// </summary>
  public bool Equals(CodePoint other)
  {
    return rune.Equals(other.rune);
  }

  /// <summary>
  /// Compares this Unicode scalar value against a given scalar value.
  /// </summary>
  public int CompareTo(CodePoint other)
  {
    return (rune.CompareTo(other.rune));
  }

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided UTF-16 code unit.
  /// </summary>
  /// <exception cref="ArgumentException">
  /// <paramref name="ch" /> is a UTF-16 surrogate code point.
  /// </exception>
  public static explicit operator CodePoint(char ch) => new CodePoint(ch);

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided Unicode scalar value.
  /// </summary>
  /// <exception cref="ArgumentOutOfRangeException">
  /// <paramref name="value"/> does not represent a value Unicode scalar value.
  /// </exception>
  public static explicit operator CodePoint(int value) => new CodePoint(value);

  /// <summary>
  /// Creates a <see cref="CodePoint"/> from the provided Unicode scalar value.
  /// </summary>
  /// <exception cref="ArgumentOutOfRangeException">
  /// <paramref name="value"/> does not represent a value Unicode scalar value.
  /// </exception>
  [CLSCompliant(false)]
  public static explicit operator CodePoint(uint value) => new CodePoint(value);

  /// <summary>
  /// Conversions with Rune are implicit because every Rune is a valid CodePoint and the reverse
  /// holds too; the int, uint and char conversions are explicit since they can throw.
  /// </summary>
  public static implicit operator CodePoint(Rune value) => new CodePoint(value);
  public static implicit operator Rune(CodePoint value) => value.rune;

  public static bool operator ==(CodePoint left, CodePoint right) => left.Equals(right);

  public static bool operator !=(CodePoint left, CodePoint right) => !left.Equals(right);

  public static bool operator <(CodePoint left, CodePoint right) => left.rune < right.rune;

  public static bool operator <=(CodePoint left, CodePoint right) => left.rune <= right.rune;

  public static bool operator >(CodePoint left, CodePoint right) => left.rune > right.rune;

  public static bool operator >=(CodePoint left, CodePoint right) => left.rune >= right.rune;
}
