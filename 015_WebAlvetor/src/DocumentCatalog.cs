using System.Collections;
using System.Collections.Generic;
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;
using System.ComponentModel;


/// <summary>PDF Catalog Dictionary<para>ISO 32000-1 Section 7.7.2</para></summary>
[Category("Component")]
internal sealed class DocumentCatalog : ParseContext, IEquatable<DocumentCatalog>
{
	#region IEquatable

	/// <summary>Returns true of the two Atoms are the same</summary>
	/// <param name="atom">The atom to compare</param>
	[Category("Settings")]
	[Description("Test whether the two Catalogs are the same.")]
	public bool Equals(DocumentCatalog atom){ return base.Equals((ParseContext)atom); }
	
	/// <summary>
	/// Wraps an existing catalog dictionary; Equals defers to ParseContext, so equality follows the
	/// base comparison.
	/// </summary>
	internal DocumentCatalog(ElementContextKey a, AtomResolver2 b) : base(a, b) {}


    #endregion //IEquatable

    #region Basic Methods


    #endregion //Basic Methods

    #region Entries
    /// <summary>REQUIRED - PDF_Pages (reqd: indirect) Root of Pages Dictionary <para>Table 57</para></summary>
    [Category("Settings"), Description("The root Pages Object.")]
	public FontObject2 Pages
    {
        get;
    }

	/// <summary>OPTIONAL - PDF_Outlines (reqd: indirect) Root of Outline Dictionary <para>Table 57</para></summary>
    [Category("Settings"), Description("The root Outline Object.")]
	public OutlineRoot Outlines
    {
        get;
    }

	/// <summary>OPTIONAL - PDF_Metadata Any document level Metadata (reqd: indirect)<para>Table 57</para></summary>
	[Category("Settings"), Description("Any document level Metadata.")]
	public Metadata Metadata
	{
		get {return nxf(Atom.albi(amuj,"Metadata")) as Metadata;}
		set
		{
			if (value != null)
			{
				// A Metadata object from another document's namespace cannot be referenced here,
				// so the setter throws rather than write a cross-document reference.
				if (value.amul != amul) throw IGException.Create("PDF element created in wrong namespace");
				// The entry is stored as an indirect reference, matching the indirect requirement
				// for catalog Metadata.
				Atom.albk(amuj,"Metadata", new ReferenceAtom(value));
			}
			else Atom.albj(amuj, "Metadata");
		}
	}

	#endregion //Entries

	#region Element Methods (Public)

	[Category("Settings")]
	public ParseContext[] GetChildren()
	{
		string key1 = nwj.aluw(but.yhf, 0);
		// Keeps this wrapper alive until the native call returns, so it is not finalized while nwj
		// is still in use.
		GC.KeepAlive(this);
		return ParseContext.nxk(NumberParser.gem(key1), nwk);

	}

	[Category("Settings")]
	public void Reset()
	{
		nwj.alus(but.yhi, 0);
		GC.KeepAlive(this);

	}

	internal void Flush()
	{
		nwj.alus(but.yhh, 0);
		GC.KeepAlive(this);

	}

	[Category("Settings")]
	public FontObject[] GetAnnotations()
	{
		System.Collections.Generic.List<FontObject> elements = new System.Collections.Generic.List<FontObject>();
		Code[] types = {Code.Font, Code.FontDescendant};
		for (int i = 0; i < nwk.Count; i++)
		{
			FontObject element;
			// Only children whose code is Font or FontDescendant are collected; anything else
			// comes back null and is skipped.
			element = nwk.wcb(i, types) as FontObject;
			if (element != null) elements.Add(element);
		}
		return elements.ToArray();
	}

	/// <summary>Gets the document's named destinations from the names dictionary.<para>ISO 32000-1 7.11.3 Table 30</para></summary>
	[Category("Settings")]
	public IDictionary<string,DestinationPage> GetNamedDestinations()
	{
		// get dests nametlist
		Atom nameDictionary = nxd(Atom.albi(amuj,"Names"));
		// If Names or Dests is absent, nameTree is null and the extraction below returns at once,
		// leaving the result empty.
		Atom nameTree = nxd(Atom.albi(nameDictionary,"Dests"));

		// fill output table with nametree values, up to 100 levels deep
		Dictionary<string, DestinationPage> output = new Dictionary<string, DestinationPage>();
		// The depth limit of 100 stops runaway recursion on cyclic or very deep name trees.
		ExtractNameTreeLeaves(amuk.ansl,nameTree,output, 100);
		return output;
	}

	// recursive method used by previous method

	private void ExtractNameTreeLeaves(AtomResolver2 map, Atom node, Dictionary<string,DestinationPage> output, 
		int maxLevels)
	{
		// abort at the maximum level or if node is null or invalid
		node = nxd(node);
		// The post-decrement tests the current budget, so with 100 passed in, nodes at depths 0
		// through 100 are visited.
		if (maxLevels-- < 0 || node == null || !(node is AtomDictionary))
			return;
		// Recursive case
		AtomList kidsList = nxd(Atom.albi(node,"Kids")) as AtomList;
		if (kidsList != null)
		{
		    // Kids are walked before this node's own Names, so on a duplicate key the later entry
		    // overwrites the earlier one.
		    foreach (Atom child in kidsList)
				ExtractNameTreeLeaves(map, child, output, maxLevels);
		}
		
		// Process names in this node
		AtomList namesList = nxd(Atom.albi(node,"Names")) as AtomList;
		if (namesList != null)
		{
			// Names holds alternating key/value pairs; an odd trailing item is ignored, for
			// example 7 items give 3 pairs.
			int namescount = (namesList.Count/2);
			for (int i = 0; i < namescount; i++)
			{
				// Get name
				TextAtom name = nxd(namesList[i*2]) as TextAtom;
				
				// Get destination
				ParseContext destinationNode = nxf(namesList[i*2+1]);
				// The destination context is disposed once its data has been copied into the new
				// DestinationPage.
				using (destinationNode)
				{
					// Add a DestinationPage to our output dictionary.
					output[name.amxf] = new DestinationPage(destinationNode.amud, destinationNode.amuk.ansl);
				}
			}
		}
	}

	#endregion //Element Methods (Public)
	
	#region Element Methods (Internal)
	
	#endregion //Element Methods (Internal)
	
}
