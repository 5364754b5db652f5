/*
 * Wraps a stream dictionary as a form object whose bounding box and transform are stored as list
 * entries. The getters resolve each entry through Resolve and build a Rectangle2 or AffineMatrix
 * from the list's text; the setters write lists built by AtomList.FromRect or AtomList.FromMatrix.
 * The public constructor creates the stream under a fixed table name and registers it with a
 * resolver when one is given. Entry collection, value text and flag reads delegate to inherited
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Atom = WebAlvetor.IG.Atoms.Atom;

[Category("Component")]
internal sealed class FormXObject : ContentStream, System.IEquatable<FormXObject>
{
        /// <summary>
        /// This constructor passes key and resolver straight to the base and performs no
        /// registration of its own.
        /// </summary>
        internal FormXObject(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver)
{
        }

        /// <summary>StreamObject constructor.</summary>
        [Category("Settings")]
        [Description("StreamObject constructor.")]
        public FormXObject(AtomResolver2 resolver) : base(StringTable.Get(1990459312))
{
            // With a null resolver the object is built but not registered.
            if (resolver != null)
                resolver.Register(this);
        }

        /// <summary>Test whether the two FormXObjects are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two FormXObjects are the same.")]
        public bool Equals(FormXObject other)
{
            // Equality adds nothing beyond the base comparison.
            return base.Equals(other);
        }

        /// <summary>The rect defining the bounding box of the graphic. Content will be clipped to this area.</summary>
        [Category("Settings")]
        [Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
        public Rectangle2 BoundingBox
{
            get
{
                AtomList list = Resolve(Atom.GetItem(StreamDictionary, StringTable.Get(1990524546))) as AtomList;
                // A missing entry, or one that is not an AtomList, yields a Rectangle2 built from
                // an empty string rather than null, unlike Transform.
                return new Rectangle2((list != null) ? list.ToString() : string.Empty);
            }

            set
{
                Atom.SetItem(StreamDictionary, StringTable.Get(1990524546), (Atom)AtomList.FromRect(value));
            }
        }

        /// <summary>The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.</summary>
        [Category("Settings")]
        [Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
        public AffineMatrix Transform
{
            get
{
                AtomList list = Resolve(Atom.GetItem(StreamDictionary, StringTable.Get(1990517117))) as AtomList;
                // Absent or non-list entries return null. The setter removes the entry when given
                // null, so assigning null and reading back gives null.
                if (list == null)
                    return null;
                return new AffineMatrix(list.ToString());
            }

            set
{
                if (value == null)
                    Atom.RemoveItem(StreamDictionary, StringTable.Get(1990517117));
                else
                    Atom.SetItem(StreamDictionary, StringTable.Get(1990517117), (Atom)AtomList.FromMatrix(value));
            }
        }

        [Category("Operation")]
        public System.Collections.Generic.IDictionary<string, WebAlvetor.IG.Atoms.Atom> GetEntries(string prefix)
{
            return GetEntries(prefix, false, false, null, null);
        }

        [Category("Operation")]
        public System.Collections.Generic.IDictionary<string, WebAlvetor.IG.Atoms.Atom> GetEntries(string prefix, bool keysOnly, bool suppressCallbacks, System.Collections.Generic.ISet<int> excludedIds, System.Collections.Generic.ISet<WebAlvetor.IG.Atoms.Atom> excludedAtoms)
{
            // A fresh SortedSet is supplied so CollectEntries always receives a set; excludedAtoms
            // is passed through even when null.
            if (excludedIds == null)
                excludedIds = new System.Collections.Generic.SortedSet<int>();
            System.Collections.Generic.IDictionary<string, WebAlvetor.IG.Atoms.Atom> result = new System.Collections.Generic.Dictionary<string, WebAlvetor.IG.Atoms.Atom>();
            // Each call fills a new Dictionary, starting from ObjectAtom, so results are never
            // shared between calls.
            CollectEntries(this.ObjectAtom, prefix, false, keysOnly, suppressCallbacks, false, excludedIds, excludedAtoms, result);
            return result;
        }

        [Category("Operation")]
        public string Describe(ParseContext context, string key, string fallback)
{
            return GetValueText(this, context, StringTable.Get(1990646460), key, fallback);
        }

        [Category("Settings")]
        public int GetFlags()
{
            int flags = Properties.GetInt(PropertyKey.Flags, 0);
            // GC.KeepAlive keeps this object reachable until the property read has returned.
            GC.KeepAlive(this);
            return flags;
        }
}
