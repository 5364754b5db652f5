/*
 * Adds left or right text content to a Document3 and applies layout settings around that step.
 * Each Apply call runs preparenext, then the document's add call, then finishnext. preparenext
 * guards against reuse, derives page margins from the page and content rectangles, validates them
 * and copies the settings into the document's RenderOptions. finishnext then optionally collects
 * bounds, merges sections, links parent references and relays out every page. The margins saved by
 * preparenext decide whether the page relayout runs.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class DocumentRenderer
{
    /// <summary>
    /// The left and right text start as empty strings, and both alignment flags start as true.
    /// </summary>
    private Document3 _document;
    private bool _fitWidth;
    private bool _includeChildren;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Bounds3 _margins;
    /// <summary>
    /// This one-shot flag is set by preparenext and never cleared, so an instance can run only one
    /// Apply call, left or right.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _rundup;
    private string _leftText = string.Empty;
    private string _rightText = string.Empty;
    private bool _alignLeft = true;
    private bool _alignRight = true;

    public DocumentRenderer()
    {
        SetDocument(new Document3());
    }

    public Document3 GetDocument()
    {
        return _document;
    }

    public void SetDocument(Document3 a)
    {
        _document = a;
    }

    public bool GetFitWidth()
    {
        return _fitWidth;
    }

    public void SetFitWidth(bool a)
    {
        _fitWidth = a;
    }

    public bool GetIncludeChildren()
    {
        return _includeChildren;
    }

    public void SetIncludeChildren(bool a)
    {
        _includeChildren = a;
    }

    public string GetLeftText()
    {
        return _leftText;
    }

    public void SetLeftText(string a)
    {
        _leftText = a;
    }

    public string GetRightText()
    {
        return _rightText;
    }

    public void SetRightText(string a)
    {
        _rightText = a;
    }

    public bool GetAlignLeft()
    {
        return _alignLeft;
    }

    public void SetAlignLeft(bool a)
    {
        _alignLeft = a;
    }

    public bool GetAlignRight()
    {
        return _alignRight;
    }

    public void SetAlignRight(bool a)
    {
        _alignRight = a;
    }

    /// <summary>
    /// The order matters: preparenext configures RenderOptions before the content is added, and
    /// finishnext post-processes the result.
    /// </summary>
    public void ApplyLeftText(string a)
    {
        preparenext();
        GetDocument().AddLeftContent(a);
        finishnext();
    }

    public void ApplyRightText(string a)
    {
        preparenext();
        GetDocument().AddRightContent(a);
        finishnext();
    }

    private void preparenext()
    {
        // A second Apply call on the same instance throws here.
        if (_rundup)
        {
            throw new Exception(StringTable.Get(1990439947));
        }
        // The flag is set before any validation, so an Apply call that fails below still blocks
        // later calls on this instance.
        _rundup = true;
        // Margins are cleared and disabled first, so a validation failure below leaves
        // RenderOptions with no margins.
        GetDocument().RenderOptions.SetMargins(null);
        GetDocument().RenderOptions.SetUseMargins(false);

        BrowserEngine engine = GetDocument().RenderOptions.Engine;
        // The default, MSHtml and WebKit engines are rejected outright.
        if (engine == BrowserEngine.Default || engine == BrowserEngine.MSHtml || engine == BrowserEngine.WebKit)
        {
            throw new Exception(StringTable.Get(1990440014) + GetDocument().RenderOptions.Engine + StringTable.Get(1990440051));
        }

        bool hasRight = !String.IsNullOrWhiteSpace(GetRightText());
        bool hasLeft = !String.IsNullOrWhiteSpace(GetLeftText());
        Bounds3 margins = new Bounds3();
        // Each margin is the gap between page and content edges. For example, a page Right of 612
        // and a content Right of 572 give margins.Right = 40. A page Top of 792 and a content Top
        // of 756 give margins.Top = 36.
        margins.Right = GetDocument().PageRect.Right - GetDocument().ContentRect.Right;
        margins.Bottom = GetDocument().ContentRect.Bottom - GetDocument().PageRect.Bottom;
        margins.Left = GetDocument().ContentRect.Left - GetDocument().PageRect.Left;
        margins.Top = GetDocument().PageRect.Top - GetDocument().ContentRect.Top;

        // Right text needs a bottom margin of at least the engine minimum, and left text needs a
        // right margin of at least that minimum. These checks run before the plain negative
        // checks.
        if (hasRight && margins.Bottom < EngineSettings.GetMinValue())
        {
            throw new Exception(StringTable.Get(1990440079));
        }
        if (hasLeft && margins.Right < EngineSettings.GetMinValue())
        {
            throw new Exception(StringTable.Get(1990440168));
        }
        if (margins.Right < 0d)
        {
            throw new Exception(StringTable.Get(1990437710));
        }
        if (margins.Left < 0d)
        {
            throw new Exception(StringTable.Get(1990437763));
        }
        if (margins.Bottom < 0d)
        {
            throw new Exception(StringTable.Get(1990437825));
        }
        if (margins.Top < 0d)
        {
            throw new Exception(StringTable.Get(1990437377));
        }
        // When IsFinite returns true, margins becomes null. RenderOptions then receives null
        // margins, and finishnext returns before the page relayout.
        if (margins.IsFinite())
        {
            margins = null;
        }

        _margins = margins;
        GetDocument().RenderOptions.SetMargins(margins);
        GetDocument().RenderOptions.SetUseMargins(true);
        GetDocument().RenderOptions.SetFitWidth(GetFitWidth());
        GetDocument().RenderOptions.SetIncludeChildren(GetIncludeChildren());
        GetDocument().RenderOptions.SetLeftText(GetLeftText());
        GetDocument().RenderOptions.SetRightText(GetRightText());
        GetDocument().RenderOptions.RenderDelay = 800;
    }

    private void finishnext()
    {
        // FitWidth gates both bounds collection and section merging, and each also needs its own
        // alignment flag.
        if (GetFitWidth() && GetAlignLeft())
        {
            BoundsCollector.CollectBounds(GetDocument());
        }
        if (GetFitWidth() && GetAlignRight())
        {
            MergeSections();
        }
        if (GetIncludeChildren())
        {
            // A fresh visited set per call makes each node get linked at most once in this pass.
            LinkParents(GetDocument(), GetDocument().RootNode, new HashSet<int>());
        }
        if (_margins == null)
        {
            return;
        }

        Rectangle2 leftRect = null;
        Rectangle2 rightRect = null;
        if (!String.IsNullOrWhiteSpace(GetLeftText()))
        {
            leftRect = GetDocument().PageRect.Clone();
            leftRect.Bottom = leftRect.Right - _margins.Right;
        }
        if (!String.IsNullOrWhiteSpace(GetRightText()))
        {
            rightRect = GetDocument().PageRect.Clone();
            rightRect.Right = rightRect.Bottom + _margins.Bottom;
        }
        // If both texts are blank, no page is relaid out, even when margins are set.
        if (leftRect == null && rightRect == null)
        {
            return;
        }

        Relayouter relayouter = new Relayouter();
        // PageNumber is 1-based and selects which page PageId refers to. For PageCount 3, pages 1,
        // 2 and 3 are relaid out, then PageNumber is reset to 1. The cast throws
        // InvalidCastException if the object is not a Page2.
        for (int i = 0; i < GetDocument().PageCount; i++)
        {
            GetDocument().PageNumber = i + 1;
            Page2 page = (Page2)GetDocument().Objects[GetDocument().PageId];
            relayouter.Relayout(page, leftRect, rightRect);
        }
        GetDocument().PageNumber = 1;
    }

    /// <summary>
    /// For each section with the given caption whose parent has the same caption, this tries to
    /// lift the children's combined bounds and footer onto the parent. If that fails, only the
    /// parent is re-captioned.
    /// </summary>
    private void MergeSections()
    {
        SelectionRange range = new SelectionRange(GetDocument());
        List<SectionElement> sections = range.FindSections(StringTable.Get(1990314123));
        for (int i = 0; i < sections.Count; i++)
        {
            SectionElement section = sections[i];
            if (section.GetCaption() != StringTable.Get(1990314123))
            {
                continue;
            }

            SectionElement parent = section.GetParent() as SectionElement;
            if (parent == null || parent.GetCaption() != StringTable.Get(1990314123) || parent.GetChildren() == null)
            {
                continue;
            }

            Rectangle2 bounds = new Rectangle2();
            bool unique = true;
            string footer = null;
            List<SectionElement> children = new List<SectionElement>();
            // Only SectionElement children are kept, and other element types are ignored.
            foreach (Element element in parent.GetChildren())
            {
                SectionElement child = element as SectionElement;
                if (child != null)
                {
                    children.Add(child);
                }
            }

            // Bounds are unioned across all children. A footer makes unique false only when it
            // equals the previous non-null footer. For example, footers "a","a" clear the flag,
            // but "a","b","a" leave it true. The last non-null footer is the one kept.
            foreach (SectionElement child in children)
            {
                bounds.Include(ElementExtensions.FindFirstValue(child));
                if (child.GetFooterText() != null)
                {
                    if (footer != null && child.GetFooterText() == footer)
                    {
                        unique = false;
                    }
                    footer = child.GetFooterText();
                }
            }

            // On success, the parent gets the merged bounds and kind and takes the kept footer,
            // and the footers of all children are cleared. Children with the first caption move to
            // the second caption, and children with the second move to the third, so later sibling
            // entries fail the caption check above.
            if (bounds.IsValid && unique && footer != null)
            {
                ElementExtensions.SetEntryValue(parent, bounds).SetKind(StringTable.Get(1990474983));
                parent.SetFooterText(footer);
                foreach (SectionElement child in children)
                {
                    child.SetFooterText(null);
                    if (child.GetCaption() == StringTable.Get(1990314123))
                    {
                        child.SetCaption(StringTable.Get(1990470741));
                    }
                    else if (child.GetCaption() == StringTable.Get(1990470741))
                    {
                        child.SetCaption(StringTable.Get(1990477347));
                    }
                }
            }
            else
            {
                // Re-captioning the parent makes later siblings fail the parent caption check, so
                // each parent is handled at most once.
                parent.SetCaption(StringTable.Get(1990470741));
            }
        }
    }

    /// <summary>
    /// This is a depth-first walk of the node tree. The visited set of node Ids stops repeats and
    /// cycles, and the recursion depth equals the tree depth.
    /// </summary>
    private void LinkParents(Document3 document, ChildNode node, HashSet<int> visited)
    {
        if (node == null || visited.Contains(node.Id))
        {
            return;
        }
        visited.Add(node.Id);
        foreach (ChildNode child in node)
        {
            // Only children whose Parent is a different object get a reference atom pointing back
            // to this node. Children already linked to the node are left unchanged.
            if (!ReferenceEquals(child.Parent, node))
            {
                Atom.SetItem(child.Atom, StringTable.Get(1990485719), new ReferenceAtom((ParseContext)node));
            }
            LinkParents(document, child, visited);
        }
    }
}
