/*
 * Represents a PDF number as an atom backed by a native handle that is accessed through two
 * separate accessors, one for integers and one for doubles. Constructors create a fresh Num-typed
 * native atom and, when given a value, write it through the matching accessor; the Num and Real
 * properties then read and write that same native atom.
 */
namespace WebAlvetor.ABCpdf6
{
    namespace Atoms
    {
        #region auto-generated code
        using System;
        using System.ComponentModel;
        using WebAlvetor.ABCpdf5.Objects;
        using WebAlvetor.ABCpdf8.Internal;

        /// <summary>
        /// <para>An atom representing a numeric value.</para>
        /// </summary>
        [Description("An atom representing a numeric value.")]
        [Category("Component")]
        internal sealed class NumAtom : Atom
        {
            #region public and/or internal members
            /// <summary>
            /// Adopts an existing native atom handle without checking that it is numeric.
            /// </summary>
            internal NumAtom(NAtom inAtom) : base(inAtom) {}
            #endregion
            #region protected and cached members
            #endregion
            #region member factory methods
            #endregion
            #region constructors
            /// <summary>
            /// <para>Create a number atom.</para>
            /// </summary>
            [Description("Create a number atom.")]
            [Category("Settings")]
            public NumAtom()
            {
                // Creates a number atom without writing a value, leaving whatever default the
                // native atom starts with.
                mAtom = NAtom.NewFromType(AtomType.Num);
            }
            /// <summary>
            /// <para>Create a number atom from an integer.</para>
            /// </summary>
            [Description("Create a number atom from an integer.")]
            [Category("Settings")]
            public NumAtom(int value)
            {
                mAtom = NAtom.NewFromType(AtomType.Num);
                // An integer argument is stored through the integer accessor, so new NumAtom(3)
                // sets IntValue to 3.
                mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
                // Keeps the wrapper reachable until the native write finishes.
                GC.KeepAlive(this);
            }
            /// <summary>
            /// <para>Create a number atom from a floating point value.</para>
            /// </summary>
            [Description("Create a number atom from a floating point value.")]
            [Category("Settings")]
            public NumAtom(double value)
            {
                mAtom = NAtom.NewFromType(AtomType.Num);
                // A double is stored through the double accessor, so new NumAtom(2.5) writes 2.5
                // as DblValue.
                mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
                GC.KeepAlive(this);
            }
            #endregion
            #region destructors
            #endregion
            #region properties
            /// <summary>
            /// <para>The integer value of the number.</para>
            /// </summary>
            [Description("The integer value of the number.")]
            [Category("Settings")]
            public int Num
            {
                get
                {
                    // Reads the native value through the integer accessor; how a non-integer value
                    // is converted is up to the native atom.
                    int v = mAtom.get_PropInt32(AtomMethod.IntValue, 0);
                    GC.KeepAlive(this);
                    return v;
                }
                set
                {
                    mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
                    GC.KeepAlive(this);
                }
            }
            /// <summary>
            /// <para>The floating point value of the number.</para>
            /// </summary>
            [Description("The floating point value of the number.")]
            [Category("Settings")]
            public double Real
            {
                get
                {
                    // Reads through the double accessor, the counterpart of NumAtom(double) and
                    // the Real setter.
                    double v = mAtom.get_PropDouble(AtomMethod.DblValue, 0);
                    GC.KeepAlive(this);
                    return v;
                }
                set
                {
                    mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
                    GC.KeepAlive(this);
                }
            }
            #endregion
            #region methods
            #endregion
        }
        #endregion auto-generated code
    }
}
