/*
 * Copies one page of a source document onto the target's current page through a native call. It
 * can then carry over that page's annotations and form fields, apply an opacity, and graft the
 * page's structure-tree elements into the target's structure tree. ApplyCorrection drives the
 * work: it calls AddPage, which calls InvokeNative and, when transforming, CopyAnnotations and the
 * annotation-geometry helpers. It then calls ApplyAlpha and rebuilds structure links. A
 * NativeHandleMap is the shared state: its forward and reverse id maps collect source-to-target
 * object pairs from the copy steps, and every later remapping reads them. The current page, origin
 * and units of both documents are saved and restored around the copy.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;

internal static class ElementTransformHelper
{
	/// <summary>
	/// Shortest overload: it does no object mapping, passes no native option and no handle map, so
	/// the target structure tree is never touched.
	/// </summary>
	public static int ApplyCorrection(Document2 target, Document2 source, int page, XRect2 rect, bool transform, double? alpha)
	{
		return ApplyCorrection(target, source, page, rect, transform, false, alpha, false, null);
	}

	/// <summary>
	/// Same as the full overload, but the created structure group is dropped.
	/// </summary>
	public static int ApplyCorrection(Document2 target, Document2 source, int page, XRect2 rect, bool transform, bool mapObjects, double? alpha, bool nativeOption, NativeHandleMap handles)
	{
		SvgDocument structureGroup;
		return ApplyCorrection(target, source, page, rect, transform, mapObjects, alpha, nativeOption, handles, out structureGroup);
	}

	/// <summary>
	/// Returns the value produced by the native page copy. Alpha is an opacity on a 0–255 scale,
	/// and null leaves opacity unchanged. For example, 128 becomes 128/255 ≈ 0.502 before it
	/// reaches ApplyAlpha. structureGroup is non-null only when the structure elements were
	/// actually grafted.
	/// </summary>
	public static int ApplyCorrection(Document2 target, Document2 source, int page, XRect2 rect, bool transform, bool mapObjects, double? alpha, bool nativeOption, NativeHandleMap handles, out SvgDocument structureGroup)
	{
		structureGroup = null;
		// A null alpha skips the check. Any value outside 0–255 is rejected before anything is
		// copied.
		if (alpha.HasValue && (alpha.Value < 0d || alpha.Value > 255d))
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42025790));
		}
		// When mapping is requested without a map, one is created over the target's native
		// document.
		if (mapObjects && handles == null)
		{
			handles = new NativeHandleMap(target, () => target.nativeDocument);
		}
		if (mapObjects)
		{
			// The map is loaded before the copy and NewKeys is emptied, so the later structure
			// pass only sees ids recorded during this call.
			handles.Load();
			handles.NewKeys.Clear();
		}
		// Annotation ids are collected only when transforming. CopyAnnotations fills this list
		// inside AddPage, and it is reused below for opacity.
		List<int> annotationIds = transform ? new List<int>() : null;
		int result = AddPage(target, source, page, rect, transform, nativeOption, annotationIds, handles);
		if (mapObjects)
		{
			// Reloaded after the native copy so the id maps reflect the objects it just produced.
			handles.Load();
		}
		// 255 means fully opaque, so no opacity state is added.
		if (alpha.HasValue && alpha.Value < 255d)
		{
			try
			{
				string stateName;
				int stateId;
				// One state name and id is created for the page content, and every copied
				// annotation appearance reuses it.
				ApplyAlpha(target, alpha.Value / 255d, out stateName, out stateId);
				if (annotationIds != null)
				{
					foreach (int annotationId in annotationIds)
					{
						ApplyAlphaToAnnotation(target, annotationId, stateName, stateId);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while rewriting content is wrapped, keeping the original exception
				// as the inner one.
				throw IGException.Create(ManifestStrings.ResolveString(-42025767), ex);
			}
		}
		// Without mapping there is no id map to relink structure with, so the structure tree is
		// left as is.
		if (!mapObjects || handles == null)
		{
			return result;
		}
		StructureTree sourceTree = new StructureTree(source);
		if (sourceTree.GetStructTree() == null)
		{
			return result;
		}
		// AddPage restored the source's current page, so it is set again here. source.CurrentPage
		// must name the copied page for the id remapping and the form lookup below.
		source.PageNumber = page;
		List<StructureTree.ContentTag> tags = new List<StructureTree.ContentTag>();
		// Only objects newly copied in this call that carry a structure key become tags. Ids that
		// no longer resolve in the source store are skipped.
		foreach (long key in handles.NewKeys)
		{
			IndirectObject obj = source.IndirectObjectStore[(int)key];
			if (obj != null)
			{
				StructureTree.ContentTag tag = new StructureTree.ContentTag(obj, obj, sourceTree.GetIdMapper());
				if (tag.HasKey())
				{
					tags.Add(tag);
				}
			}
		}
		if (tags.Count == 0)
		{
			return result;
		}
		// The target structure tree is prepared before its root object is used as a redirect
		// below.
		StructureTree targetTree = new StructureTree(target);
		targetTree.EnsureStructure();
		PageElement3 targetCatalog = new PageElement3(target.IndirectObjectStore.Catalog);
		PageElement3 sourceCatalog = new PageElement3(source.IndirectObjectStore.Catalog);
		// The set removes duplicates when several tags point at the same structure element.
		HashSet<IndirectObject> referenced = new HashSet<IndirectObject>();
		foreach (StructureTree.ContentTag tag in tags)
		{
			foreach (IndirectObject obj in tag.GetReferencedObjects())
			{
				referenced.Add(obj);
			}
		}
		// Complete sibling groups are replaced by their parent, so only the topmost subtrees are
		// copied, in tree order.
		List<IndirectObject> roots = CollapseToRoots(referenced);
		// References under four named keys are redirected rather than copied: two go to the
		// target's current page, one to the target catalog and one to the target structure-tree
		// root object.
		ObjectSubset subset = new ObjectSubset(source.IndirectObjectStore);
		subset.Redirects[ManifestStrings.ResolveString(-42018473)] = target.CurrentPage;
		subset.Redirects[ManifestStrings.ResolveString(-42070943)] = target.CurrentPage;
		subset.Redirects[ManifestStrings.ResolveString(-42072561)] = target.RootCatalogId;
		subset.Redirects[ManifestStrings.ResolveString(-42073717)] = targetTree.GetStructTree().GetOwningDocument().ObjectId;
		// Ids the native copy already produced are pre-seeded so the subset reuses those objects
		// instead of duplicating them. The source page itself always maps to the target's current
		// page.
		foreach (KeyValuePair<long, long> pair in handles.ForwardMap)
		{
			subset.RemappedIds[(int)pair.Key] = pair.Key == source.CurrentPage ? target.CurrentPage : (int)pair.Value;
		}
		// This is the reference filter handed to AddObject. It accepts any object already in the
		// forward map. Otherwise it accepts only references under one named key whose dictionary
		// lacks a second named key.
		Func<IndirectObject, DictAtom, string, bool> keepReference = (obj, dict, key) =>
		{
			if (handles.ForwardMap.ContainsKey(obj.ObjectId))
			{
				return true;
			}
			return key == ManifestStrings.ResolveString(-42071027) && !dict.HasKey(ManifestStrings.ResolveString(-42070639));
		};
		foreach (IndirectObject root in roots)
		{
			subset.AddObject(root, keepReference);
		}
		// A class map held inline, with no owning object, is first added to the source as its own
		// object so it can be copied and remapped like the rest. classMapId stays 0 when there is
		// no class map, which skips the merge further down.
		DictElement<ArrayElement<AnnotatedElement>> sourceClassMap = sourceCatalog.GetPageTransitions().GetClassMap();
		int classMapId = 0;
		if (sourceClassMap != null)
		{
			if (sourceClassMap.GetOwningDocument() == null)
			{
				classMapId = source.AddObject(sourceClassMap.GetAtom().ToString());
			}
			else
			{
				classMapId = sourceClassMap.GetOwningDocument().ObjectId;
			}
			subset.AddObject(source.IndirectObjectStore[classMapId]);
		}
		subset.CopyTo(target.IndirectObjectStore);
		// The source page is skipped so the forward map keeps the target made by the native copy.
		// That entry is read below as a FormXObject.
		foreach (KeyValuePair<int, int> pair in subset.RemappedIds)
		{
			if (pair.Key != source.CurrentPage)
			{
				handles.ForwardMap[pair.Key] = pair.Value;
				handles.ReverseMap[pair.Value] = pair.Key;
			}
		}
		SvgDocument parent;
		int insertAt;
		// Finds where the new group goes in the target tree, usually right after the structure
		// content of the nearest earlier page.
		FindInsertPoint(target, targetTree, out parent, out insertAt);
		LinkIndex links = targetTree.GetIdMapper();
		foreach (StructureTree.ContentTag tag in tags)
		{
			// Each tag's owner is re-linked in the target. A single first key becomes a single
			// link; otherwise every referenced object is listed in a new reference array.
			IndirectObject owner = target.IndirectObjectStore[(int)handles.ForwardMap[tag.owner.ObjectId]];
			if (tag.firstKey != null)
			{
				if (tag.GetFirstReference() == null)
				{
					// A first key with no resolvable reference cannot be relinked, so the copy
					// fails here.
					throw new Exception(ManifestStrings.ResolveString(-42025676) + tag.firstKey + ManifestStrings.ResolveString(-42025711));
				}
				IndirectObject reference = target.IndirectObjectStore[(int)handles.ForwardMap[tag.GetFirstReference().ObjectId]];
				links.AddLink(owner, reference, false);
			}
			else
			{
				ArrayAtom references = new ArrayAtom();
				foreach (IndirectObject obj in tag.GetReferencedObjects())
				{
					ReferenceAtom2 referenceAtom = new ReferenceAtom2();
					referenceAtom.ObjectNumber = (int)handles.ForwardMap[obj.ObjectId];
					references.Append(referenceAtom);
				}
				links.AddLinkTarget(owner, references, false);
			}
		}
		// Flush runs once, after all links for this page have been added.
		links.Flush();
		// A new grouping element with a fixed id and class wraps all copied roots. Parent and
		// child pointers are set on both sides so the tree stays consistent.
		SvgDocument group = new SvgDocument(targetCatalog, CreateMode.Default);
		group.SetId(ManifestStrings.ResolveString(-42022271));
		group.SetClass(ManifestStrings.ResolveString(-42025605));
		group.SetKids(new ArrayElement<Element>(group, CreateMode.Default));
		foreach (IndirectObject root in roots)
		{
			SvgDocument child = new SvgDocument(target.IndirectObjectStore[(int)handles.ForwardMap[root.ObjectId]]);
			group.GetDefs().Add(child);
			child.SetHead(group);
		}
		parent.GetDefs().Insert(insertAt, group);
		group.SetHead(parent);
		List<SvgDocument> elements = new List<SvgDocument>();
		// Collects every structure element inside the new group, including nested ones, for
		// content rewiring.
		ElementExtensions.VisitElements(group, element =>
		{
			SvgDocument structElement = element as SvgDocument;
			if (structElement != null)
			{
				elements.Add(structElement);
			}
			return false;
		}, null);
		// The page content now lives inside the form object created from the source page.
		// Structure content must therefore point into that form, with the target page as the
		// element's page.
		AppearanceStream appearance = new AppearanceStream((FormXObject)target.IndirectObjectStore[(int)handles.ForwardMap[source.CurrentPage]]);
		StyleRule pageRule = new StyleRule((PageRef)target.IndirectObjectStore[target.CurrentPage]);
		foreach (SvgDocument element in elements)
		{
			bool pageSet = false;
			// A numeric kid (for example 5) is replaced by a reference element with length 5 whose
			// stream is the form. The element's page is set on its first replacement only.
			// Existing reference kids whose GetMask is null are pointed at the form as well.
			for (int index = 0; index < element.GetDefs().Count; index++)
			{
				Element kid = element.GetDefs()[index];
				if (kid.GetNumber() != null)
				{
					ImageResourceElement contentReference = new ImageResourceElement(element, CreateMode.Default);
					contentReference.SetName(ManifestStrings.ResolveString(-42022905));
					contentReference.SetLength(kid.GetNumber().IntValue);
					contentReference.SetStream(appearance);
					element.GetDefs()[index] = contentReference;
					if (!pageSet)
					{
						element.SetStyle(pageRule);
						pageSet = true;
					}
				}
				else
				{
					ImageResourceElement existing = kid as ImageResourceElement;
					if (existing != null && existing.GetMask() == null)
					{
						existing.SetStream(appearance);
					}
				}
			}
		}
		// Role entries are merged: only name-valued source entries for keys the target lacks are
		// duplicated. Entries already in the target win.
		DictAtom sourceRoles = sourceCatalog.GetOwningDocument().ResolveAtom(Atom.GetChild(sourceTree.GetStructTree().GetOwningDocument().Content, ManifestStrings.ResolveString(-42032751))) as DictAtom;
		if (sourceRoles != null)
		{
			DictAtom targetRoles = targetCatalog.GetOwningDocument().ResolveAtom(Atom.GetChild(targetTree.GetStructTree().GetOwningDocument().Content, ManifestStrings.ResolveString(-42032751))) as DictAtom;
			if (targetRoles == null)
			{
				targetRoles = (DictAtom)Atom.SetChild(targetTree.GetStructTree().GetOwningDocument().Content, ManifestStrings.ResolveString(-42032751), new DictAtom());
			}
			DictAtom.PairEnumerator roles = sourceRoles.GetPairEnumerator();
			try
			{
				while (roles.MoveNext())
				{
					KeyValuePair<string, Atom> role = roles.Current;
					if (!targetRoles.HasKey(role.Key))
					{
						NameAtom roleName = sourceCatalog.GetOwningDocument().ResolveAtom(role.Value) as NameAtom;
						if (roleName != null)
						{
							Atom.SetChild(targetRoles, role.Key, roleName.Duplicate());
						}
					}
				}
			}
			finally
			{
				roles.Dispose();
			}
		}
		// If the target has no class map, the copied one is used directly. Otherwise only keys the
		// target lacks are duplicated into the target's map.
		if (classMapId != 0)
		{
			IndirectObject classMapObject = target.IndirectObjectStore[(int)handles.ForwardMap[classMapId]];
			if (targetCatalog.GetPageTransitions().GetClassMap() == null)
			{
				targetCatalog.GetPageTransitions().SetClassMap(new DictElement<ArrayElement<AnnotatedElement>>(classMapObject));
			}
			else
			{
				// A throwaway holder element wraps the copied class-map object so it can be
				// enumerated as a typed dictionary.
				ValueElement holder = new ValueElement(targetCatalog, CreateMode.Default);
				holder.SetClassMap(new DictElement<ArrayElement<AnnotatedElement>>(classMapObject));
				DictElement<ArrayElement<AnnotatedElement>> copiedClassMap = holder.GetClassMap();
				DictElement<ArrayElement<AnnotatedElement>> targetClassMap = targetCatalog.GetPageTransitions().GetClassMap();
				using (DictElement<ArrayElement<AnnotatedElement>>.DictionaryEnumerator entries = copiedClassMap.GetDictEnumerator())
				{
					while (entries.MoveNext())
					{
						KeyValuePair<string, ArrayElement<AnnotatedElement>> entry = entries.Current;
						if (!targetClassMap.GetDictionary().HasKey(entry.Key))
						{
							targetClassMap[entry.Key] = new ArrayElement<AnnotatedElement>(entry.Value.GetAtom().Duplicate(), classMapObject);
						}
					}
				}
			}
		}
		// Each structure element in the new group with a non-empty title is registered in the
		// target's id tree. If two elements share a title, the one visited later replaces the
		// earlier in byTitle. Keys already present in the target tree are never overwritten.
		if (sourceCatalog.GetPageTransitions().GetIdTree() != null)
		{
			Dictionary<string, SvgDocument> byTitle = new Dictionary<string, SvgDocument>();
			ElementExtensions.VisitElements(group, element =>
			{
				SvgDocument structElement = element as SvgDocument;
				if (structElement != null && !string.IsNullOrEmpty(structElement.GetTitle()))
				{
					byTitle[structElement.GetTitle()] = structElement;
				}
				return false;
			}, null);
			if (byTitle.Count > 0)
			{
				// The id tree and its names array are created when the target has none yet.
				if (targetCatalog.GetPageTransitions().GetIdTree() == null)
				{
					targetCatalog.GetPageTransitions().SetIdTree(new GroupElement20<SvgDocument>(group, CreateMode.Default));
					targetCatalog.GetPageTransitions().GetIdTree().SetNames(new ArrayElement<Element>(group, CreateMode.Default));
				}
				ElementTree<SvgDocument> idTree = new ElementTree<SvgDocument>(targetCatalog.GetPageTransitions().GetIdTree());
				foreach (KeyValuePair<string, SvgDocument> pair in byTitle)
				{
					if (!idTree.ContainsKey(pair.Key))
					{
						idTree[pair.Key] = pair.Value;
					}
				}
			}
		}
		structureGroup = group;
		return result;
	}

	/// <summary>
	/// By default the group is appended after the root's last kid. Pages are then scanned backward
	/// from the current page to page 1. The first page whose structure content resolves to a root
	/// still listed in its container's kids sets the parent, and the index just after that root.
	/// The document's current page is restored even if the scan throws.
	/// </summary>
	public static void FindInsertPoint(Document2 doc, StructureTree tree, out SvgDocument parent, out int index)
	{
		parent = tree.GetStructTree();
		// The kids array is created when missing so the default index (its count) is valid.
		if (parent.GetDefs() == null)
		{
			parent.SetKids(new ArrayElement<Element>(parent, CreateMode.Default));
		}
		index = tree.GetStructTree().GetDefs().Count;
		int savedPage = doc.CurrentPage;
		try
		{
			for (int pageNumber = doc.PageNumber; pageNumber > 0; pageNumber--)
			{
				doc.PageNumber = pageNumber;
				PageRef pageObject = (PageRef)doc.IndirectObjectStore[doc.CurrentPage];
				StructureTree.ContentTag tag = new StructureTree.ContentTag(pageObject, pageObject, tree.GetIdMapper());
				if (!tag.HasKey())
				{
					continue;
				}
				HashSet<IndirectObject> referenced = new HashSet<IndirectObject>();
				foreach (IndirectObject obj in tag.GetReferencedObjects())
				{
					referenced.Add(obj);
				}
				List<IndirectObject> roots = CollapseToRoots(referenced);
				if (roots.Count == 0)
				{
					continue;
				}
				// Only the last root in tree order matters, since new content belongs after it.
				SvgDocument last = new SvgDocument(roots[roots.Count - 1]);
				if (last.GetHead() != null && last.GetHead().GetOwningDocument() != null)
				{
					SvgDocument container = new SvgDocument(last.GetHead().GetOwningDocument());
					int position = container.GetDefs().IndexOf(last);
					if (position >= 0)
					{
						parent = container;
						index = position + 1;
						break;
					}
				}
			}
			// When the chosen parent's id matches a named value, the last element found by a named
			// tag becomes the parent instead, and the group is appended at its end.
			if (parent.GetId() == ManifestStrings.ResolveString(-42073717))
			{
				List<SvgDocument> matches = tree.FindByTag(ManifestStrings.ResolveString(-42031660));
				if (matches.Count > 0)
				{
					parent = matches[matches.Count - 1];
					if (parent.GetDefs() == null)
					{
						parent.SetKids(new ArrayElement<Element>(parent, CreateMode.Default));
					}
					index = parent.GetDefs().Count;
				}
			}
		}
		finally
		{
			doc.CurrentPage = savedPage;
		}
	}

	/// <summary>
	/// Works in passes over a copy of the set. Elements of one named class are dropped. When every
	/// kid of a non-root parent is in the set (kids with no owning object count as present), those
	/// kids are replaced by the parent and a new pass starts. For example, {A, B}, the only kids of
	/// P, become {P}. The loop ends after a pass with no change. The result lists the remaining
	/// objects in tree order. An empty set gives an empty list.
	/// </summary>
	private static List<IndirectObject> CollapseToRoots(HashSet<IndirectObject> objects)
	{
		IndirectObject last = null;
		bool changed = true;
		while (changed)
		{
			changed = false;
			IndirectObject first = null;
			List<IndirectObject> snapshot = new List<IndirectObject>(objects);
			for (int index = 0; index < snapshot.Count; index++)
			{
				last = snapshot[index];
				if (first == null)
				{
					first = last;
				}
				else if (first == last)
				{
					throw new Exception(ManifestStrings.ResolveString(-42025653));
				}
				SvgDocument element = new SvgDocument(snapshot[index]);
				if (element.GetClass() == ManifestStrings.ResolveString(-42025548))
				{
					objects.Remove(element.GetOwningDocument());
				}
				else if (element.GetHead() != null)
				{
					SvgDocument parent = element.GetHead() as SvgDocument;
					if (parent != null && parent.GetHead() != null && parent.GetDefs() != null)
					{
						bool allIncluded = true;
						foreach (Element kid in parent.GetDefs())
						{
							allIncluded = kid.GetOwningDocument() == null || objects.Contains(kid.GetOwningDocument());
							if (!allIncluded)
							{
								break;
							}
						}
						if (allIncluded)
						{
							foreach (Element kid in parent.GetDefs())
							{
								objects.Remove(kid.GetOwningDocument());
							}
							objects.Add(parent.GetOwningDocument());
							changed = true;
							break;
						}
					}
				}
			}
		}
		List<IndirectObject> ordered = new List<IndirectObject>();
		if (objects.Count > 0)
		{
			// Starting from the last object seen, ancestors are tried until one subtree contains
			// every remaining object, or the root is reached. The visit order of that subtree
			// gives the order of the result.
			for (SvgDocument ancestor = new SvgDocument(last); ancestor != null; ancestor = new SvgDocument(ancestor.GetHead().GetOwningDocument()))
			{
				ordered.Clear();
				ElementExtensions.VisitElements(ancestor, element =>
				{
					if (element is SvgDocument && objects.Contains(element.GetOwningDocument()))
					{
						ordered.Add(element.GetOwningDocument());
					}
					return false;
				}, null);
				if (ordered.Count == objects.Count || ancestor.GetHead() == null)
				{
					break;
				}
			}
		}
		return ordered;
	}

	/// <summary>
	/// Works on the content stream at index Length − InsertionPosition. For example, 3 streams and
	/// position 1 give index 2. It cuts the object name between two markers and looks up that
	/// object's id under the page. It then gets or creates the opacity state, marks the object, and
	/// rewrites the stream so the object is drawn under the state. A missing marker makes Substring
	/// throw, which ApplyCorrection wraps.
	/// </summary>
	private static void ApplyAlpha(Document2 doc, double alpha, out string stateName, out int stateId)
	{
		StreamObject[] streams = ((PageRef)doc.IndirectObjectStore[doc.CurrentPage]).GetContentStreams();
		StreamObject stream = streams[streams.Length - doc.InsertionPosition];
		stream.Decompress();
		string content = stream.GetText();
		int start = content.IndexOf(ManifestStrings.ResolveString(-42048878));
		int end = content.IndexOf(ManifestStrings.ResolveString(-42056028), start);
		string objectName = content.Substring(start, end - start);
		int objectId = doc.GetInfoInt(doc.CurrentPage, ManifestStrings.ResolveString(-42025593) + objectName + ManifestStrings.ResolveString(-42071614));
		GetAlphaState(doc, alpha, doc.CurrentPage, out stateName, out stateId);
		MarkAsGroup(doc, objectId);
		content = content.Replace(objectName, string.Format(ManifestStrings.ResolveString(-42025502), stateName, objectName));
		stream.WriteText(content);
	}

	/// <summary>
	/// The state name is a prefix plus the formatted alpha, so for example 0.5 always gives the
	/// same name. An existing state registered under the owner is reused. Otherwise a new object is
	/// created and registered, so each page holds one state per alpha value.
	/// </summary>
	private static void GetAlphaState(Document2 doc, double alpha, int ownerId, out string stateName, out int stateId)
	{
		string number = NumberAtom.FormatNumber(alpha);
		stateName = ManifestStrings.ResolveString(-42025488) + number;
		string path = ManifestStrings.ResolveString(-42025523) + stateName + ManifestStrings.ResolveString(-42071614);
		stateId = doc.GetInfoInt(ownerId, path);
		if (stateId == 0)
		{
			stateId = doc.AddObject(string.Format(ManifestStrings.ResolveString(-42028504), number, number));
			doc.SetInfo(ownerId, path, stateId);
		}
	}

	/// <summary>
	/// Sets three named entries on the object that hold the grouping settings the opacity state
	/// relies on.
	/// </summary>
	private static void MarkAsGroup(Document2 doc, int objectId)
	{
		doc.SetInfo(objectId, ManifestStrings.ResolveString(-42028539), ManifestStrings.ResolveString(-42028437));
		doc.SetInfo(objectId, ManifestStrings.ResolveString(-42028444), ManifestStrings.ResolveString(-42028425));
		doc.SetInfo(objectId, ManifestStrings.ResolveString(-42028453), ManifestStrings.ResolveString(-42028373));
	}

	/// <summary>
	/// Appearance entries are either streams or dictionaries of per-state streams, and both levels
	/// are handled. A missing annotation or appearance dictionary leaves it unchanged.
	/// </summary>
	private static void ApplyAlphaToAnnotation(Document2 doc, int annotationId, string stateName, int stateId)
	{
		IndirectObject annotation = doc.IndirectObjectStore[annotationId];
		if (annotation == null)
		{
			return;
		}
		DictAtom appearances = annotation.ResolveAtom(Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42070976))) as DictAtom;
		if (appearances == null)
		{
			return;
		}
		foreach (Atom entry in appearances.ValuesToArray())
		{
			StreamObject stream = annotation.ResolveObject(entry) as StreamObject;
			if (stream != null)
			{
				ApplyAlphaToStream(doc, stream, stateName, stateId);
				continue;
			}
			DictAtom states = annotation.ResolveAtom(entry) as DictAtom;
			if (states != null)
			{
				foreach (Atom state in states.ValuesToArray())
				{
					stream = annotation.ResolveObject(state) as StreamObject;
					if (stream != null)
					{
						ApplyAlphaToStream(doc, stream, stateName, stateId);
					}
				}
			}
		}
	}

	/// <summary>
	/// Registers the state on the stream, marks it, and prefixes its text with the state name.
	/// Errors on one stream are ignored so the remaining streams are still processed.
	/// </summary>
	private static void ApplyAlphaToStream(Document2 doc, StreamObject stream, string stateName, int stateId)
	{
		try
		{
			stream.Decompress();
			doc.SetInfo(stream.ObjectId, ManifestStrings.ResolveString(-42025523) + stateName + ManifestStrings.ResolveString(-42071614), stateId);
			MarkAsGroup(doc, stream.ObjectId);
			stream.WriteText(stateName + ManifestStrings.ResolveString(-42028360) + stream.GetText());
		}
		catch
		{
		}
	}

	/// <summary>
	/// Both documents are switched to bottom-origin points so the rectangle and the matrix share
	/// one coordinate system. The matrix maps the rectangle, or the whole source page when rect is
	/// null, onto the target draw rectangle, after the default transformation. The source page is
	/// selected only to read its size and is restored before the native call, which receives the
	/// page number itself.
	/// </summary>
	private static int AddPage(Document2 target, Document2 source, int page, XRect2 rect, bool transform, bool nativeOption, List<int> annotationIds, NativeHandleMap handles)
	{
		int savedPage = source.CurrentPage;
		bool savedSourceFromTop = source.MeasureFromTop;
		UnitType savedSourceUnits = source.MeasurementUnits;
		bool savedTargetFromTop = target.MeasureFromTop;
		UnitType savedTargetUnits = target.MeasurementUnits;
		try
		{
			// Valid pages run from 1 to PageCount inclusive. The finally block still restores all
			// saved settings.
			if (page < 1 || page > source.PageCount)
			{
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42028364));
			}
			source.PageNumber = page;
			source.MeasureFromTop = target.MeasureFromTop = false;
			source.MeasurementUnits = target.MeasurementUnits = UnitType.Points;
			AffineTransform matrix = null;
			if (transform)
			{
				matrix = new AffineTransform(rect == null ? new XRect2(source.PageSize.Text) : rect, target.DrawRectangle);
				matrix.PrependTransform(target.DefaultTransformation);
			}
			source.CurrentPage = savedPage;
			int result = InvokeNative(target, source, page, rect, nativeOption, handles);
			if (transform)
			{
				if (annotationIds == null)
				{
					annotationIds = new List<int>();
				}
				bool fieldsAdded = CopyAnnotations(source, page, target, annotationIds, handles);
				// Annotation geometry is changed only when some page corner moves by at least √0.5
				// on either axis.
				if (!IsNegligible(matrix, source.PageSize))
				{
					TransformAnnotations(target, annotationIds, matrix);
					if (fieldsAdded)
					{
						ScaleDefaultAppearance(target, annotationIds, matrix);
					}
				}
			}
			return result;
		}
		finally
		{
			source.CurrentPage = savedPage;
			source.MeasureFromTop = savedSourceFromTop;
			source.MeasurementUnits = savedSourceUnits;
			target.MeasureFromTop = savedTargetFromTop;
			target.MeasurementUnits = savedTargetUnits;
		}
	}

	/// <summary>
	/// targetNative is a ref to the target's field, so Process acts on the stored handle rather
	/// than a copy. KeepAlive keeps the managed wrappers reachable until the native call returns,
	/// so they cannot be finalized while native code uses them. A null map passes IntPtr.Zero.
	/// </summary>
	public static int InvokeNative(Document2 target, Document2 source, int page, XRect2 rect, bool nativeOption, NativeHandleMap handles)
	{
		ref NativeHandle5 targetNative = ref target.nativeDocument;
		NativeHandle5 sourceNative = source.nativeDocument;
		NativeRect area = rect != null ? rect.NativeRect : default(NativeRect);
		int result = targetNative.Process(sourceNative, page, area, nativeOption, handles != null ? handles.GetHandle() : IntPtr.Zero);
		GC.KeepAlive(target);
		GC.KeepAlive(source);
		GC.KeepAlive(rect);
		GC.KeepAlive(handles);
		return result;
	}

	/// <summary>
	/// Form fields are indexed by object id. Each non-null page annotation is added to one subset,
	/// and any field object pulled in with it is marked used. The subset is copied once. Each
	/// copied annotation is then registered on the target page and in annotationIds, and each used
	/// field is registered on the target catalog. Returns true when at least one field was added.
	/// </summary>
	private static bool CopyAnnotations(Document2 source, int page, Document2 target, List<int> annotationIds, NativeHandleMap handles)
	{
		bool fieldsAdded = false;
		int fieldCount = source.FormFields.Fields.Count;
		SortedDictionary<int, int> fieldIndexById = new SortedDictionary<int, int>();
		int[] fieldIds = new int[fieldCount];
		bool[] fieldUsed = new bool[fieldCount];
		for (int index = 0; index < fieldCount; index++)
		{
			FormField3 field = source.FormFields.Fields[index];
			if (field != null)
			{
				fieldIndexById[field.ObjectId] = index;
				fieldIds[index] = field.ObjectId;
			}
		}
		Annotation2[] annotations = source.IndirectObjectStore.Catalog.Pages.GetPage(page).GetFormFields();
		ObjectSubset subset = new ObjectSubset(source.IndirectObjectStore);
		subset.Redirects[ManifestStrings.ResolveString(-42070943)] = target.CurrentPage;
		subset.Redirects[ManifestStrings.ResolveString(-42072561)] = target.RootCatalogId;
		// Form resources are added to the subset only when the source has fields, so the objects
		// they reference get copied too.
		DictAtom resources = fieldCount > 0 ? GetFormResources(source) : null;
		subset.AddAtom(resources);
		foreach (Annotation2 annotation in annotations)
		{
			if (annotation == null)
			{
				continue;
			}
			subset.AddObject(annotation);
			foreach (IndirectObject obj in subset.Objects)
			{
				int fieldIndex;
				if (fieldIndexById.TryGetValue(obj.ObjectId, out fieldIndex))
				{
					fieldUsed[fieldIndex] = true;
				}
			}
		}
		subset.CopyTo(target.IndirectObjectStore);
		foreach (Annotation2 annotation in annotations)
		{
			if (annotation != null)
			{
				int newId = subset.RemappedIds[annotation.ObjectId];
				target.SetInfo(target.CurrentPage, ManifestStrings.ResolveString(-42028413), newId);
				annotationIds.Add(newId);
			}
		}
		for (int index = 0; index < fieldCount; index++)
		{
			if (fieldUsed[index])
			{
				target.SetInfo(target.RootCatalogId, ManifestStrings.ResolveString(-42028396), subset.RemappedIds[fieldIds[index]]);
				fieldsAdded = true;
			}
		}
		// Resource categories are merged entry by entry. Keys already in the target are left
		// alone. New references point at the remapped copy when the referenced object was copied.
		if (fieldsAdded && resources != null)
		{
			Catalog catalog = target.IndirectObjectStore.Catalog;
			DictAtom form = catalog.ResolveAtom(Atom.GetChild(catalog.Content, ManifestStrings.ResolveString(-42073731))) as DictAtom;
			DictAtom targetResources = catalog.ResolveAtom(Atom.GetChild(form, ManifestStrings.ResolveString(-42009371))) as DictAtom;
			if (targetResources == null)
			{
				targetResources = Atom.SetChild(form, ManifestStrings.ResolveString(-42009371), new DictAtom()) as DictAtom;
			}
			DictAtom.PairEnumerator categories = resources.GetPairEnumerator();
			try
			{
				while (categories.MoveNext())
				{
					KeyValuePair<string, Atom> category = categories.Current;
					DictAtom sourceCategory = category.Value as DictAtom;
					if (sourceCategory == null)
					{
						continue;
					}
					DictAtom targetCategory = catalog.ResolveAtom(Atom.GetChild(targetResources, category.Key)) as DictAtom;
					if (targetCategory == null)
					{
						targetCategory = Atom.SetChild(targetResources, category.Key, new DictAtom()) as DictAtom;
					}
					DictAtom.PairEnumerator entries = sourceCategory.GetPairEnumerator();
					try
					{
						while (entries.MoveNext())
						{
							KeyValuePair<string, Atom> entry = entries.Current;
							if (targetCategory.HasKey(entry.Key))
							{
								continue;
							}
							ReferenceAtom2 oldReference = entry.Value as ReferenceAtom2;
							if (oldReference != null)
							{
								ReferenceAtom2 newReference = new ReferenceAtom2();
								targetCategory.Add(entry.Key, newReference);
								int newId;
								if (subset.RemappedIds.TryGetValue(oldReference.ObjectNumber, out newId))
								{
									newReference.ObjectNumber = newId;
								}
							}
						}
					}
					finally
					{
						entries.Dispose();
					}
				}
			}
			finally
			{
				categories.Dispose();
			}
		}
		// Every copied pair is recorded both ways, and source ids go into NewKeys. ApplyCorrection
		// reads NewKeys to find structure content.
		if (handles != null)
		{
			foreach (KeyValuePair<int, int> pair in subset.RemappedIds)
			{
				handles.ForwardMap[pair.Key] = pair.Value;
				handles.ReverseMap[pair.Value] = pair.Key;
				handles.NewKeys.Add(pair.Key);
			}
		}
		return fieldsAdded;
	}

	/// <summary>
	/// Returns null when the catalog, its form dictionary or the resources entry is missing or not
	/// a dictionary.
	/// </summary>
	private static DictAtom GetFormResources(Document2 doc)
	{
		Catalog catalog = doc.IndirectObjectStore.Catalog;
		DictAtom form = catalog != null ? catalog.ResolveAtom(Atom.GetChild(catalog.Content, ManifestStrings.ResolveString(-42073731))) as DictAtom : null;
		if (form == null)
		{
			return null;
		}
		return catalog.ResolveAtom(Atom.GetChild(form, ManifestStrings.ResolveString(-42009371))) as DictAtom;
	}

	/// <summary>
	/// Compares each corner before and after mapping on each axis. For example, (0,0) mapped to
	/// (0.5,0.3) is negligible, since both shifts are under √0.5 ≈ 0.707, but (0.8,0) is not.
	/// </summary>
	private static bool IsNegligible(AffineTransform matrix, XRect2 rect)
	{
		PointD2[] original = rect.GetCorners();
		PointD2[] mapped = rect.GetCorners();
		matrix.TransformPoints(mapped);
		int count = Math.Min(original.Length, mapped.Length);
		double tolerance = Math.Sqrt(0.5);
		for (int index = 0; index < count; index++)
		{
			if (Math.Abs(original[index].X - mapped[index].X) >= tolerance)
			{
				return false;
			}
			if (Math.Abs(original[index].Y - mapped[index].Y) >= tolerance)
			{
				return false;
			}
		}
		return true;
	}

	private static void TransformAnnotations(Document2 doc, List<int> annotationIds, AffineTransform matrix)
	{
		double scale = GetScale(matrix);
		// A matrix with no scale, skew or translation needs no annotation changes.
		bool scaled = !NumericHelper.IsNearOne(scale);
		bool skewed = matrix.HasSkew();
		if (!scaled && !skewed && matrix.Values[4] == 0d && matrix.Values[5] == 0d)
		{
			return;
		}
		foreach (int annotationId in annotationIds)
		{
			Annotation2 annotation = doc.IndirectObjectStore[annotationId] as Annotation2;
			if (annotation == null)
			{
				continue;
			}
			// Order matters: the border entry is defaulted before ScaleBorder runs, and the
			// border-style width is defaulted to a number before it is scaled.
			TransformRect(annotation, ManifestStrings.ResolveString(-42059854), matrix);
			Atom borderStyle = Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42072913));
			Atom border = Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42070954));
			if (borderStyle == null && border == null)
			{
				Atom.SetChild(annotation.Content, ManifestStrings.ResolveString(-42070954), Atom.FromString(ManifestStrings.ResolveString(-42028297)));
			}
			ScaleBorder(annotation, ManifestStrings.ResolveString(-42070954), matrix);
			if (borderStyle != null && !(annotation.ResolveAtom(Atom.GetChild(borderStyle, ManifestStrings.ResolveString(-42046352))) is NumberAtom))
			{
				Atom.SetChild(borderStyle, ManifestStrings.ResolveString(-42046352), Atom.FromString(ManifestStrings.ResolveString(-42061333)));
			}
			if (scaled)
			{
				// The border-style width is either a single number or an array. Only the helper
				// matching its type changes it; the other finds nothing.
				ScaleNumber(annotation, ManifestStrings.ResolveString(-42072913), ManifestStrings.ResolveString(-42046352), scale);
			}
			if (scaled)
			{
				ScaleNumbers(annotation, ManifestStrings.ResolveString(-42072913), ManifestStrings.ResolveString(-42046352), scale);
			}
			TransformPoints(annotation, ManifestStrings.ResolveString(-42018545), matrix);
			TransformPoints(annotation, ManifestStrings.ResolveString(-42023231), matrix);
			TransformPointLists(annotation, ManifestStrings.ResolveString(-42018219), matrix);
			TransformPoints(annotation, ManifestStrings.ResolveString(-42054987), matrix);
			if (scaled)
			{
				ScaleNumber(annotation, ManifestStrings.ResolveString(-42018663), scale);
			}
			if (scaled)
			{
				ScaleNumber(annotation, ManifestStrings.ResolveString(-42018577), scale);
			}
			if (scaled)
			{
				ScaleNumber(annotation, ManifestStrings.ResolveString(-42018573), scale);
			}
			if (scaled)
			{
				ScaleNumbers(annotation, ManifestStrings.ResolveString(-42074090), scale);
			}
			TransformPoints(annotation, ManifestStrings.ResolveString(-42019827), matrix);
			// When appearance characteristics exist, one named entry is reset to a fixed value.
			Atom appearanceCharacteristics = Atom.GetChild(annotation.Content, ManifestStrings.ResolveString(-42022237));
			if (appearanceCharacteristics != null)
			{
				Atom.SetChild(appearanceCharacteristics, ManifestStrings.ResolveString(-42045357), Atom.FromString(ManifestStrings.ResolveString(-42028345)));
			}
			if (scaled)
			{
				ScaleFontSize(annotation, ManifestStrings.ResolveString(-42070778), scale);
				ScaleFontSize(annotation, ManifestStrings.ResolveString(-42024122), scale);
			}
		}
	}

	/// <summary>
	/// Scales the number just before the last occurrence of a named operator in a string entry. For
	/// example, if the text before the operator is "x 12 ", the digits 12 are found, scaled by 1.5
	/// and written back as 18. A missing operator, or a number at the very start of the text, is
	/// left unchanged.
	/// </summary>
	private static void ScaleDefaultAppearance(Document2 doc, List<int> annotationIds, AffineTransform matrix)
	{
		double scale = GetScale(matrix);
		if (scale == 1d)
		{
			return;
		}
		foreach (int annotationId in annotationIds)
		{
			IndirectObject obj = doc.IndirectObjectStore[annotationId];
			StringAtom appearance = obj.ResolveAtom(Atom.GetChild(obj.Content, ManifestStrings.ResolveString(-42023983))) as StringAtom;
			if (appearance == null)
			{
				continue;
			}
			string text = appearance.Text;
			int end = text.LastIndexOf(ManifestStrings.ResolveString(-42046265), StringComparison.Ordinal) - 1;
			while (end > 0 && char.IsWhiteSpace(text[end]))
			{
				end--;
			}
			if (end <= 0)
			{
				continue;
			}
			int start = end;
			while (start > 0 && (char.IsNumber(text[start]) || text[start] == '.'))
			{
				start--;
			}
			if (start > 0)
			{
				start++;
				double size;
				Utilities.TryParseDouble(text.Substring(start, end - start + 1), out size);
				size *= scale;
				appearance.Text = text.Substring(0, start) + NumberAtom.FormatNumber(size) + text.Substring(end + 1);
			}
		}
	}

	/// <summary>
	/// The rectangle's four corners are mapped and their bounding box replaces the array, so a
	/// rotated rectangle grows to cover its mapped corners.
	/// </summary>
	private static void TransformRect(IndirectObject obj, string key, AffineTransform matrix)
	{
		ArrayAtom array = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as ArrayAtom;
		if (array == null)
		{
			return;
		}
		XRect2 rect = new XRect2(array.ToString());
		rect = XRect2.FromPoints(matrix.TransformPoints(rect.GetCorners()));
		Atom.SetChild(obj.Content, key, Atom.FromString(ManifestStrings.ResolveString(-42061193) + rect.Text + ManifestStrings.ResolveString(-42061233)));
	}

	private static void TransformPoints(IndirectObject obj, string key, AffineTransform matrix)
	{
		ArrayAtom array = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as ArrayAtom;
		TransformPoints(obj, array, matrix);
	}

	private static void TransformPointLists(IndirectObject obj, string key, AffineTransform matrix)
	{
		ArrayAtom lists = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as ArrayAtom;
		if (lists == null)
		{
			return;
		}
		int count = lists.Count;
		for (int index = 0; index < count; index++)
		{
			ArrayAtom points = obj.ResolveAtom(lists[index]) as ArrayAtom;
			TransformPoints(obj, points, matrix);
		}
	}

	/// <summary>
	/// Values are read as x, y pairs and changed in place. An odd trailing value, or a pair where
	/// either item is not a number, is skipped.
	/// </summary>
	private static void TransformPoints(IndirectObject obj, ArrayAtom array, AffineTransform matrix)
	{
		if (array == null)
		{
			return;
		}
		int pairs = array.Count / 2;
		for (int index = 0; index < pairs; index++)
		{
			NumberAtom xAtom = obj.ResolveAtom(array[index * 2]) as NumberAtom;
			NumberAtom yAtom = obj.ResolveAtom(array[index * 2 + 1]) as NumberAtom;
			if (xAtom != null && yAtom != null)
			{
				double x = xAtom.RealValue;
				double y = yAtom.RealValue;
				matrix.TransformVector(ref x, ref y);
				xAtom.RealValue = x;
				yAtom.RealValue = y;
			}
		}
	}

	/// <summary>
	/// Averages the absolute horizontal and vertical factors. For example, 2 and 1 give 1.5.
	/// </summary>
	private static double GetScale(AffineTransform matrix)
	{
		double horizontal = Math.Abs(matrix.Values[0]);
		double vertical = Math.Abs(matrix.Values[3]);
		return (horizontal + vertical) / 2d;
	}

	private static void ScaleNumber(IndirectObject obj, string dictKey, string key, double scale)
	{
		DictAtom dict = obj.ResolveAtom(Atom.GetChild(obj.Content, dictKey)) as DictAtom;
		if (dict == null)
		{
			return;
		}
		NumberAtom number = obj.ResolveAtom(Atom.GetChild(dict, key)) as NumberAtom;
		if (number != null)
		{
			number.RealValue *= scale;
		}
	}

	private static void ScaleNumber(IndirectObject obj, string key, double scale)
	{
		NumberAtom number = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as NumberAtom;
		if (number != null)
		{
			number.RealValue *= scale;
		}
	}

	private static void ScaleNumbers(IndirectObject obj, string dictKey, string key, double scale)
	{
		DictAtom dict = obj.ResolveAtom(Atom.GetChild(obj.Content, dictKey)) as DictAtom;
		if (dict == null)
		{
			return;
		}
		ArrayAtom array = obj.ResolveAtom(Atom.GetChild(dict, key)) as ArrayAtom;
		ScaleNumbers(obj, array, scale);
	}

	private static void ScaleNumbers(IndirectObject obj, string key, double scale)
	{
		ArrayAtom array = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as ArrayAtom;
		ScaleNumbers(obj, array, scale);
	}

	private static void ScaleNumbers(IndirectObject obj, ArrayAtom array, double scale)
	{
		if (array == null)
		{
			return;
		}
		int count = array.Count;
		for (int index = 0; index < count; index++)
		{
			NumberAtom number = obj.ResolveAtom(array[index]) as NumberAtom;
			if (number != null)
			{
				number.RealValue *= scale;
			}
		}
	}

	/// <summary>
	/// The first three entries are scaled by the horizontal factor, the vertical factor and their
	/// average. A dash array in the fourth entry is scaled by the average, and later entries are
	/// untouched. For example, with factors 2 and 1, [0 0 1] becomes [0 0 1.5].
	/// </summary>
	private static void ScaleBorder(IndirectObject obj, string key, AffineTransform matrix)
	{
		ArrayAtom border = obj.ResolveAtom(Atom.GetChild(obj.Content, key)) as ArrayAtom;
		if (border == null)
		{
			return;
		}
		double[] factors = new double[3];
		factors[0] = Math.Abs(matrix.Values[0]);
		factors[1] = Math.Abs(matrix.Values[3]);
		factors[2] = (factors[0] + factors[1]) / 2d;
		int count = border.Count;
		for (int index = 0; index < count; index++)
		{
			if (index < 3)
			{
				NumberAtom number = obj.ResolveAtom(border[index]) as NumberAtom;
				if (number != null)
				{
					number.RealValue *= factors[index];
				}
			}
			else if (index == 3)
			{
				ArrayAtom dash = obj.ResolveAtom(border[index]) as ArrayAtom;
				if (dash != null)
				{
					ScaleNumbers(obj, dash, factors[2]);
				}
			}
		}
	}

	/// <summary>
	/// Text comes from a stream, which is reset after reading, or from a string. The number sits
	/// between a delimiter following the last named marker and the next end marker. It is scaled
	/// and written back as a string. A stream value is therefore replaced by a new string atom. Any
	/// missing piece or unparsable number leaves the entry unchanged.
	/// </summary>
	private static void ScaleFontSize(IndirectObject obj, string key, double scale)
	{
		Atom value = Atom.GetChild(obj.Content, key);
		if (value == null)
		{
			return;
		}
		string text = null;
		StringAtom stringValue = obj.ResolveAtom(value) as StringAtom;
		StreamObject stream = obj.ResolveObject(value) as StreamObject;
		if (stream != null && stream.Decompress())
		{
			text = stream.GetText();
			stream.Reset();
		}
		else if (stringValue != null)
		{
			text = stringValue.Text;
		}
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		int start = text.LastIndexOf(ManifestStrings.ResolveString(-42028241), StringComparison.OrdinalIgnoreCase);
		if (start < 0)
		{
			return;
		}
		start = text.IndexOf(ManifestStrings.ResolveString(-42028225), start, StringComparison.Ordinal);
		if (start < 0)
		{
			return;
		}
		start++;
		int end = text.IndexOf(ManifestStrings.ResolveString(-42028233), start, StringComparison.OrdinalIgnoreCase);
		if (end < 0)
		{
			return;
		}
		double size;
		if (!Utilities.TryParseDouble(text.Substring(start, end - start), out size))
		{
			return;
		}
		size *= scale;
		if (stringValue == null)
		{
			stringValue = Atom.SetChild(obj.Content, key, new StringAtom()) as StringAtom;
		}
		stringValue.Text = text.Substring(0, start) + NumberAtom.FormatNumber(size) + text.Substring(end);
	}
}
