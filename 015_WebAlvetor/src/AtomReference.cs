/*
 * Points at one slot inside an atom container. A dictionary reference carries a string key with
 * Index left at 0; a list reference carries an index with Key null.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout (LayoutKind.Auto)]
internal struct AtomReference {
		public readonly WebAlvetor.IG.Atoms.Atom Target;

		public readonly string Key;

		public readonly int Index;

		public AtomReference (AtomDictionary dictionary, string key) : this (dictionary, key, true) {}

		public AtomReference (AtomDictionary dictionary, string key, bool flag) {
			Target = dictionary;
			Key = key;
			Index = 0;
		}

		public AtomReference (AtomList list, int index) {
			Target = list;
			Key = null;
			Index = index;
		}
	}
