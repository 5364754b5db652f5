/*
 * Holds the values that tree nodes inherit from their ancestors, keyed by entry name under ordinal
 * comparison. Each value is stored with the indirect object, path and ValidationObject it came
 * from. Parent identifies the node the scope belongs to, and ValidationComparer compares it; Clone
 * gives a derived scope its own copy of the inherited values.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal sealed class TreeScope
    {
        [StructLayout(LayoutKind.Auto)]
        private struct InheritedValue
        {
            public IndirectObject Object;
            public string Path;
            public Atom Atom;
            public ValidationObject VObject;
            public InheritedValue(IndirectObject obj, string path, Atom atom, ValidationObject vobj)
            {
                Object = obj;
                Path = path;
                Atom = atom;
                VObject = vobj;
            }
        }

        private SortedList<string, InheritedValue> _inheritance;

        public readonly Atom Parent;

        public TreeScope(Atom parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Copies the map so that changes made through the clone stay local; the entries are
        /// structs, but the objects they point to are shared.
        /// </summary>
        public TreeScope Clone(Atom parent)
        {
            TreeScope rv = new TreeScope(parent);
            if (_inheritance != null)
            {
                rv._inheritance = new SortedList<string, InheritedValue>(_inheritance);
            }
            return rv;
        }

        /// <summary>
        /// A missing key leaves val at its default, so every output and the result are null, the
        /// same as when nothing has been inherited at all.
        /// </summary>
        public Atom GetInherited(string s, out IndirectObject outObj, out string outPath, out ValidationObject outVObj)
        {
            if (_inheritance == null)
            {
                outObj = null;
                outPath = null;
                outVObj = null;
                return null;
            }

            InheritedValue val;
            _inheritance.TryGetValue(s, out val);

            outObj = val.Object;
            outPath = val.Path;
            outVObj = val.VObject;
            return val.Atom;
        }

        /// <summary>
        /// Replaces any earlier value under the same key.
        /// </summary>
        public void SetInherited(string s, Atom atom, IndirectObject obj, string path, ValidationObject vobj)
        {
            if (_inheritance == null)
            {
                _inheritance = new SortedList<string, InheritedValue>(StringComparer.Ordinal);
            }
            _inheritance[s] = new InheritedValue(obj, path, atom, vobj);
        }
    }
}
