/*
 * Shrinks a loaded document in place, with each stage switched on by an option getter on the
 * ReduceSizeOperation passed to the constructor. Execute is the only entry point and runs the
 * stages in a fixed order: resource graph properties are rewritten per loaded page, then images
 * (mask and image deduplication, then planned resampling and re-encoding), then fonts (name
 * resolution and subsetting), then general stream recompression, and finally page text is cleared
 * for the ids gathered in a dictionary shared with the subsetting step. ImagePlan holds the target
 * size and encoding for one image. SharedImageGroup ties a matted soft mask to its images so they
 * are resized together and restored together if any of them fails. The context's processing and
 * processed events let callers exclude individual images and fonts, and diagnostics go to an
 * optional StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Holds no state between runs apart from the context and log captured at construction, so one
/// instance maps to one optimization of one document.
/// </summary>
internal sealed class DocumentOptimizer
{
    /// <summary>
    /// Supplies every option, the page contents and document, and the processing and processed
    /// events that the stages raise.
    /// </summary>
    private ReduceSizeOperation context;
    /// <summary>
    /// May be null, so every write to it, here and in the nested plans that receive it, is wrapped
    /// in a null check.
    /// </summary>
    private StringBuilder log;

    /// <summary>
    /// Keeps instances from being created without a context.
    /// </summary>
    private DocumentOptimizer() { }

    public DocumentOptimizer(ReduceSizeOperation a)
    {
        this.context = a;
        // GetExceptionBuffer may return null, which turns all logging in this class and in the
        // plans it creates into no-ops.
        this.log = LicenseSettings.GetExceptionBuffer();

        if (this.log != null) this.log.AppendLine(ManifestStrings.ResolveString(-42377358));
    }

    /// <summary>
    /// Runs the stages in order and returns nothing; results are written into the document held by
    /// the context. Images are processed before fonts, and streams are recompressed only after
    /// both, so the recompression stage sees image and font data that has already been rewritten.
    /// </summary>
    public void Execute()
    {
        // Starts every run with an empty name list, which SubsetFonts later hands to the
        // CharsetEncoder for its messages.
        context.SetNameList(new List<string>());

        SortedDictionary<int, bool> mods;
        FontObject[] f;

        // Option9 and option10 map directly to WriteMainProperties and WriteExtraProperties, so
        // the writer is built only when at least one of them is set.
        if (context.GetOption9() || context.GetOption10())
        {
            if (log != null)
            {
                log.AppendLine($"{ManifestStrings.ResolveString(-42377381)}{context.GetOption9()}{ManifestStrings.ResolveString(-42377307)}{context.GetOption10()}");
            }

            ResourceGraphWriter markup = new ResourceGraphWriter();
            markup.WriteMainProperties = context.GetOption9();
            markup.WriteExtraProperties = context.GetOption10();

            // Only pages already present in the loaded entries are visited, so pages that were
            // never loaded are not collected here.
            var keys = context.GetPageContents().GetLoadedEntries().Keys;

            foreach (int id in keys)
            {
                // The next line reads CurrentPage right after PageNumber is assigned, so the
                // lookup depends on that setter moving the current page to id.
                context.GetPageContents().GetDocument().PageNumber = id;

                PageRef page = (PageRef)context.GetPageContents().GetDocument().IndirectObjectStore[context.GetPageContents().GetDocument().CurrentPage];

                // Collect only accumulates into the writer's Visited map; nothing is written until
                // WriteAll runs once after every page has been collected.
                markup.Collect(page);
            }

            if (log != null)
            {
                log.AppendLine(ManifestStrings.ResolveString(-42377330));

                foreach (var kvp in markup.Visited)
                {
                    log.AppendLine($"{ManifestStrings.ResolveString(-42377233)}{kvp.Key}{ManifestStrings.ResolveString(-42377222)}{kvp.Value.ToText()}");
                }
            }

            // Writes everything gathered across all pages in one pass.
            markup.WriteAll();

            if (log != null)
            {
                log.AppendLine(ManifestStrings.ResolveString(-42377228));
            }
        }

        // Only SubsetFonts receives this map, but UpdateFonts runs on it unconditionally, so when
        // subsetting is off it stays empty and no page text is cleared.
        mods = new SortedDictionary<int, bool>();

        if (context.GetOption6() || context.GetOption5())
        {
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377252));
            ProcessImages();
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378183));
        }

        // This flag gates MakeFontsEmbeddable, and option2 gates SubsetFonts; the font array is
        // fetched once only when at least one of the two is set.
        if (context.GetOptimizeImages() || context.GetOption2())
        {
            // Both font steps share this same array, so any font changes made by
            // MakeFontsEmbeddable are visible to SubsetFonts.
            f = this.context.GetPageContents().GetDocument().IndirectObjectStore.Catalog.GetFontObjects();

            if (context.GetOptimizeImages())
            {
                if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378213));
                MakeFontsEmbeddable(f);
                if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378120));
            }

            if (context.GetOption2())
            {
                if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378146));
                SubsetFonts(f, mods);
                if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378052));
            }
        }

        // Option7 turns on the stream pass as a whole; inside it, option8 separately decides
        // whether streams are recompressed.
        if (context.GetOption7())
        {
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378093));
            ReencodeStreams();
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378093));
        }

        // Runs whether or not any other stage ran, clearing page text for every key that
        // subsetting left in mods.
        UpdateFonts(mods);
    }

    private void ProcessImages()
    {
        LinkCollector d = new LinkCollector(context.GetPageContents().GetDocument());

        d.SetDocument(context.GetPageContents());

        // Each TileSet pairs one image with all the tiles that draw it, which is what the
        // deduplication and planning steps below operate on.
        ICollection<TileSet> images = d.CollectLinks();

        // Events are raised before any merging, so callers see every collected image and
        // exclusions are recorded under the original object ids.
        IDictionary<int, CancelArgs> modifiedImages = NotifyImages(d, images);

        // Option5 runs deduplication: masks are merged first, then images; only the surviving
        // TileSets are passed on to planning.
        if (context.GetOption5())
        {
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377987));

            MergeDuplicateMasks(d, images);

            images = MergeDuplicateImages(d, images);

            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42378030));
        }
        if (context.GetOption6())
        {
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377936));

            // Exclusions from NotifyImages are passed through so that PlanImages can extend them
            // to whole image groups and ApplyPlans can skip them.
            IDictionary<int, ImagePlan> resizes = PlanImages(d, images, modifiedImages);

            ApplyPlans(resizes, modifiedImages);

            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377967));
        }
    }

    /// <summary>
    /// Builds a map keyed by object id in which a null value marks an excluded image or mask and a
    /// non-null value holds the CancelArgs to reuse in the processed event. A missing key means the
    /// id was never notified, which ApplyPlans treats as allowed.
    /// </summary>
    private IDictionary<int, CancelArgs> NotifyImages(LinkCollector a, ICollection<TileSet> b)
    {
        SortedDictionary<int, CancelArgs> c = new SortedDictionary<int, CancelArgs>();
        foreach (TileSet img in b)
        {
            // The event argument is built from the TileSet's image, so handlers receive the PixMap
            // itself.
            CancelArgs cancelArgs = new CancelArgs(img.GetPage(), new ProcessingInfo(OperationSource.Image));

            context.OnProcessing(cancelArgs);

            // Cancelling an image also excludes its stencil and soft masks, so a mask is never
            // re-encoded without the image it belongs to.
            if (cancelArgs.Cancel)
            {
                c[img.GetPage().ObjectId] = null;    //exclude
                if (img.GetPage().ImageMask != null) c[img.GetPage().ImageMask.ObjectId] = null;
                if (img.GetPage().SoftMask != null) c[img.GetPage().SoftMask.ObjectId] = null;
            }
            else
            {
                // A later TileSet with the same object id overwrites this entry, including a null
                // written for an exclusion.
                c[img.GetPage().ObjectId] = cancelArgs;
            }
        }
        return c;
    }

    /// <summary>
    /// Merge identical mask images to save space.
    /// </summary>
    private void MergeDuplicateMasks(LinkCollector a, ICollection<TileSet> b)
    {
        // Two passes are made, the first over ImageMask references and the second over SoftMask
        // references, each with its own hash buckets, so the two kinds of mask are never merged
        // with each other.
        foreach (bool isAlpha in new bool[] { true, false })
        {
            // Buckets are keyed by ComputeImageHash; equal hashes are confirmed with Matches
            // before any merge, so hash collisions are not merged.
            SortedDictionary<int, List<PixMap>> hash = new SortedDictionary<int, List<PixMap>>();

            foreach (TileSet tileSet in b)
            {
                bool created = false;

                PixMap m = isAlpha ? tileSet.GetPage().ImageMask : tileSet.GetPage().SoftMask;
                if (m != null)
                {
                    // ComputeImageHash changes some of the mask's own values before hashing it.
                    int key = ComputeImageHash(m);
                    List<PixMap> list = null;
                    if (hash.TryGetValue(key, out list))
                    {
                        foreach (PixMap b2 in list)
                        {
                            // The first matching mask in the bucket wins, and the TileSet's image
                            // is repointed to it, so every image with identical mask content ends
                            // up referencing one PixMap.
                            if (b2.Matches(m, PixMapCompareFlags.PixelFormat))
                            {
                                if (isAlpha) tileSet.GetPage().ImageMask = b2;
                                else tileSet.GetPage().SoftMask = b2;
                                break;
                            }
                        }
                    }
                    else
                    {
                        list = new List<PixMap>();
                        hash[key] = list;
                    }
                    if (!created) list.Add(m);
                }
            }
        }
    }

    /// <summary>
    /// Returns the TileSets that survive deduplication, in input order. When an image matches one
    /// kept earlier, every tile of the duplicate is moved to the kept TileSet, and references to
    /// the duplicate's id on each tile's page are rewritten to the kept id. For example, with
    /// identical images 5 and 9, the references to 9 become references to 5, the tiles of 9 join
    /// those of 5, and only the TileSet for 5 is returned.
    /// </summary>
    private ICollection<TileSet> MergeDuplicateImages(LinkCollector a, ICollection<TileSet> b)
    {
        List<TileSet> dlist = new List<TileSet>();

        // Hash buckets hold only kept TileSets, so a later duplicate is always compared against a
        // survivor and never against another duplicate.
        SortedDictionary<int, List<TileSet>> shash = new SortedDictionary<int, List<TileSet>>();

        // Caches the atom set collected for each tile's Column() id, so each page's atoms are
        // gathered once even when several duplicates reference it.
        SortedDictionary<int, ISet<Atom>> refs = new SortedDictionary<int, ISet<Atom>>();

        bool foundDuplicate = false;
        PageRef pageRef = null;
        ObjectCollection store = context.GetPageContents().GetDocument().IndirectObjectStore;

        foreach (TileSet tileSet in b)
        {
            foundDuplicate = false;

            // Hashing changes the image's own values first; see ComputeImageHash.
            int hash = ComputeImageHash(tileSet.GetPage());

            List<TileSet> shashel = null;
            if (shash.TryGetValue(hash, out shashel))
            {
                foreach (TileSet check in shashel)
                {
                    if (check.GetPage().Matches(tileSet.GetPage(), PixMapCompareFlags.PixelFormat))
                    {
                        foreach (RenderTile img in tileSet.GetTiles())
                        {
                            ISet<Atom> list = null;

                            // When the id is not a PageRef, an empty set is cached, so no
                            // references are rewritten for it and the tile is still moved.
                            if (!refs.TryGetValue(img.Column(), out list))
                            {
                                pageRef = store[img.Column()] as PageRef;
                                if (pageRef != null)
                                {
                                    list = pageRef.CollectAtoms(ManifestStrings.ResolveString(-42064151), true, true, true, true, null);
                                }
                                else
                                {
                                    list = new HashSet<Atom>();
                                }
                                refs[img.Column()] = list;
                            }
                            // Rewrites only ReferenceAtom2 entries that point at the duplicate's
                            // id; all other atoms are left as they are.
                            foreach (Atom a2 in list)
                            {
                                ReferenceAtom2 reference = a2 as ReferenceAtom2;

                                if (reference != null
                                    && reference.ObjectNumber == tileSet.GetPage().ObjectId
                                )
                                {
                                    reference.ObjectNumber = check.GetPage().ObjectId;
                                }
                            }
                            // The kept TileSet takes over the tile, so PlanImages later sizes the
                            // kept image using the smallest scale among all the tiles that now
                            // share it.
                            check.GetTiles().Add(img);
                        }

                        // Stops at the first match; the duplicate is neither added to the output
                        // nor to the bucket.
                        foundDuplicate = true;
                        break;
                    }
                }
            }
            else
            {
                shash[hash] = new List<TileSet>();
            }
            // A new bucket is created empty above, so its first member is added here alongside the
            // output list.
            if (!foundDuplicate)
            {
                dlist.Add(tileSet);
                shash[hash].Add(tileSet);
            }
        }
        return dlist;
    }

    /// <summary>
    /// Changes the PixMap before hashing it: one value is blanked, and if a second value contains a
    /// given substring it is overwritten with a third value. The hash therefore reflects these
    /// normalized values, and the changes stay on the image afterwards.
    /// </summary>
    private static int ComputeImageHash(PixMap a)
    {
        a.SetValue(ManifestStrings.ResolveString(-42377865), string.Empty);
        if (a.GetValue(ManifestStrings.ResolveString(-42377914)).Contains(ManifestStrings.ResolveString(-42055027)))
        {
            a.SetValue(ManifestStrings.ResolveString(-42377914), a.GetValue(ManifestStrings.ResolveString(-42377904)));
        }
        // Uses the same PixelFormat flag that Matches uses in the merge steps, so the hash
        // comparison and the exact comparison agree.
        return a.GetHash(PixMapCompareFlags.PixelFormat);
    }

    /// <summary>
    /// Builds one ImagePlan per image, plus plans for its soft or stencil mask, keyed by object id
    /// in a SortedDictionary, so ApplyPlans visits them in ascending id order. Plans for a matted
    /// soft mask and its image share a SharedImageGroup, and every member of a group is then given
    /// the group's largest target size. May throw when a soft mask has to be sized for an image
    /// that has no plan of its own.
    /// </summary>
    private IDictionary<int, ImagePlan> PlanImages(LinkCollector a, ICollection<TileSet> b, IDictionary<int, CancelArgs> e)
    {
        ImagePlan result;
        PixMap mask;
        ImagePlan resize_mask;
        double width, height;
        SharedImageGroup group;
        ImagePlan resize_primary;
        ColorSpaceKind colorSpace;
        bool hasMatte;
        double dpi;
        int mh, mw;
        HashSet<SharedImageGroup> groups;
        bool excluded;
        bool lossless, multiComponent, grayLevels, bilevel;
        double maskWidth, maskHeight;
        CancelArgs args2;

        // Gray conversion of color images is offered only when the mono threshold is above
        // 1/65535, so a threshold of 0 turns it off.
        bool grayAllowed = context.GetMonoThreshold() > 1.0 / 65535;

        SortedDictionary<int, ImagePlan> resizes = new SortedDictionary<int, ImagePlan>();
        groups = new HashSet<SharedImageGroup>();
        foreach (TileSet c in b)
        {
            // Width and height become the smallest ScaleX and ScaleY among the tiles, so the most
            // reduced placement sets the target. With no tiles they stay at double.MaxValue, and
            // the sizing constructor then cuts each dimension larger than 4 down to its floor of
            // 4.
            width = double.MaxValue;
            height = double.MaxValue;
            foreach (RenderTile tile in c.GetTiles())
            {
                if (tile.ScaleX() < width)
                {
                    width = tile.ScaleX();
                }
                if (tile.ScaleY() < height)
                {
                    height = tile.ScaleY();
                }
            }
            // Stencil masks skip the lossless test; images in the None, Indexed, Pattern or
            // DeviceN color spaces are planned as lossless and are never resampled.
            colorSpace = c.GetPage().ColorSpaceType;
            bool isMask = c.GetPage().IsImageMask;
            if (!isMask)
            {
                lossless = colorSpace == ColorSpaceKind.None
                    || colorSpace == ColorSpaceKind.Indexed
                    || colorSpace == ColorSpaceKind.Pattern
                    || colorSpace == ColorSpaceKind.DeviceN;
            }
            else
            {
                lossless = false;
            }
            // These three tests are checked in this order below; an image with zero components, or
            // one not caught by an earlier test, gets no plan of its own.
            multiComponent = c.GetPage().ComponentCount > 1;
            grayLevels = c.GetPage().ComponentCount == 1 && c.GetPage().BitsPerComponent > 1;
            bilevel = c.GetPage().ComponentCount == 1 && c.GetPage().BitsPerComponent == 1;

            result = null;

            // Stencil masks get the mono settings at 1 bit per component, sized with the gray
            // resolution getter.
            if (isMask)
            {
                result = new ImagePlan(c.GetPage(), width, height, context.GetGrayResolution(), context.GetMonoCompression(), context.GetMonoQuality(), 1, log);
            }
            else if (lossless)
            {
                // Lossless plans keep the original size, use Flate at quality 100, and pass 0
                // bits, which leaves the bit depth unchanged.
                result = new ImagePlan(c.GetPage(), CompressionMethod.Flate, 100, 0, log);
            }
            else if (multiComponent)
            {
                // Color images use the default resolution and the color compression and quality
                // settings, with the bit depth left as it is.
                result = new ImagePlan(c.GetPage(), width, height, context.GetDefaultResolution(), context.GetColorCompression(), context.GetColorQuality(), 0, log);
                if (grayAllowed)
                {
                    // The gray alternative is tried first in Apply; it is sized with the color
                    // resolution getter and the gray compression and quality settings.
                    result.GrayTolerance = context.GetMonoThreshold();

                    result.GrayPlan = new ImagePlan(c.GetPage(), width, height, context.GetColorResolution(), context.GetGrayCompression(), context.GetGrayQuality(), 0, log);
                }
            }
            else if (grayLevels)
            {
                // Single-component images with more than one bit use the gray compression and
                // quality at the color resolution getter's value.
                result = new ImagePlan(c.GetPage(), width, height, context.GetColorResolution(), context.GetGrayCompression(), context.GetGrayQuality(), 0, log);
            }
            else if (bilevel)
            {
                // One-bit single-component images get the same mono settings as stencil masks.
                result = new ImagePlan(c.GetPage(), width, height, context.GetGrayResolution(), context.GetMonoCompression(), context.GetMonoQuality(), 1, log);
            }
            if (result != null)
            {
                resizes[c.GetPage().ObjectId] = result;
            }
            // A soft mask takes precedence: the image's stencil mask reference is cleared, so the
            // stencil branch below is never reached for this image.
            mask = c.GetPage().SoftMask;
            if (mask != null)
            {
                c.GetPage().ImageMask = null;

                resize_mask = null;
                resizes.TryGetValue(mask.ObjectId, out resize_mask);
                // A soft mask shared by several images is planned only once; later images only
                // enlarge the existing plan.
                if (resize_mask == null)
                {
                    if (result == null)
                    {
                        // The mask size is derived from the image's plan, so an image with no plan
                        // of its own cannot size its soft mask.
                        throw IGException.Create($"{ManifestStrings.ResolveString(-42377821)}{mask.ObjectId}{ManifestStrings.ResolveString(-42377855)}");
                    }
                    // Scales the mask by the same ratio as its image. For example, a
                    // 1000-pixel-wide image with width 500 and resolution 150 gets a target width
                    // of 300; a 1000-pixel-wide mask then gets maskWidth 500 / 300 * 1000, about
                    // 1667.
                    maskWidth = width / result.TargetWidth * mask.Width;

                    maskHeight = height / result.TargetHeight * mask.Height;

                    // The mask is planned with at least 8 bits per component. With a resolution of
                    // 150, the example above gives 1000 * 150 / 1667, or 90 pixels, before the
                    // next lines raise it.
                    resize_mask = new ImagePlan(mask, maskWidth, maskHeight, context.GetColorResolution(), context.GetGrayCompression(), context.GetGrayQuality(), Math.Max(8, mask.BitsPerComponent), log);

                    resizes[mask.ObjectId] = resize_mask;
                }
                // A mask target is never smaller than its image's target, so the 90 in the example
                // becomes 300.
                resize_mask.TargetWidth = Math.Max(resize_mask.TargetWidth, result.TargetWidth);
                resize_mask.TargetHeight = Math.Max(resize_mask.TargetHeight, result.TargetHeight);
                // A matte counts only if some component is more than 1/65535 away from zero.
                if (mask.Matte != null)
                {
                    hasMatte = false;
                    foreach (Atom component in mask.Matte)
                    {
                        hasMatte = Math.Abs(Atom.GetRealValue(mask.ResolveAtom(component))) > 1.0 / 65535;
                        if (hasMatte) break;
                    }
                    if (!hasMatte)
                    {
                        mask.Matte = null; //black matte on mask is pointless
                    }
                }
                // Only a matted mask ties its image into a group, which ApplyPlans and
                // SharedImageGroup then apply and restore as one unit.
                if (mask.Matte != null)
                {
                    group = resize_mask.Group;
                    if (group == null)
                    {
                        group = new SharedImageGroup();
                        resize_mask.Group = group;
                    }
                    // Each image sharing the mask joins the mask's group.
                    result.Group = group;
                    group.Plans.Add(resize_mask);
                    group.Plans.Add(result);
                    groups.Add(group);
                    // Gray conversion is turned off for grouped images, so Apply always encodes
                    // them with their own plan.
                    result.GrayTolerance = 0;
                    result.GrayPlan = null;
                }
            }

            // Only images without a soft mask reach the stencil branch.
            mask = mask != null ? null : c.GetPage().ImageMask;
            if (mask != null)
            {
                resize_primary = null;
                resizes.TryGetValue(mask.ObjectId, out resize_primary);
                if (resize_primary == null)
                {
                    // The stencil mask's resolution is the larger of the gray resolution and the
                    // image plan's resolution, so the mask is never planned coarser than its
                    // image.
                    dpi = context.GetGrayResolution();
                    if (result.Resolution.HasValue)
                    {
                        dpi = Math.Max(dpi, result.Resolution.Value);
                    }
                    resize_primary = new ImagePlan(mask, width, height, dpi, context.GetMonoCompression(), context.GetMonoQuality(), 1, log);
                    resizes[mask.ObjectId] = resize_primary;
                }
                // As with soft masks, the stencil target never falls below the image target; no
                // group is formed for stencil masks.
                resize_primary.TargetWidth = Math.Max(resize_primary.TargetWidth, result.TargetWidth);
                resize_primary.TargetHeight = Math.Max(resize_primary.TargetHeight, result.TargetHeight);
            }
        }

        //Adjust mask and primary sizes together
        foreach (SharedImageGroup g in groups)
        {
            // Each group gets a common size: the largest target width and height among its plans.
            // For example, a mask at 300x200 and an image at 250x220 both become 300x220.
            mw = 0;
            mh = 0;
            excluded = false;
            foreach (ImagePlan item in g.Plans)
            {
                args2 = null;
                // An exclusion of any member, taken from NotifyImages, stops the size scan.
                if (e.TryGetValue(item.Image.ObjectId, out args2) && args2 == null)
                {
                    excluded = true;
                    break;
                }
                mw = Math.Max(mw, item.TargetWidth);
                mh = Math.Max(mh, item.TargetHeight);
            }
            // If any member was excluded, every member is marked excluded so that a mask and its
            // image are never re-encoded separately.
            foreach (ImagePlan item2 in g.Plans)
            {
                if (excluded)
                {
                    e[item2.Image.ObjectId] = null; //exclude, inconsistent state
                }
                else
                {
                    item2.TargetWidth = mw;
                    item2.TargetHeight = mh;
                }
            }
        }
        // Contains plans for excluded ids too; ApplyPlans skips those.
        return resizes;
    }

    /// <summary>
    /// Applies each plan in key order and raises a processed event for every id that was notified
    /// and not excluded. Failures are caught per plan and reported through the event's success flag
    /// instead of being rethrown. A failure inside a group restores every image in that group; for
    /// example, if a mask succeeds and its image then throws, Finish(false) writes the original
    /// data back into both.
    /// </summary>
    private void ApplyPlans(IDictionary<int, ImagePlan> a, IDictionary<int, CancelArgs> b)
    {
        foreach (var entry in a)
        {
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377731));
            CancelArgs argsi4 = null;
            // Ids present with a null value are skipped; ids absent from the map, such as masks
            // reached only through an image, are applied without raising events.
            if (b.TryGetValue(entry.Key, out argsi4) && argsi4 == null)
            {
                if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42377776));
                continue;
            }

            bool flag = true;
            ImagePlan resize = entry.Value;
            SharedImageGroup group = resize.Group;
            try
            {
                // MarkProcessed returns false once the group has finished, so after an earlier
                // member of the group failed, later members fail too without calling Apply.
                if (group != null && !group.MarkProcessed(resize.Image.ObjectId))
                {
                    throw new Exception(ManifestStrings.ResolveString(-42380747));
                }
                if (log != null) log.AppendLine($"{ManifestStrings.ResolveString(-42380730)}{resize.Describe()}");
                // Apply keeps the original encoding when the new one is larger; see
                // ImagePlan.Apply.
                resize.Apply();
            }
            catch (Exception)
            {
                flag = false;
            }
            try
            {
                // Runs in its own try block, so a failure while finishing still reaches the event
                // below with flag set to false.
                if (group != null)
                {
                    if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42380720));
                    // Passing false restores every member of the group; passing true releases the
                    // saved originals only after every member has been processed.
                    group.Finish(flag);
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            // UserData carries back the Tag that the handler set on the processing event.
            if (argsi4 != null)
            {
                ProcessedObjectEventArgs argsi5 = new ProcessedObjectEventArgs(entry.Value.Image, flag);
                argsi5.UserData = argsi4.Tag;
                context.OnProcessed(argsi5);
            }
            if (log != null) log.AppendLine(ManifestStrings.ResolveString(-42380657));
        }
    }

    /// <summary>
    /// For each font that is not skipped, raises a processing event and, unless it is cancelled,
    /// tries to map the PostScript name to a replacement. If the name changes, the new name is
    /// recorded through SetInfo, and ResolveFontId is called whenever a name was found. Every font
    /// that is not cancelled is reported as processed with success true, even when no name was
    /// found.
    /// </summary>
    private void MakeFontsEmbeddable(FontObject[] a)
    {
        CancelArgs cancelArgs;
        string fontName;
        Document2 d = this.context.GetPageContents().GetDocument();
        foreach (FontObject c in a)
        {
            // Fonts whose info under this key starts with the given prefix are skipped before any
            // event is raised.
            if (d.GetInfo(c.ObjectId, ManifestStrings.ResolveString(-42426723)).StartsWith(ManifestStrings.ResolveString(-42380573), StringComparison.Ordinal))
            {
                continue;
            }
            // Composite fonts with identity encoding are skipped without events.
            if (c.IsComposite && c.IsIdentityEncoded)
            {
                continue;
            }
            cancelArgs = new CancelArgs(c, new ProcessingInfo(OperationSource.Font));
            context.OnProcessing(cancelArgs);
            if (cancelArgs.Cancel)
            {
                continue;//exclude
            }
            // Symbolic simple fonts pass through unchanged but are still reported as processed
            // below.
            if (c.IsComposite || (c.DescriptorFlags & FontObject.PatternType.Symbolic) != FontObject.PatternType.Symbolic)
            {
                // Option3 selects the isReading branch of ResolveFontName; the null argument skips
                // gathering fallback charsets.
                fontName = ResolveFontName(c.PostScriptName, context.GetOption3(), null);
                if (fontName != null)
                {
                    if (fontName != c.PostScriptName)
                    {
                        d.SetInfo(c.ObjectId, ManifestStrings.ResolveString(-42180854), fontName);
                    }
                    // Runs for any resolved name, even one equal to the current PostScript name.
                    c.ResolveFontId();
                }
            }
            ProcessedObjectEventArgs argsi2 = new ProcessedObjectEventArgs(c, true);
            argsi2.UserData = cancelArgs.Tag;
            context.OnProcessed(argsi2);
        }
    }

    /// <summary>
    /// Subsets the given fonts through CharsetEncoder. The b dictionary is the same map that
    /// Execute later passes to UpdateFonts.
    /// </summary>
    private void SubsetFonts(FontObject[] a, IDictionary<int, bool> b)
    {
        // Pages are loaded before the encoder is created, so it works on the full page content.
        this.context.GetPageContents().LoadPages();

        CharsetEncoder c = new CharsetEncoder(this.context, a, b);

        // The encoder writes its messages into the name list that Execute cleared at the start of
        // the run.
        c.SetLogMessages(this.context.GetNameList());

        c.Process();
    }

    /// <summary>
    /// Visits every stream object in the store. When option8 is set, it trial-decompresses a clone
    /// of each allowed stream and keeps the result only when it is smaller. Separately, every
    /// stream whose first filter is Unknown, Lzw or RunLength, or that has no filters, has
    /// IsWellFormed called on it.
    /// </summary>
    private void ReencodeStreams()
    {
        StreamObject stream;
        ObjectCollection store = context.GetPageContents().GetDocument().IndirectObjectStore;
        int j;
        int k;
        List<StreamObject> list1 = new List<StreamObject>();
        // The count is read once, so objects added during the pass, such as the temporary clones
        // below, are never visited.
        for (k = store.Count, j = 0; j < k; j++)
        {
            stream = store.LoadDictionary(j, null);
            if (stream != null) list1.Add(stream);
        }

        // Object ids listed here are never recompressed, though they can still reach the
        // IsWellFormed call at the end of the loop.
        HashSet<int> prohibit = context.GetPageContents().prohibitedObjects;

        foreach (StreamObject img in list1)
        {
            if (this.context.GetOption8() && !prohibit.Contains(img.ObjectId) && img.IsEncoded)
            {
                bool recompressible = true;
                foreach (var method in img.CompressionSequence)
                {
                    // A stream with any of these filters anywhere in its chain is left encoded as
                    // it is.
                    if (method == CompressionMethod.Unknown
                        || method == CompressionMethod.Ccitt
                        || method == CompressionMethod.Jpeg
                        || method == CompressionMethod.Jpx
                        || method == CompressionMethod.Jbig2)
                    {
                        recompressible = false;
                    }
                    if (!recompressible) break;
                }
                if (recompressible)
                {
                    // Work happens on a clone, so the original stream changes only when the result
                    // is smaller.
                    StreamObject tmp = (StreamObject)img.CloneObject();
                    try
                    {
                        // The clone is registered in the store while it is processed and removed
                        // again afterwards.
                        store.AddObject(tmp);
                        tmp.Decompress();
                        tmp.IsWellFormed();
                        // Compares encoded lengths. For example, a clone at 800 bytes replaces a
                        // 1000-byte original, while a clone at 1200 bytes is dropped.
                        if (tmp.EncodedLength < img.EncodedLength)
                        {
                            img.Content = tmp.Content;
                            img.SetData(tmp.GetBytes());
                        }
                        store.Remove(tmp);
                    }
                    finally
                    {
                        if (tmp != null) ((IDisposable)tmp).Dispose();
                    }
                }
            }
            CompressionMethod[] filters = img.CompressionSequence;

            // A stream with no filters is treated as Unknown, so it also reaches the IsWellFormed
            // call.
            var first = filters.Length != 0 ? filters[0] : CompressionMethod.Unknown;

            if (first == CompressionMethod.Unknown || first == CompressionMethod.Lzw || first == CompressionMethod.RunLength)
            {
                img.IsWellFormed();
            }
        }
    }

    /// <summary>
    /// Only the keys are used; for each object id in the map, page text is cleared, and the bool
    /// values are ignored.
    /// </summary>
    private void UpdateFonts(IDictionary<int, bool> a)
    {
        foreach (var kvp in a)
        {
            context.GetPageContents().ClearPageText(kvp.Key);
        }
    }

    /// <summary>
    /// Returns a replacement name for a fixed set of known names, compared exactly. Otherwise, in
    /// reading mode it returns either the input or a standard installed name, and in the other mode
    /// it returns the input or null, depending on the installed fonts. Several of the known inputs
    /// share the same replacement.
    /// </summary>
    public static string ResolveFontName(string fontname, bool isReading, CharsetEncoder.FontInfo args2)
    {
        if (fontname != null)
        {
            // Switching on the length, and in some cases one character, narrows the table down
            // before the full string comparison. For example, a 16-character name is checked at
            // index 5 for a comma or a B.
            switch (fontname.Length)
            {
                case 10:
                    switch (fontname[0])
                    {
                        case 'A':
                            if (fontname == ManifestStrings.ResolveString(-42260323))
                            {
                                return ManifestStrings.ResolveString(-42065784);
                            }
                            break;
                        case 'C':
                            if (fontname == ManifestStrings.ResolveString(-42260264))
                            {
                                return ManifestStrings.ResolveString(-42065730);
                            }
                            break;
                    }
                    break;
                case 16:
                    switch (fontname[5])
                    {
                        case ',':
                            if (fontname == ManifestStrings.ResolveString(-42260239))
                            {
                                return ManifestStrings.ResolveString(-42065691);
                            }
                            break;
                        case 'B':
                            if (fontname == ManifestStrings.ResolveString(-42380547))
                            {
                                return ManifestStrings.ResolveString(-42065691);
                            }
                            break;
                    }
                    break;
                case 20:
                    switch (fontname[0])
                    {
                        case 'A':
                            if (fontname == ManifestStrings.ResolveString(-42380604))
                            {
                                return ManifestStrings.ResolveString(-42065691);
                            }
                            break;
                        case 'T':
                            if (fontname == ManifestStrings.ResolveString(-42260393))
                            {
                                return ManifestStrings.ResolveString(-42065808);
                            }
                            break;
                    }
                    break;
                case 17:
                    if (fontname == ManifestStrings.ResolveString(-42260173))
                    {
                        return ManifestStrings.ResolveString(-42065708);
                    }
                    break;
                case 15:
                    if (fontname == ManifestStrings.ResolveString(-42260183))
                    {
                        return ManifestStrings.ResolveString(-42065727);
                    }
                    break;
                case 21:
                    if (fontname == ManifestStrings.ResolveString(-42260197))
                    {
                        return ManifestStrings.ResolveString(-42065602);
                    }
                    break;
                case 5:
                    if (fontname == ManifestStrings.ResolveString(-42188069))
                    {
                        return ManifestStrings.ResolveString(-42065746);
                    }
                    break;
                case 12:
                    if (fontname == ManifestStrings.ResolveString(-42260254))
                    {
                        return ManifestStrings.ResolveString(-42065763);
                    }
                    break;
                case 13:
                    if (fontname == ManifestStrings.ResolveString(-42260358))
                    {
                        return ManifestStrings.ResolveString(-42065891);
                    }
                    break;
                case 18:
                    if (fontname == ManifestStrings.ResolveString(-42260402))
                    {
                        return ManifestStrings.ResolveString(-42065821);
                    }
                    break;
                case 24:
                    if (fontname == ManifestStrings.ResolveString(-42260302))
                    {
                        return ManifestStrings.ResolveString(-42065849);
                    }
                    break;
                case 9:
                    if (fontname == ManifestStrings.ResolveString(-42380509))
                    {
                        return ManifestStrings.ResolveString(-42065784);
                    }
                    break;
                case 14:
                    if (fontname == ManifestStrings.ResolveString(-42380493))
                    {
                        return ManifestStrings.ResolveString(-42065784);
                    }
                    break;
            }
        }
        // Reached for any name that is not in the table, and also for a null name.
        if (isReading)
        {
            bool simple = fontname.EndsWith(ManifestStrings.ResolveString(-42374974));
            bool simplehk = simple || fontname.EndsWith(ManifestStrings.ResolveString(-42374940));
            bool simple2 = simple || fontname.EndsWith(ManifestStrings.ResolveString(-42374928));
            // A name with none of the three suffixes is returned unchanged; otherwise the standard
            // lookup decides, and it returns null when no installed font matches.
            if (!(simplehk | simple2)) return fontname;
            return FindStandardFontName(fontname);
        }
        else
        {
            // No installed match returns null, which callers treat as no substitution.
            InstalledFont[] f = InstalledFont.FindByName(fontname);
            if (f.Length == 0) return null;
            // A name matching any symbolic installed font returns null, even when other matches
            // are not symbolic.
            foreach (var f2 in f) if (f2.IsSymbolic) return null;//exclude

            // Merges the face encodings of every matching installed font into
            // args2.FallbackCharsets without duplicates. For example, starting from null, a first
            // font with faces [X, Y] is assigned directly; a second font with [Y, Z] then makes a
            // copied list [X, Y, Z].
            if (args2 != null)
            {
                List<TextEncoding> flags = null;
                for (int j = 0; j < f.Length; j++)
                {
                    IList<TextEncoding> flags2 = f[j].GetFaceInfos();
                    if (flags2 != null && flags2.Count > 0)
                    {
                        // When nothing is collected yet, the font's own list is assigned as it is,
                        // with no copy.
                        if (flags != null || args2.FallbackCharsets != null)
                        {
                            for (int k = 0; k < flags2.Count; k++)
                            {
                                IList<TextEncoding> flags3 = flags;
                                if (!(flags3 ?? args2.FallbackCharsets).Contains(flags2[k]))
                                {
                                    if (flags == null)
                                    {
                                        // The list is copied before the first addition, so a list
                                        // assigned earlier is never modified in place.
                                        flags = new List<TextEncoding>(args2.FallbackCharsets);
                                        args2.FallbackCharsets = flags;
                                    }
                                    flags.Add(flags2[k]);
                                }
                            }
                        }
                        else
                        {
                            args2.FallbackCharsets = flags2;
                        }
                    }
                }
            }
            // The name is returned unchanged whenever at least one non-symbolic installed font
            // matches.
            return fontname;
        }
    }

    /// <summary>
    /// Matches a name against every name of every installed font after both sides are normalized
    /// the same way, and returns the PostScript name of the first installed font that matches, or
    /// null.
    /// </summary>
    public static string FindStandardFontName(string a)
    {
        // Normalization removes three substrings and lowercases with invariant culture, so names
        // that differ only in those parts or in letter case compare equal.
        a = a.Replace(ManifestStrings.ResolveString(-42056028), string.Empty).Replace(ManifestStrings.ResolveString(-42047742), string.Empty).Replace(ManifestStrings.ResolveString(-42295777), string.Empty).ToLowerInvariant();
        foreach (InstalledFont b in InstalledFont.GetInstalledFonts())
        {
            foreach (string d in b.Names)
            {
                if (d.Replace(ManifestStrings.ResolveString(-42056028), string.Empty).Replace(ManifestStrings.ResolveString(-42047742), string.Empty).Replace(ManifestStrings.ResolveString(-42295777), string.Empty).ToLowerInvariant() == a)
                {
                    // Iteration order of the installed fonts decides which font wins when several
                    // match.
                    return b.PostScriptName;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps the originals of images that are resized together, so that they can be restored.
    /// </summary>
    internal sealed class SharedImageGroup
    {
        /// <summary>
        /// Filled by PlanImages, and may list the same plan more than once when a mask is shared by
        /// several images.
        /// </summary>
        public List<ImagePlan> Plans;

        /// <summary>
        /// Index-aligned with Plans, holding null where a plan has no image; RestoreOriginals
        /// depends on this pairing.
        /// </summary>
        private List<PixMap> Originals;
        private HashSet<int> AllIds;
        private HashSet<int> ProcessedIds;
        /// <summary>
        /// Once set, MarkProcessed refuses further work and Finish, Release and RestoreOriginals do
        /// nothing.
        /// </summary>
        private bool IsFinished;

        /// <summary>
        /// Id sets and originals are left null until the first MarkProcessed, so an unused group
        /// costs no clones.
        /// </summary>
        public SharedImageGroup()
        {
            Plans = new List<ImagePlan>();
            Originals = null;//clones of pre-modified images
            AllIds = null;//id's of all the corresponding images
            ProcessedIds = null;//id's of all the modified images
            IsFinished = false;
        }

        /// <summary>
        /// Builds a diagnostic string of plan and original counts, both id sets and the finished
        /// flag, using a placeholder for sets that do not exist yet.
        /// </summary>
        public string Describe()
        {
            return $"{ManifestStrings.ResolveString(-42377491)}{ManifestStrings.ResolveString(-42377533)}{(Plans != null ? Plans.Count : 0)}{ManifestStrings.ResolveString(-42377516)}"
                + $"{ManifestStrings.ResolveString(-42377436)}{(Originals != null ? Originals.Count : 0)}{ManifestStrings.ResolveString(-42377516)}"
                + $"{ManifestStrings.ResolveString(-42377420)}{(AllIds != null ? string.Join(ManifestStrings.ResolveString(-42047742), AllIds) : ManifestStrings.ResolveString(-42045152))}{ManifestStrings.ResolveString(-42377468)}"
                + $"{ManifestStrings.ResolveString(-42377454)}{(ProcessedIds != null ? string.Join(ManifestStrings.ResolveString(-42047742), ProcessedIds) : ManifestStrings.ResolveString(-42045152))}{ManifestStrings.ResolveString(-42377468)}"
                + $"{ManifestStrings.ResolveString(-42377374)}{IsFinished}{ManifestStrings.ResolveString(-42378803)}";
        }

        /// <summary>
        /// Records that image id a is about to be modified, and returns false once the group has
        /// finished.
        /// </summary>
        public bool MarkProcessed(int a)
        {
            if (IsFinished)
            {
                return false;
            }
            // The snapshot is taken on the first call, which ApplyPlans makes before Apply, so the
            // clones hold data from before any member changed.
            if (Originals == null)
            {
                Originals = new List<PixMap>();
                AllIds = new HashSet<int>();
                ProcessedIds = new HashSet<int>();
                foreach (ImagePlan resize in Plans)
                {
                    if (resize.Image != null)
                        AllIds.Add(resize.Image.ObjectId);
                    Originals.Add(resize.Image != null ? (PixMap)resize.Image.CloneObject() : null);
                }
            }
            // An id outside the group throws ArgumentException, which ApplyPlans catches as a
            // failure.
            if (!AllIds.Contains(a))
            {
                throw new ArgumentException();
            }
            ProcessedIds.Add(a);
            return true;
        }

        /// <summary>
        /// Ends the group on failure, or on success once every member has been processed; a
        /// finished group ignores further calls.
        /// </summary>
        public void Finish(bool a)
        {
            if (IsFinished)
            {
                return;
            }
            if (!a)
            {
                RestoreOriginals();
                return;
            }
            // Both are sets, so equal counts mean every image id has been processed. For example,
            // with two ids, success on the first leaves the originals kept until the second also
            // succeeds.
            if (AllIds.Count == ProcessedIds.Count)
            {
                Release();
            }
        }

        /// <summary>
        /// Drops the saved clones and finishes the group without touching the images.
        /// </summary>
        public void Release()
        {
            if (IsFinished)
            {
                return;
            }
            if (Originals != null)
            {
                Originals.Clear();
            }
            IsFinished = true;
        }

        /// <summary>
        /// Writes each saved clone's data and dictionary back into its plan's image, then finishes
        /// the group.
        /// </summary>
        public void RestoreOriginals()
        {
            if (IsFinished)
            {
                return;
            }
            // Restores only when the clone list still pairs one-to-one with Plans; otherwise it
            // just finishes.
            if (Originals != null && Originals.Count == Plans.Count)
            {
                for (int i = 0; i < Plans.Count; i++)
                {
                    ImagePlan resize = Plans[i];
                    PixMap original = Originals[i];
                    if (resize.Image != null && original != null)
                    {
                        resize.Image.SetData(original.GetBytes());
                        resize.Image.Content = original.Content;
                    }
                }
            }
            if (Originals != null)
            {
                Originals.Clear();
            }
            IsFinished = true;
        }
    }

    /// <summary>
    /// Describes how an image is resized and re-encoded.
    /// </summary>
    internal sealed class ImagePlan
    {
        /// <summary>
        /// Targets start at the image's pixel size and are only ever reduced by the sizing
        /// constructor; PlanImages may raise them again afterwards.
        /// </summary>
        public int TargetWidth;
        public int TargetHeight;
        public PixMap Image;
        public CompressionMethod Filter;
        public int BitsPerComponent;
        /// <summary>
        /// Set only by the sizing constructor; PlanImages reads it to pick a stencil mask's
        /// resolution.
        /// </summary>
        public double? Resolution;
        /// <summary>
        /// Passed to IsBelow when deciding whether the image can become gray; 0 for plans without a
        /// gray alternative.
        /// </summary>
        public double GrayTolerance;
        /// <summary>
        /// When set, Apply tries gray conversion first and encodes with this plan instead.
        /// </summary>
        public ImagePlan GrayPlan;
        /// <summary>
        /// Non-null only for a matted soft mask and the images that share it.
        /// </summary>
        public SharedImageGroup Group;
        public StringBuilder Log;
        /// <summary>
        /// Overwritten by both public constructors.
        /// </summary>
        public int Quality = 75;
        /// <summary>
        /// JPEG output at or below 14 * 14 = 196 pixels is switched to Flate in Encode.
        /// </summary>
        public int TinyPixelLimit = 14;

        private ImagePlan() { }

        /// <summary>
        /// Keeps the source size and sets no Resolution; used for lossless plans.
        /// </summary>
        public ImagePlan(PixMap a, CompressionMethod b, int e, int f, StringBuilder i)
        {
            this.TargetWidth = a.Width;
            this.TargetHeight = a.Height;
            this.Image = a;
            this.Filter = b;
            this.Quality = e;
            this.BitsPerComponent = f;
            this.Log = i;
        }

        /// <summary>
        /// Scales each dimension by f over the given measure (b for width, e for height) when the
        /// measure exceeds f and the dimension is above 4, with 4 as the floor. For example, a
        /// 1000-pixel width with b = 500 and f = 150 gives 300, and with b = 10000 it gives 15.
        /// </summary>
        public ImagePlan(PixMap a, double b, double e, double f, CompressionMethod g, int m, int n, StringBuilder p)
        {
            this.TargetWidth = a.Width;
            // Dimensions of 4 or less are never reduced.
            if (TargetWidth > 4 && f < b)
            {
                double d = TargetWidth * f / b;
                if (d < TargetWidth)
                {
                    TargetWidth = (int)Math.Max(d, 4);
                }
            }
            this.TargetHeight = a.Height;
            if (TargetHeight > 4 && f < e)
            {
                double h = TargetHeight * f / e;
                if (h < TargetHeight)
                {
                    TargetHeight = (int)Math.Max(h, 4);
                }
            }
            this.Image = a;
            this.Filter = g;
            this.Quality = m;
            this.BitsPerComponent = n;
            // Kept so that PlanImages can size a stencil mask at no lower resolution than its
            // image.
            this.Resolution = f;
            this.Log = p;
        }

        /// <summary>
        /// Lists every field for the log, with a placeholder for a missing image, resolution, gray
        /// plan or group.
        /// </summary>
        public string Describe()
        {
            string separator = ManifestStrings.ResolveString(-42041696);
            string none = ManifestStrings.ResolveString(-42045152);
            return $"{ManifestStrings.ResolveString(-42379046)}{ManifestStrings.ResolveString(-42378972)}{TargetWidth}{separator}"
                + $"{ManifestStrings.ResolveString(-42378959)}{TargetHeight}{separator}"
                + $"{ManifestStrings.ResolveString(-42379005)}{(Image != null ? Image.ObjectId.ToString() : none)}{separator}"
                + $"{ManifestStrings.ResolveString(-42378979)}{Filter}{separator}"
                + $"{ManifestStrings.ResolveString(-42378912)}{Quality}{separator}"
                + $"{ManifestStrings.ResolveString(-42378892)}{BitsPerComponent}{separator}"
                + $"{ManifestStrings.ResolveString(-42378940)}{(Resolution.HasValue ? Resolution.Value.ToString(ManifestStrings.ResolveString(-42188554)) : none)}{separator}"
                + $"{ManifestStrings.ResolveString(-42378923)}{GrayTolerance}{separator}"
                + $"{ManifestStrings.ResolveString(-42378825)}{(GrayPlan != null ? ManifestStrings.ResolveString(-42378852) : none)}{separator}"
                + $"{ManifestStrings.ResolveString(-42378775)}{TinyPixelLimit}{separator}"
                + $"{ManifestStrings.ResolveString(-42378768)}{(Group != null ? Group.Describe() : none)}{ManifestStrings.ResolveString(-42378803)}";
        }

        /// <summary>
        /// Tries gray conversion first; otherwise it re-encodes, and if the image was already
        /// encoded and came out larger, its previous data and dictionary are put back.
        /// </summary>
        public void Apply()
        {
            // On a successful conversion, only GrayPlan is encoded, so this plan's own filter and
            // size are not used.
            if (GrayPlan != null && TryConvertToGray())
            {
                GrayPlan.Encode();
                return;
            }

            // An unencoded image has no clone, so its new encoding is kept whatever its size.
            using (PixMap original1 = Image.IsEncoded ? (PixMap)Image.CloneObject() : null)
            {
                Encode();

                // Compares encoded lengths, so a result that is larger than before is undone.
                if (original1 != null && Image.EncodedLength > original1.EncodedLength)
                {
                    Image.SetData(original1.GetBytes());
                    Image.Content = original1.Content;
                }
            }
        }

        /// <summary>
        /// Converts the image to gray in place only when its color space, or the ICC alternate, is
        /// DeviceRGB and the IsBelow test passes; otherwise it returns false and leaves the image
        /// unchanged.
        /// </summary>
        private bool TryConvertToGray()
        {
            ColorSpaceKind cs = Image.ColorSpaceType;
            if (cs == ColorSpaceKind.ICCBased)
            {
                cs = Image.ColorSpace.IccProfile.AlternateColorSpace;
            }
            if (cs == ColorSpaceKind.DeviceRGB)
            {
                PixMap gray = null;
                try
                {
                    gray = (PixMap)Image.CloneObject();
                    // The clone lives in the image's object soup only for the duration of the
                    // check, and the finally block removes and disposes it on every path.
                    Image.ObjectSoup.AddObject(gray);
                    if (gray.IsBelow(GrayTolerance))
                    {
                        gray.Convert(new ColorSpaceConverter(gray.ObjectSoup, ColorSpaceKind.DeviceGray), null, false);
                        // The gray result is reduced to 1 bit per component before it is copied
                        // back.
                        gray.ConvertBitsPerComponent(1);
                        Image.Content = gray.Content.Duplicate();//copy dictionary
                        Image.CopyFrom(gray);//copy data
                        return true;
                    }
                }
                finally
                {
                    // Runs on success, failure and exceptions alike.
                    if (gray != null)
                    {
                        if (gray.ObjectSoup != null)
                        {
                            gray.ObjectSoup.Remove(gray);
                        }
                        gray.Dispose();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resamples to the target size when it differs, then re-encodes according to the chosen
        /// filter. The data is left alone when the stream already has exactly that single filter
        /// and no quality change applies.
        /// </summary>
        private void Encode()
        {
            if (Log != null)
            {
                Log.AppendLine($"{ManifestStrings.ResolveString(-42378790)}{Image.ObjectId}");
            }

            // A resampling exception is logged and swallowed, so encoding continues at the current
            // size.
            if (Image.Width != TargetWidth || Image.Height != TargetHeight)
            {
                if (Log != null)
                {
                    Log.AppendLine($"{ManifestStrings.ResolveString(-42377689)}{TargetWidth}{ManifestStrings.ResolveString(-42245134)}{TargetHeight}");
                }

                try
                {
                    Image.Resample(TargetWidth, TargetHeight);
                }
                catch (Exception ex3)
                {
                    if (Log != null)
                    {
                        Log.AppendLine($"{ManifestStrings.ResolveString(-42377718)}{ex3.Message}{ManifestStrings.ResolveString(-42054799)}");
                    }
                }
            }

            CompressionMethod oblah1 = Filter;

            if (Log != null)
            {
                Log.AppendLine($"{ManifestStrings.ResolveString(-42377618)}{oblah1}");
            }

            // For example, a 12x15 target (180 pixels) falls back to Flate, while 15x14 (210
            // pixels) stays JPEG.
            if (oblah1 == CompressionMethod.Jpeg && TargetWidth * TargetHeight <= TinyPixelLimit * TinyPixelLimit)
            {
                if (Log != null)
                {
                    Log.AppendLine($"{ManifestStrings.ResolveString(-42377610)}{TargetWidth * TargetHeight}{ManifestStrings.ResolveString(-42377543)}{TinyPixelLimit * TinyPixelLimit}");
                }
                oblah1 = CompressionMethod.Flate;
            }
            var filters = Image.CompressionSequence;

            // True only when the stream has exactly one filter and it equals the planned Filter.
            bool same = filters.Length == 1 && filters[0] == Filter;

            // Every case decompresses first and converts the bit depth only when BitsPerComponent
            // is above 0; filters not listed here, such as Lzw, leave the image untouched.
            switch (oblah1)
            {
                case CompressionMethod.Ascii85:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.CanEncode();
                    }
                    break;
                case CompressionMethod.AsciiHex:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.CanDecode();
                    }
                    break;
                case CompressionMethod.Flate:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.IsWellFormed();
                    }
                    break;
                case CompressionMethod.Ccitt:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.Invert();
                    }
                    break;
                case CompressionMethod.Jpeg:
                    // JPEG and JPX are re-run even on matching streams whenever Quality is below
                    // 100.
                    if (!same || Quality < 100)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.Threshold(Quality);
                    }
                    break;
                case CompressionMethod.Jpx:
                    if (!same || Quality < 100)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.Posterize(Quality);
                    }
                    break;
                case CompressionMethod.RunLength:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.IsDecodable();
                    }
                    break;
                case CompressionMethod.Jbig2:
                    if (!same)
                    {
                        Image.Decompress();
                        if (BitsPerComponent > 0)
                        {
                            Image.ConvertBitsPerComponent(BitsPerComponent);
                        }
                        Image.Grayscale();
                    }
                    break;
            }
            if (Log != null)
            {
                Log.AppendLine(ManifestStrings.ResolveString(-42377594));
            }
        }
    }
}
