internal sealed partial class PageElement3 : WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// ResetElements nulls each protected field below. Accept reads the values through the matching
	/// Get methods. It touches only four fields directly, PageBoxes, PageAnnotations, PageImages
	/// and PageShadings, and only to attach and detach the visitor around their loops. Those four
	/// must be non-null whenever their getters return an array; otherwise the resulting exception
	/// ends up in ReportError.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Extensions PageResources;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement13 PageContents;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementArray<FormattedValueElement> PageFonts;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementContainer PageExtensions;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.DictElement<WebAlvetor.IG.Elements.Element> PageEntries;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CollectionElement PageBounds;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContainerElement10 PageCrop;

	/// <summary>
	/// Array that Accept walks by index. Each non-null ReferenceElement item is visited in turn
	/// while this array holds the visitor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<ReferenceElement> PageBoxes;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element PageParent;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement3 PageLinks;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FormFieldElement3 PageGroup;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement12 PageActions;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ValueElement PageTransitions;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected MarkInfoDictionary PageRotation;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContainerBlock PageLabels;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<FormField> PageAnnotations;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element PageMetadata;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayContainerElement PageFilter;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement4 PageStructure;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element PageTabOrder;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<PageElement4> PageImages;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FieldSetElement PageColorSpace;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContainerElement4 PageLayout;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<SimpleElement3> PageShadings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StringListElement2 PageMatrix;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement2 PageOutline;

	/// <summary>
	/// Every constructor chains here, so each instance starts out owning its atom. Only the element
	/// constructor with CreateMode.Shared turns ownership off again.
	/// </summary>
	public PageElement3()
	{
		this.SetOwnsAtom(true);
	}

	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom, so a constructed instance always
	/// wraps an accepted atom.
	/// </summary>
	public PageElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		// Initialize resolves to the override below. An atom that base accepts but that is not a
		// DictAtom therefore also ends in this exception.
		if (!this.Initialize(atom, indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public PageElement3(IndirectObject indirectObject) : this()
	{
		// Uses a different message resource from the atom overload when the indirect object is
		// rejected.
		if (!this.Initialize(indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public PageElement3(WebAlvetor.IG.Elements.Element element, CreateMode mode = default(CreateMode)) : this()
	{
		// Owned repeats the ownership the parameterless constructor already set, and any mode
		// other than Owned or Shared keeps it. The element is used only for its document, so a
		// null element throws before anything is attached.
		if (mode == CreateMode.Owned)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject)
	{
		// The && short-circuits, so the atom's type is checked only after base Initialize
		// succeeds. A non-dictionary atom makes the result false even when base accepted it.
		return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);
		// Appends two keys after the base keys; GetKeyKind maps both of them to Pdf10.
		keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42074039) });
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A nonzero base kind is returned unchanged. Otherwise the key is compared against 33
		// resource strings, the same keys in the same order that Accept announces with BeginKey,
		// and the first match decides. An unmatched key returns 0. For example, the keys read by
		// Version and by Language both give Pdf14. Each comparison resolves its string again on
		// every call. Keep this chain and Accept in step when adding a key.
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42074043))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42073951))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42074039))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42073930))
		{
			kind = ElementFlags.Pdf13;
		}
		else if (key == ManifestStrings.ResolveString(-42073897))
		{
			kind = ElementFlags.Pdf12;
		}
		else if (key == ManifestStrings.ResolveString(-42073821))
		{
			kind = ElementFlags.Pdf11;
		}
		else if (key == ManifestStrings.ResolveString(-42073845))
		{
			kind = ElementFlags.Pdf12;
		}
		else if (key == ManifestStrings.ResolveString(-42073977))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42073837))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42073758))
		{
			kind = ElementFlags.Pdf10;
		}
		else if (key == ManifestStrings.ResolveString(-42074025))
		{
			kind = ElementFlags.Pdf11;
		}
		else if (key == ManifestStrings.ResolveString(-42073964))
		{
			kind = ElementFlags.Pdf11;
		}
		else if (key == ManifestStrings.ResolveString(-42073682))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42070235))
		{
			kind = ElementFlags.Pdf11;
		}
		else if (key == ManifestStrings.ResolveString(-42073731))
		{
			kind = ElementFlags.Pdf12;
		}
		else if (key == ManifestStrings.ResolveString(-42073780))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42073717))
		{
			kind = ElementFlags.Pdf13;
		}
		else if (key == ManifestStrings.ResolveString(-42073761))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42070916))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42073883))
		{
			kind = ElementFlags.Pdf13;
		}
		else if (key == ManifestStrings.ResolveString(-42073631))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42073611))
		{
			kind = ElementFlags.Pdf14;
		}
		else if (key == ManifestStrings.ResolveString(-42073643))
		{
			kind = ElementFlags.Pdf15;
		}
		else if (key == ManifestStrings.ResolveString(-42073893))
		{
			kind = ElementFlags.Pdf15;
		}
		else if (key == ManifestStrings.ResolveString(-42073793))
		{
			kind = ElementFlags.Pdf15;
		}
		else if (key == ManifestStrings.ResolveString(-42072520))
		{
			kind = ElementFlags.Pdf17;
		}
		else if (key == ManifestStrings.ResolveString(-42073910))
		{
			kind = ElementFlags.Pdf17;
		}
		else if (key == ManifestStrings.ResolveString(-42073700))
		{
			// This is the only key that carries two flags: the key IsHidden reads is tagged with
			// Pdf17 and Deprecated together.
			kind = ElementFlags.Pdf17 | ElementFlags.Deprecated;
		}
		else if (key == ManifestStrings.ResolveString(-42073689))
		{
			kind = ElementFlags.Pdf20;
		}
		else if (key == ManifestStrings.ResolveString(-42070951))
		{
			kind = ElementFlags.Pdf20;
		}
		else if (key == ManifestStrings.ResolveString(-42073659))
		{
			kind = ElementFlags.Pdf20;
		}
		else if (key == ManifestStrings.ResolveString(-42073667))
		{
			kind = ElementFlags.Pdf10;
		}
		return kind;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// A false result skips both the base keys and every key of this element; only the
			// finally block runs.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			// Base keys are visited first. SetVisitor must come before the key steps, because the
			// EndBlock checks and the array loops below read GetVisitor(). Every key is announced
			// with BeginKey whether or not its value exists.
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string kind = this.Kind();
			if (kind == null)
			{
				visitor.BeginBlock();
			}
			// A null Kind opens a block. A Kind equal to the single excluded resource string
			// neither opens a block nor reaches ProcessOperator. Any other value is passed on as
			// an operator.
			if (kind != ManifestStrings.ResolveString(-42072561) && kind != null)
			{
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074043));
			this.Version();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073951));
			Extensions resources = this.GetPageResources();
			if (resources != null)
			{
				resources.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074039));
			GroupElement13 contents = this.GetPageContents();
			// Missing contents open a block. Present contents are marked expanded before they are
			// visited.
			if (contents == null)
			{
				visitor.BeginBlock();
			}
			if (contents != null)
			{
				contents.SetExpanded(true);
				// Contents without a reference end the current block before they are visited. The
				// crop and the URI action below follow the same rule.
				if (contents.GetReference() == null && this.GetVisitor() != null)
				{
					this.GetVisitor().EndBlock();
				}
				contents.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073930));
			ElementArray<FormattedValueElement> fonts = this.GetPageFonts();
			if (fonts != null)
			{
				fonts.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073897));
			ElementContainer extensions = this.GetPageExtensions();
			if (extensions != null)
			{
				extensions.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073821));
			WebAlvetor.IG.Elements.DictElement<WebAlvetor.IG.Elements.Element> entries = this.GetPageEntries();
			if (entries != null)
			{
				// The using block disposes the enumerator even when a nested Accept throws.
				// Entries whose value is null are skipped.
				using (WebAlvetor.IG.Elements.DictElement<WebAlvetor.IG.Elements.Element>.DictionaryEnumerator enumerator = entries.GetDictEnumerator())
				{
					while (enumerator.MoveNext())
					{
						System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Elements.Element> entry = enumerator.Current;
						if (entry.Value != null)
						{
							entry.Value.Accept(visitor);
						}
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073845));
			CollectionElement bounds = this.GetPageBounds();
			if (bounds != null)
			{
				bounds.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073977));
			string filter = this.Filter();
			// A null filter and six excluded resource strings produce no operator; only other
			// filter values are passed on.
			if (filter != ManifestStrings.ResolveString(-42072551) && filter != ManifestStrings.ResolveString(-42072466) && filter != ManifestStrings.ResolveString(-42072450) && filter != ManifestStrings.ResolveString(-42072510) && filter != ManifestStrings.ResolveString(-42072489) && filter != ManifestStrings.ResolveString(-42072411) && filter != null)
			{
				visitor.ProcessOperator(filter);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073837));
			string decode = this.Decode();
			// Decode follows the same rule as the filter, with its own six excluded strings.
			if (decode != ManifestStrings.ResolveString(-42072440) && decode != ManifestStrings.ResolveString(-42072422) && decode != ManifestStrings.ResolveString(-42072344) && decode != ManifestStrings.ResolveString(-42072328) && decode != ManifestStrings.ResolveString(-42072375) && decode != ManifestStrings.ResolveString(-42072379) && decode != null)
			{
				visitor.ProcessOperator(decode);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073758));
			ContainerElement10 crop = this.GetPageCrop();
			if (crop != null)
			{
				if (crop.GetReference() == null && this.GetVisitor() != null)
				{
					this.GetVisitor().EndBlock();
				}
				crop.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074025));
			WebAlvetor.IG.Elements.ArrayElement<ReferenceElement> boxes = this.GetPageBoxes();
			if (boxes != null)
			{
				// The count is read once before the loop. The visitor stays on PageBoxes only for
				// the loop, and finally clears it even if an item's Accept throws. Null items are
				// skipped. The annotation, image and shading arrays below repeat this pattern with
				// their own fields.
				int boxCount = boxes.Count;
				try
				{
					this.PageBoxes.SetVisitor(this.GetVisitor());
					for (int index = 0; index < boxCount; index++)
					{
						ReferenceElement box = boxes[index];
						if (box != null)
						{
							box.Accept(visitor);
						}
					}
				}
				finally
				{
					this.PageBoxes.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073964));
			WebAlvetor.IG.Elements.Element parent = this.GetPageParent();
			if (parent != null)
			{
				parent.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073682));
			CompositeElement3 links = this.GetPageLinks();
			if (links != null)
			{
				links.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070235));
			FormFieldElement3 group = this.GetPageGroup();
			if (group != null)
			{
				group.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073731));
			GroupElement12 actions = this.GetPageActions();
			if (actions != null)
			{
				actions.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073780));
			// No field in this class is of type UriAction, so ResetElements has nothing to clear
			// for this value. Its EndBlock rule matches the one for contents and crop.
			UriAction uriAction = this.GetUriAction();
			if (uriAction != null)
			{
				if (uriAction.GetReference() == null && this.GetVisitor() != null)
				{
					this.GetVisitor().EndBlock();
				}
				uriAction.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073717));
			ValueElement transitions = this.GetPageTransitions();
			if (transitions != null)
			{
				transitions.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073761));
			MarkInfoDictionary rotation = this.GetPageRotation();
			if (rotation != null)
			{
				rotation.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070916));
			this.Language();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073883));
			ContainerBlock labels = this.GetPageLabels();
			if (labels != null)
			{
				labels.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073631));
			WebAlvetor.IG.Elements.ArrayElement<FormField> annotations = this.GetPageAnnotations();
			if (annotations != null)
			{
				int annotationCount = annotations.Count;
				try
				{
					// Same loop as the boxes, with the visitor held on PageAnnotations for the
					// duration of the walk.
					this.PageAnnotations.SetVisitor(this.GetVisitor());
					for (int index = 0; index < annotationCount; index++)
					{
						FormField annotation = annotations[index];
						if (annotation != null)
						{
							annotation.Accept(visitor);
						}
					}
				}
				finally
				{
					this.PageAnnotations.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073611));
			WebAlvetor.IG.Elements.Element metadata = this.GetPageMetadata();
			if (metadata != null)
			{
				metadata.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073643));
			ArrayContainerElement pageFilter = this.GetPageFilter();
			if (pageFilter != null)
			{
				pageFilter.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073893));
			CompositeElement4 structure = this.GetPageStructure();
			if (structure != null)
			{
				structure.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073793));
			WebAlvetor.IG.Elements.Element tabOrder = this.GetPageTabOrder();
			if (tabOrder != null)
			{
				tabOrder.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42072520));
			WebAlvetor.IG.Elements.ArrayElement<PageElement4> images = this.GetPageImages();
			if (images != null)
			{
				int imageCount = images.Count;
				try
				{
					// Same loop as the boxes, with the visitor held on PageImages.
					this.PageImages.SetVisitor(this.GetVisitor());
					for (int index = 0; index < imageCount; index++)
					{
						PageElement4 image = images[index];
						if (image != null)
						{
							image.Accept(visitor);
						}
					}
				}
				finally
				{
					this.PageImages.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073910));
			FieldSetElement colorSpace = this.GetPageColorSpace();
			if (colorSpace != null)
			{
				colorSpace.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073700));
			this.IsHidden();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073689));
			ContainerElement4 layout = this.GetPageLayout();
			if (layout != null)
			{
				layout.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070951));
			WebAlvetor.IG.Elements.ArrayElement<SimpleElement3> shadings = this.GetPageShadings();
			if (shadings != null)
			{
				int shadingCount = shadings.Count;
				try
				{
					// Same loop as the boxes, with the visitor held on PageShadings.
					this.PageShadings.SetVisitor(this.GetVisitor());
					for (int index = 0; index < shadingCount; index++)
					{
						SimpleElement3 shading = shadings[index];
						if (shading != null)
						{
							shading.Accept(visitor);
						}
					}
				}
				finally
				{
					this.PageShadings.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073659));
			StringListElement2 matrix = this.GetPageMatrix();
			if (matrix != null)
			{
				matrix.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073667));
			ContentElement2 outline = this.GetPageOutline();
			if (outline != null)
			{
				outline.Accept(visitor);
			}
			return;
		}
		catch (System.Exception exception)
		{
			// An exception from any getter or nested Accept is reported instead of rethrown, and
			// the keys after the failing one are not visited.
			visitor.ReportError(this, exception);
			return;
		}
		finally
		{
			// Always runs, so the visitor is detached and EndElement pairs with every BeginElement(this),
			// including early returns and errors.
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string Kind()
	{
		// Kind, Version, Filter and Decode each read and write a string under one fixed key. Each
		// setter uses its getter's key, so a value set through it is the one Accept later tests.
		return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetKind(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string Version()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42074043));
	}

	public void SetVersion(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42074043), value);
	}

	public string Filter()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42073977));
	}

	public void SetFilter(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42073977), value);
	}

	public string Decode()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42073837));
	}

	public void SetDecode(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42073837), value);
	}

	/// <summary>
	/// Goes through the name accessors, unlike the string accessors above. GetKeyKind and Accept
	/// still handle its key like any other.
	/// </summary>
	public string Language()
	{
		return this.GetNameValue(ManifestStrings.ResolveString(-42070916));
	}

	public void SetLanguage(string value)
	{
		this.SetNameValue(ManifestStrings.ResolveString(-42070916), value);
	}

	public System.Nullable<bool> IsHidden()
	{
		// The result is nullable, so an absent value comes back as null, distinct from false.
		return this.GetBoolValue(ManifestStrings.ResolveString(-42073700));
	}

	public void SetIsHidden(System.Nullable<bool> value)
	{
		this.SetBoolValue(ManifestStrings.ResolveString(-42073700), value);
	}

	public override void ResetElements()
	{
		// The base reset runs first. Then each of the 26 fields declared above is nulled; add any
		// new field here as well.
		base.ResetElements();
		this.PageResources = null;
		this.PageContents = null;
		this.PageFonts = null;
		this.PageExtensions = null;
		this.PageEntries = null;
		this.PageBounds = null;
		this.PageCrop = null;
		this.PageBoxes = null;
		this.PageParent = null;
		this.PageLinks = null;
		this.PageGroup = null;
		this.PageActions = null;
		this.PageTransitions = null;
		this.PageRotation = null;
		this.PageLabels = null;
		this.PageAnnotations = null;
		this.PageMetadata = null;
		this.PageFilter = null;
		this.PageStructure = null;
		this.PageTabOrder = null;
		this.PageImages = null;
		this.PageColorSpace = null;
		this.PageLayout = null;
		this.PageShadings = null;
		this.PageMatrix = null;
		this.PageOutline = null;
	}

	private static class ElementDescriptors
	{
		/// <summary>
		/// Because these factories are static, each one is shared by every PageElement3 instead of
		/// being held per instance.
		/// </summary>
		public static WebAlvetor.IG.Elements.Element.ElementFactory PageKeyDescriptor;

		public static WebAlvetor.IG.Elements.Element.ElementFactory PageValueDescriptor;

		public static WebAlvetor.IG.Elements.Element.ElementFactory PageListDescriptor;
	}

}
