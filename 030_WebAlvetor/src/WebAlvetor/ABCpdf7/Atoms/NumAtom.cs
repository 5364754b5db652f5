using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Atoms
{
  /// <summary>
  /// An atom representing a numeric value.
  /// </summary>
  [Description("An atom representing a numeric value.")]
  [Category("Component")]
  internal sealed class NumAtom : Atom
  {
    internal NumAtom(NAtom inAtom) : base(inAtom) { }
    /// <summary>
    /// Create a number atom.
    /// </summary>
    [Description("Create a number atom.")]
    [Category("Settings")]
    public NumAtom()
    {
      // Creates a native number atom that has no value set.
      mAtom = NAtom.NewFromType(AtomType.Num);
    }
    /// <summary>
    /// Create a number atom from an integer.
    /// </summary>
    /// <param name="value">The value.</param>
    [Description("Create a number atom from an integer.")]
    [Category("Settings")]
    public NumAtom(int value)
    {
      mAtom = NAtom.NewFromType(AtomType.Num);
      mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
      // Keeps this wrapper reachable until the native call finishes, so a finalizer cannot release
      // mAtom while it is in use.
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Create a number atom from a floating point value.
    /// </summary>
    /// <param name="value">The value.</param>
    [Description("Create a number atom from a floating point value.")]
    [Category("Settings")]
    public NumAtom(double value)
    {
      mAtom = NAtom.NewFromType(AtomType.Num);
      mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// The integer value of the number.
    /// </summary>
    [Description("The integer value of the number.")]
    [Category("Settings")]
    public int Num
    {
      get
      {
        // The integer and floating-point values are read and written through separate native
        // properties.
        int num = mAtom.get_PropInt32(AtomMethod.IntValue, 0);
        GC.KeepAlive(this);
        return num;
      }
      set
      {
        mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// The floating point value of the number.
    /// </summary>
    [Description("The floating point value of the number.")]
    [Category("Settings")]
    public double Real
    {
      get
      {
        double real = mAtom.get_PropDouble(AtomMethod.DblValue, 0);
        GC.KeepAlive(this);
        return real;
      }
      set
      {
        mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
        GC.KeepAlive(this);
      }
    }
  }
}
