/*
 * Wraps an internal atom of string type and exposes its text as a property. Reads and writes go
 * through the wrapped atom's string property, keyed by the Text method at index 0, and each access
 * ends with GC.KeepAlive so the wrapper stays reachable until that call has returned.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf6.Atoms
{
    /// <summary>Represents a textual value.</summary>
    [Category("Component")]
    [Description("An atom representing a textual value.")]
    internal sealed class StringAtom : Atom
    {
        /// <summary>
        /// Wraps an existing internal atom rather than creating one; the base constructor takes
        /// ownership of it.
        /// </summary>
        internal StringAtom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) : base(inAtom) {}

        /// <summary>Creates a new StringAtom.</summary>
        [Category("Settings")]
        [Description("Create a string atom.")]
        public StringAtom()
        {
            this.mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf8.Internal.AtomType.String);
        }

        /// <summary>Creates a new StringAtom and sets its content.</summary>
        /// <param name="value">The text.</param>
        [Category("Settings")]
        [Description("Create a string atom from a string.")]
        public StringAtom(String value)
        {
            this.mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf8.Internal.AtomType.String);
            // Uses the same Text key and index 0 that the Text property reads, so the value set
            // here is what Text returns.
            this.mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Text, 0, value);

            GC.KeepAlive(this);
        }

        /// <summary>Gets or sets the text of the string.</summary>
        [Category("Settings")]
        [Description("The text of the string.")]
        public String Text
        {
            get
            {
                String res = this.mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Text, 0);

                // Keeps this wrapper reachable until the read above completes.
                GC.KeepAlive(this);

                return res;
            }
            set
            {
                // Writes through the same key the getter reads.
                this.mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Text, 0, value);

                GC.KeepAlive(this);
            }
        }
    }
}
