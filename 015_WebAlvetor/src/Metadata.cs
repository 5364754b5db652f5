using System;
using System.ComponentModel;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

[System.ComponentModel.Category ("Component")]
internal sealed class Metadata : ContentStream, IEquatable<Metadata> {
		/// <summary>
		/// Builds the object from an existing key and resolver without registering it with a
		/// parent.
		/// </summary>
		internal Metadata (ElementContextKey key, AtomResolver2 resolver) : base (key, resolver) {}

		/// <summary>
		/// Constructs a new Metadata object.
		/// </summary>
		/// <param name="parent">Owner of the object. May be null.</param>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"Metadata constructor.")]
		public Metadata (AtomResolver2 parent) : base (StringTable.adwg (1990458742)) {
			// Registration comes after the base setup so the parent receives a fully built object.
			if (parent != null) parent.wcj (this);
		}

		/// <summary>
		/// Constructs a new Metadata object.
		/// </summary>
		/// <param name="parent">Owner of the object. May be null.</param>
		/// <param name="parse">XML string to parse.</param>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"Metadata constructor.")]
		public Metadata (AtomResolver2 parent, string parse) : base (StringTable.adwg (1990458742)) {
			// Parsing happens before registration, so a parse failure throws before the parent
			// ever holds this object.
			qkf (parse);
			if (parent != null) parent.wcj (this);
		}

		/// <summary>
		/// Constructs a new Metadata object.
		/// </summary>
		/// <param name="parent">Owner of the object. May be null.</param>
		/// <param name="parseBytes">XML byte array to parse.</param>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"Metadata constructor.")]
		public Metadata (AtomResolver2 parent, byte [] parseBytes) : base (StringTable.adwg (1990458742)) {
			// Same order as the string form: bytes are parsed first, registration follows only on
			// success.
			__n431e962aca91ade8a5db3538 (parseBytes);
			if (parent != null) parent.wcj (this);
		}


		/// <summary>
		/// Test whether the two Metadata objects are the same.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>Boolean indicating if the objects are the same.</returns>

		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"Test whether the two Metadata objects are the same.")]
		public bool Equals(Metadata obj) {
			// Equality is decided entirely by the base stream's comparison; this adds no field
			// checks.
			return base.Equals (obj);
		}

		/// <summary>
		/// The Title entry within the Metadata. This corresponds to the dc:title entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Title entry within the Metadata. This corresponds to the dc:title entry.")]
		public string Title {
			// Each entry is read and written through the same key, so getter and setter always
			// address one metadata entry.
			get {
				return nyg (StringTable.adwg (1990458763));
			} set {
				nyk (StringTable.adwg (1990458763), value);
			}
		}

		/// <summary>
		/// The Author entry within the Metadata. This corresponds to the dc:creator entry. 
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
		public string Author {
			get {
				return nyg (StringTable.adwg (1990458779));
			} set {
				nyk (StringTable.adwg (1990458779), value);
			}
		}

		/// <summary>
		/// The Subject entry within the Metadata. This corresponds to the dc:description entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
		public string Subject {
			get {
				return nyg (StringTable.adwg (1990458804));
			} set {
				nyk (StringTable.adwg (1990458804), value);
			}
		}

		/// <summary>
		/// The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
		public string Keywords {
			get {
				return nyg (StringTable.adwg (1990458822));
			} set {
				nyk (StringTable.adwg (1990458822), value);
			}
		}

		/// <summary>
		/// The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
		public string Creator {
			get {
				return nyg (StringTable.adwg (1990458833));
			} set {
				nyk (StringTable.adwg (1990458833), value);
			}
		}

		/// <summary>
		/// The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
		public string Producer {
			get {
				return nyg (StringTable.adwg (1990458851));
			} set {
				nyk (StringTable.adwg (1990458851), value);
			}
		}

		/// <summary>
		/// The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
		public string CreationDate {
			// Dates are stored and returned as strings; no date parsing or validation happens
			// here.
			get {
				return nyg (StringTable.adwg (1990458878));
			} set {
				nyk (StringTable.adwg (1990458878), value);
			}
		}

		/// <summary>
		/// The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.
		/// </summary>
		[System.ComponentModel.Category ("Settings"), System.ComponentModel.Description (@"The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
		public string ModDate {
			// Shares the read and write helpers with the other entries, differing only in key.
			get {
				return nyg (StringTable.adwg (1990458389));
			} set {
				nyk (StringTable.adwg (1990458389), value);
			}
		}
	
}
