/*
 * Runs one optimization pass over the document held by an OptimizationContext, choosing steps from
 * its flags: per-page resource grouping, image merging and recompression, font name handling and
 * subsetting, and generic stream recompression, with object deletion last. Images move from
 * ImageCollector to CreateImageTasks, where context.aiuz may cancel each one, then through
 * optional duplicate merging, to CreateRecompressors and RunRecompressors, which reports results
 * through context.aivb. Images paired with an aseg object that keeps an aseh array share a
 * SharedImageGroup, so they get one pixel size and succeed or roll back together. The log
 * StringBuilder is shared with every recompressor and is null when diagnostics are off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Objects;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// One instance serves one pass; Optimize is its only public instance entry point, and
/// ResolveFontName and FindStandardFontName are static helpers that need no instance.
/// </summary>
internal sealed class ImageOptimizer
{
	/// <summary>
	/// Supplies the document through rpp(), all option flags, the per-resource callback aiuz and
	/// the result sink aivb.
	/// </summary>
	private OptimizationContext context;

	/// <summary>
	/// Null when DiagnosticLog.aevg returns null, which is why every append is guarded; the same
	/// reference is handed to each ImageRecompressor.
	/// </summary>
	private StringBuilder log;

	/// <summary>
	/// Leaves context null, so usable instances come only from the public constructor.
	/// </summary>
	private ImageOptimizer()
	{
	}

	public ImageOptimizer(OptimizationContext optimizationContext)
	{
		context = optimizationContext;
		log = DiagnosticLog.aevg();
		if (log != null)
		{
			log.AppendLine(StringTable.anny(1402530079));
		}
	}

	public void Optimize()
	{
		// Gives the context a fresh empty list through rrg before any step runs.
		context.rrg(new List<string>());
		// Keyed by object id and filled only by SubsetFonts; deletion waits until the end of
		// Optimize, after RecompressStreams has walked the object table.
		SortedDictionary<int, bool> objectsToDelete = new SortedDictionary<int, bool>();
		if (context.rqh() || context.rqj())
		{
			if (log != null)
			{
				log.AppendLine(string.Format(StringTable.anny(1402531576), context.rqh(), context.rqj()));
			}
			ResourceGrouper grouper = new ResourceGrouper();
			grouper.anwk = context.rqh();
			grouper.anwl = context.rqj();
			// artn is set to each page key before artu[arsv] is read; the cast throws
			// InvalidCastException if that object is not a NativeContext.
			foreach (int pageKey in context.rpp().aiqe().Keys)
			{
				context.rpp().aiqd().artn = pageKey;
				NativeContext page = (NativeContext)context.rpp().aiqd().artu[context.rpp().aiqd().arsv];
				grouper.anwo(page);
			}
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531498));
				foreach (KeyValuePair<int, ResourceGrouper.dhu> group in grouper.anwn)
				{
					log.AppendLine(string.Format(StringTable.anny(1402531467), group.Key, group.Value.anwu()));
				}
			}
			// Runs once, after anwo has seen every page, so it works on groups gathered across the
			// whole document.
			grouper.anwp();
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531475));
			}
		}
		// Runs when either flag is set; ProcessImages then checks each flag on its own, so merging
		// can run without recompression and the reverse.
		if (context.rqb() || context.rpz())
		{
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531451));
			}
			ProcessImages();
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531416));
			}
		}
		if (context.rpr() || context.rpt())
		{
			// Read once so ProcessFonts and SubsetFonts work on the same array.
			FontObject[] fonts = context.rpp().aiqd().artu.arxf.adlb();
			if (context.rpr())
			{
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402531366));
				}
				ProcessFonts(fonts);
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402531335));
				}
			}
			if (context.rpt())
			{
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402531833));
				}
				SubsetFonts(fonts, objectsToDelete);
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402531803));
				}
			}
		}
		if (context.rqd())
		{
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531774));
			}
			RecompressStreams();
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531774));
			}
		}
		// Runs unconditionally; with an empty dictionary it does nothing.
		DeleteObjects(objectsToDelete);
	}

	private void ProcessImages()
	{
		ImageCollector collector = new ImageCollector(context.rpp().aiqd());
		collector.rez(context.rpp());
		ICollection<ImageEntry> images = collector.rfa();
		// Tasks are created before merging, so cancellation is recorded for every collected image,
		// including images that merging later drops.
		IDictionary<int, ImageTask> tasks = CreateImageTasks(collector, images);
		if (context.rpz())
		{
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531740));
			}
			// Masks are merged before images, and MergeDuplicateImages returns a new collection
			// that replaces images for the recompression step.
			MergeDuplicateMasks(collector, images);
			images = MergeDuplicateImages(collector, images);
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531709));
			}
		}
		if (context.rqb())
		{
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531679));
			}
			IDictionary<int, ImageRecompressor> recompressors = CreateRecompressors(collector, images, tasks);
			RunRecompressors(recompressors, tasks);
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531632));
			}
		}
	}

	/// <summary>
	/// Asks context.aiuz about each image, and the dictionary distinguishes two cases: a missing
	/// key means no decision, while a null value means cancelled. On cancel, the image id and the
	/// ids of its asef and aseg objects all get null, so later steps skip them. For example,
	/// cancelling image 12 whose aseg is 13 yields {12: null, 13: null}. Only the image's own id
	/// receives a live task, so mask objects normally have no key at all.
	/// </summary>
	private IDictionary<int, ImageTask> CreateImageTasks(ImageCollector collector, ICollection<ImageEntry> images)
	{
		SortedDictionary<int, ImageTask> tasks = new SortedDictionary<int, ImageTask>();
		foreach (ImageEntry entry in images)
		{
			ImageTask task = new ImageTask((ImageContext)entry.tew(), new ProcessingHint(ResourceKind.Image));
			context.aiuz(task);
			if (task.Cancel)
			{
				tasks[entry.tew().arfy] = null;
				if (entry.tew().asef != null)
				{
					tasks[entry.tew().asef.arfy] = null;
				}
				if (entry.tew().aseg != null)
				{
					tasks[entry.tew().aseg.arfy] = null;
				}
			}
			else
			{
				tasks[entry.tew().arfy] = task;
			}
		}
		return tasks;
	}

	/// <summary>
	/// Makes two passes, first over asef objects and then over aseg objects. In each pass, items
	/// are bucketed by ComputeImageHash, and han with ComparisonFlags.enz confirms a real match
	/// inside the bucket. A match repoints the entry's field at the earlier equal object, so equal
	/// masks end up as one shared object.
	/// </summary>
	private void MergeDuplicateMasks(ImageCollector collector, ICollection<ImageEntry> images)
	{
		foreach (bool useMask in new bool[2]
		{
			true,
			false
		})
		{
			SortedDictionary<int, List<ImageObject>> masksByHash = new SortedDictionary<int, List<ImageObject>>();
			foreach (ImageEntry entry in images)
			{
				bool merged = false;
				ImageObject mask = useMask ? entry.tew().asef : entry.tew().aseg;
				if (mask == null)
				{
					continue;
				}
				// The hash only narrows the candidates; collisions are settled by the han
				// comparison.
				int hash = ComputeImageHash(mask);
				List<ImageObject> candidates = null;
				if (masksByHash.TryGetValue(hash, out candidates))
				{
					foreach (ImageObject candidate in candidates)
					{
						if (candidate.han(mask, ComparisonFlags.enz))
						{
							if (useMask)
							{
								entry.tew().asef = candidate;
							}
							else
							{
								entry.tew().aseg = candidate;
							}
							break;
						}
					}
				}
				else
				{
					masksByHash[hash] = new List<ImageObject>();
				}
				if (!merged)
				{
					masksByHash[hash].Add(mask);
				}
			}
		}
	}

	/// <summary>
	/// Keeps the first of each set of equal images, in input order. For each later duplicate, every
	/// usage's container is scanned for ImageReferenceAtom objects whose asdv is the duplicate's
	/// id, those are rewritten to the kept id, and the usage moves to the kept entry. For example,
	/// with images 5 and 9 equal, references to 9 become 5, 9's usages join 5's list, and only 5 is
	/// returned.
	/// </summary>
	private ICollection<ImageEntry> MergeDuplicateImages(ImageCollector collector, ICollection<ImageEntry> images)
	{
		List<ImageEntry> uniqueImages = new List<ImageEntry>();
		SortedDictionary<int, List<ImageEntry>> imagesByHash = new SortedDictionary<int, List<ImageEntry>>();
		SortedDictionary<int, ISet<Atom>> atomsByContainer = new SortedDictionary<int, ISet<Atom>>();
		HandleWrapper objects = context.rpp().aiqd().artu;
		foreach (ImageEntry entry in images)
		{
			bool merged = false;
			int hash = ComputeImageHash(entry.tew());
			List<ImageEntry> candidates = null;
			if (imagesByHash.TryGetValue(hash, out candidates))
			{
				foreach (ImageEntry candidate in candidates)
				{
					if (!candidate.tew().han(entry.tew(), ComparisonFlags.enz))
					{
						continue;
					}
					foreach (ImageUsage usage in entry.tex())
					{
						ISet<Atom> atoms = null;
						// Atom sets are cached per container id, so each container is scanned with
						// uep at most once per call.
						if (!atomsByContainer.TryGetValue(usage.alon(), out atoms))
						{
							NativeContext container = objects[usage.alon()] as NativeContext;
							if (container != null)
							{
								atoms = container.uep(StringTable.anny(1402962878), true, true, true, true);
							}
							else
							{
								atoms = new HashSet<Atom>();
							}
							atomsByContainer[usage.alon()] = atoms;
						}
						foreach (Atom atom in atoms)
						{
							ImageReferenceAtom reference = atom as ImageReferenceAtom;
							if (reference != null && reference.asdv == entry.tew().arfy)
							{
								reference.asdv = candidate.tew().arfy;
							}
						}
						candidate.tex().Add(usage);
					}
					merged = true;
					break;
				}
			}
			else
			{
				imagesByHash[hash] = new List<ImageEntry>();
			}
			if (!merged)
			{
				uniqueImages.Add(entry);
				imagesByHash[hash].Add(entry);
			}
		}
		return uniqueImages;
	}

	/// <summary>
	/// Changes the image before hashing. It sets one key to an empty string and, when a second
	/// key's value contains a given text, copies a third key's value into that second key. Both
	/// merge methods hash every item before comparing it, so han always sees two objects that have
	/// gone through this same step.
	/// </summary>
	private static int ComputeImageHash(ImageObject image)
	{
		image.hcl(StringTable.anny(1402531602), string.Empty);
		if (image.hch(StringTable.anny(1402531041)).Contains(StringTable.anny(1402992548)))
		{
			image.hcl(StringTable.anny(1402531041), image.hch(StringTable.anny(1402531071)));
		}
		return image.haq(ComparisonFlags.enz);
	}

	private IDictionary<int, ImageRecompressor> CreateRecompressors(ImageCollector collector, ICollection<ImageEntry> images, IDictionary<int, ImageTask> tasks)
	{
		// rrd must exceed a small tolerance for colour images to try bilevel conversion; the same
		// value then becomes their Scale.
		bool allowBilevel = context.rrd() > 1.5259021896696422E-05;
		SortedDictionary<int, ImageRecompressor> recompressors = new SortedDictionary<int, ImageRecompressor>();
		HashSet<SharedImageGroup> groups = new HashSet<SharedImageGroup>();
		foreach (ImageEntry entry in images)
		{
			// These hold the smallest alov and alow over all usages. With no usages they stay at
			// double.MaxValue, and the scaling constructor then reduces each side larger than 4
			// pixels to 4.
			double dpiX = double.MaxValue;
			double dpiY = double.MaxValue;
			foreach (ImageUsage usage in entry.tex())
			{
				if (usage.alov() < dpiX)
				{
					dpiX = usage.alov();
				}
				if (usage.alow() < dpiY)
				{
					dpiY = usage.alow();
				}
			}
			ColorSpaceType colorSpace = entry.tew().aseb;
			bool isImageMask = entry.tew().asee;
			bool keepLossless;
			// Image masks never take the lossless path. The None, Indexed, Pattern and DeviceN
			// colour spaces get Flate at quality 100 with no predictor and keep their pixel size.
			if (isImageMask)
			{
				keepLossless = false;
			}
			else
			{
				switch (colorSpace)
				{
				case ColorSpaceType.None:
				case ColorSpaceType.Indexed:
				case ColorSpaceType.Pattern:
				case ColorSpaceType.DeviceN:
					keepLossless = true;
					break;
				default:
					keepLossless = false;
					break;
				}
			}
			// An entry matching none of these cases (asdz below 1, or asdz 1 with asea 0 or less)
			// gets no recompressor of its own.
			bool isColor = entry.tew().asdz > 1;
			bool isGray = entry.tew().asdz == 1 && entry.tew().asea > 1;
			bool isMonochrome = entry.tew().asdz == 1 && entry.tew().asea == 1;
			ImageRecompressor recompressor = null;
			// Masks and monochrome images use the rqx/rqz/rrb settings with predictor 1, colour
			// images use rql/rqn/rqp, and gray images use rqr/rqt/rqv.
			if (isImageMask)
			{
				recompressor = new ImageRecompressor(entry.tew(), dpiX, dpiY, context.rqx(), context.rqz(), context.rrb(), 1, log);
			}
			else if (keepLossless)
			{
				recompressor = new ImageRecompressor(entry.tew(), CompressionType.Flate, 100, 0, log);
			}
			else if (isColor)
			{
				recompressor = new ImageRecompressor(entry.tew(), dpiX, dpiY, context.rql(), context.rqn(), context.rqp(), 0, log);
				// The fallback wraps the same image object with monochrome settings; Recompress
				// uses it only if TryConvertToBilevel succeeds.
				if (allowBilevel)
				{
					recompressor.Scale = context.rrd();
					recompressor.FallbackEncoder = new ImageRecompressor(entry.tew(), dpiX, dpiY, context.rqx(), context.rqz(), context.rrb(), 1, log);
				}
			}
			else if (isGray)
			{
				recompressor = new ImageRecompressor(entry.tew(), dpiX, dpiY, context.rqr(), context.rqt(), context.rqv(), 0, log);
			}
			else if (isMonochrome)
			{
				recompressor = new ImageRecompressor(entry.tew(), dpiX, dpiY, context.rqx(), context.rqz(), context.rrb(), 1, log);
			}
			if (recompressor != null)
			{
				recompressors[entry.tew().arfy] = recompressor;
			}
			// When aseg is present, asef is cleared on the image, so only aseg is handled. The
			// aseg recompressor is shared across parents. A new one takes the parent's usage
			// resolution per parent pixel times the mask's own size. For example, a 1000-pixel
			// parent at 300 shrunk to 500 gives 300/500*2000 = 1200 for a 2000-pixel mask.
			ImageObject mask = entry.tew().aseg;
			if (mask != null)
			{
				entry.tew().asef = null;
				ImageRecompressor maskRecompressor = null;
				recompressors.TryGetValue(mask.arfy, out maskRecompressor);
				if (maskRecompressor == null)
				{
					if (recompressor == null)
					{
						// The parent's PixelWidth is needed to derive the mask resolution, so a
						// parent with no recompressor cannot proceed.
						throw IGException.Create(string.Format(StringTable.anny(1402531022), mask.arfy));
					}
					double maskDpiX = dpiX / recompressor.PixelWidth * mask.asdx;
					double maskDpiY = dpiY / recompressor.PixelHeight * mask.asdy;
					// The predictor argument is at least 8, or asea when that is larger.
					maskRecompressor = new ImageRecompressor(mask, maskDpiX, maskDpiY, context.rqr(), context.rqt(), context.rqv(), Math.Max(8, mask.asea), log);
					recompressors[mask.arfy] = maskRecompressor;
				}
				// The mask is never smaller than its parent on either axis; in the example above a
				// 250-pixel result is raised to 500. Each further parent can raise it again.
				maskRecompressor.PixelWidth = Math.Max(maskRecompressor.PixelWidth, recompressor.PixelWidth);
				maskRecompressor.PixelHeight = Math.Max(maskRecompressor.PixelHeight, recompressor.PixelHeight);
				// aseh is kept only if at least one of its values, read through hbe and aqkj, has
				// an absolute value above the tolerance; otherwise it is set to null.
				if (mask.aseh != null)
				{
					bool hasMatte = false;
					foreach (Atom matteEntry in mask.aseh)
					{
						hasMatte = Math.Abs(Atom.aqkj(mask.hbe(matteEntry))) > 1.5259021896696422E-05;
						if (hasMatte)
						{
							break;
						}
					}
					if (!hasMatte)
					{
						mask.aseh = null;
					}
				}
				// Parent and mask join the mask's existing group or a new one, so they share one
				// final size and commit or roll back together. Zeroing Scale and dropping the
				// fallback stops bilevel conversion from changing the grouped parent.
				if (mask.aseh != null)
				{
					SharedImageGroup group = maskRecompressor.Group;
					if (group == null)
					{
						group = new SharedImageGroup();
						maskRecompressor.Group = group;
					}
					recompressor.Group = group;
					group.Images.Add(maskRecompressor);
					group.Images.Add(recompressor);
					groups.Add(group);
					recompressor.Scale = 0.0;
					recompressor.FallbackEncoder = null;
				}
			}
			// asef is handled only when aseg was null; when aseg existed, asef was already cleared
			// above.
			mask = ((mask != null) ? null : entry.tew().asef);
			if (mask != null)
			{
				ImageRecompressor maskRecompressor = null;
				recompressors.TryGetValue(mask.arfy, out maskRecompressor);
				if (maskRecompressor == null)
				{
					// The target starts at rqx and rises to the parent's TargetDpi when the parent
					// has one. Lossless parents have no TargetDpi.
					double maskDpi = context.rqx();
					if (recompressor.TargetDpi.HasValue)
					{
						maskDpi = Math.Max(maskDpi, recompressor.TargetDpi.Value);
					}
					maskRecompressor = new ImageRecompressor(mask, dpiX, dpiY, maskDpi, context.rqz(), context.rrb(), 1, log);
					recompressors[mask.arfy] = maskRecompressor;
				}
				maskRecompressor.PixelWidth = Math.Max(maskRecompressor.PixelWidth, recompressor.PixelWidth);
				maskRecompressor.PixelHeight = Math.Max(maskRecompressor.PixelHeight, recompressor.PixelHeight);
			}
		}
		// Each group is settled after all images are built. If any member's id maps to a null
		// task, every member is marked cancelled. Otherwise every member gets the largest width
		// and height in the group: a 500x400 parent with a 520x380 mask both become 520x400.
		foreach (SharedImageGroup group in groups)
		{
			int width = 0;
			int height = 0;
			bool cancelled = false;
			foreach (ImageRecompressor member in group.Images)
			{
				ImageTask task = null;
				// A missing key counts as not cancelled; only a stored null does.
				if (tasks.TryGetValue(member.Image.arfy, out task) && task == null)
				{
					cancelled = true;
					break;
				}
				width = Math.Max(width, member.PixelWidth);
				height = Math.Max(height, member.PixelHeight);
			}
			foreach (ImageRecompressor member in group.Images)
			{
				if (cancelled)
				{
					tasks[member.Image.arfy] = null;
					continue;
				}
				member.PixelWidth = width;
				member.PixelHeight = height;
			}
		}
		return recompressors;
	}

	/// <summary>
	/// Runs recompressors in ascending object id order and skips ids marked cancelled. Mask ids
	/// usually have no task entry, so they run but report no result. Failures from MarkProcessed,
	/// Recompress or Finish are caught and become success = false. For group {12 parent, 13 mask}:
	/// 12 runs and MarkProcessed snapshots both images; Finish(true) waits because only 1 of 2 is
	/// done. Then 13 runs: success commits, while failure rolls back 12 too.
	/// </summary>
	private void RunRecompressors(IDictionary<int, ImageRecompressor> recompressors, IDictionary<int, ImageTask> tasks)
	{
		foreach (KeyValuePair<int, ImageRecompressor> item in recompressors)
		{
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402530968));
			}
			ImageTask task = null;
			if (tasks.TryGetValue(item.Key, out task) && task == null)
			{
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402530939));
				}
				continue;
			}
			bool success = true;
			ImageRecompressor recompressor = item.Value;
			SharedImageGroup group = recompressor.Group;
			try
			{
				// A false return means the group is already finished, so this member is treated as
				// a failure rather than encoded.
				if (group != null && !group.MarkProcessed(recompressor.Image.arfy))
				{
					throw new Exception(StringTable.anny(1402530896));
				}
				if (log != null)
				{
					log.AppendLine(StringTable.anny(1402531309) + recompressor.DescribeSettings());
				}
				recompressor.Recompress();
			}
			catch (Exception)
			{
				success = false;
			}
			try
			{
				if (group != null)
				{
					if (log != null)
					{
						log.AppendLine(StringTable.anny(1402531323));
					}
					group.Finish(success);
				}
			}
			catch (Exception)
			{
				success = false;
			}
			if (task != null)
			{
				ProcessingResult result = new ProcessingResult(item.Value.Image, success);
				result.aslu = task.asja;
				context.aivb(result);
			}
			if (log != null)
			{
				log.AppendLine(StringTable.anny(1402531286));
			}
		}
	}

	/// <summary>
	/// Skips fonts whose ocn value for the given key starts with a given prefix, fonts with both
	/// asbe and asbg set, and fonts that aiuz cancels; none of these report a result. Every other
	/// font is reported as successful, whether or not its name changed.
	/// </summary>
	private void ProcessFonts(FontObject[] fonts)
	{
		PdfDocument document = context.rpp().aiqd();
		foreach (FontObject font in fonts)
		{
			if (document.ocn(font.arfy, StringTable.anny(1402546343)).StartsWith(StringTable.anny(1402531210), StringComparison.Ordinal))
			{
				continue;
			}
			if (font.asbe && font.asbg)
			{
				continue;
			}
			ImageTask task = new ImageTask((ImageContext)font, new ProcessingHint(ResourceKind.Font));
			context.aiuz(task);
			if (task.Cancel)
			{
				continue;
			}
			// Name resolution runs when asbe is set or when asbh lacks all of the aacl bits.
			if (font.asbe || (font.asbh & FontObject.ObjectEntry.aacl) != FontObject.ObjectEntry.aacl)
			{
				// Passing a null mode skips the language merging in ResolveFontName. A null result
				// leaves the font untouched, skipping both the rename and zwq.
				string name = ResolveFontName(font.asan, context.rpv(), null);
				if (name != null)
				{
					if (name != font.asan)
					{
						document.ocq(font.arfy, StringTable.anny(1402858436), name);
					}
					font.zwq();
				}
			}
			ProcessingResult result = new ProcessingResult(font, true);
			result.aslu = task.asja;
			context.aivb(result);
		}
	}

	/// <summary>
	/// airb runs before the subsetter is built. The subsetter adds ids to objectsToDelete, which
	/// Optimize removes only after all other steps, and aavb must be called with rrf before aavc.
	/// </summary>
	private void SubsetFonts(FontObject[] fonts, IDictionary<int, bool> objectsToDelete)
	{
		context.rpp().airb();
		FontSubsetter subsetter = new FontSubsetter(context, fonts, objectsToDelete);
		subsetter.aavb(context.rrf());
		subsetter.aavc();
	}

	private void RecompressStreams()
	{
		// Streams are gathered before the loop adds and removes temporary copies in the object
		// table, so those changes cannot disturb the iteration.
		List<StreamObject> streams = new List<StreamObject>();
		HandleWrapper objects = context.rpp().aiqd().artu;
		for (int i = 0, count = objects.Count; i < count; i++)
		{
			StreamObject stream = objects.xjn(i);
			if (stream != null)
			{
				streams.Add(stream);
			}
		}
		HashSet<int> excludedIds = context.rpp().aiqa;
		foreach (StreamObject item in streams)
		{
			// Under rqf, streams are skipped if their id is in aiqa or their arky is false. They
			// are also skipped if any filter has numeric value 4, 5 or 6, or is Jbig2 or Unknown,
			// since the cast-and-subtract test matches only 4 to 6.
			if (context.rqf())
			{
				if (!excludedIds.Contains(item.arfy) && item.arky)
				{
					bool canRecompress = true;
					CompressionType[] filters = item.arla;
					foreach (CompressionType compressionType in filters)
					{
						if ((uint)(compressionType - 4) <= 2u || compressionType == CompressionType.Jbig2 || compressionType == CompressionType.Unknown)
						{
							canRecompress = false;
						}
						if (!canRecompress)
						{
							break;
						}
					}
					if (canRecompress)
					{
						// The clone is registered in the table while it is decoded with sml and
						// re-encoded with smh, and it replaces the original's data and argf only
						// if its arkx is smaller. It is removed from the table and disposed in
						// every case.
						using (StreamObject copy = (StreamObject)item.hao())
						{
							objects.xju(copy);
							copy.sml();
							copy.smh();
							if (copy.arkx < item.arkx)
							{
								item.argf = copy.argf;
								item.gwy(copy.slx());
							}
							objects.Remove(copy);
						}
					}
				}
			}
			// Runs for every stream, whatever rqf says. A stream with no filters, with None first,
			// or with a first filter of numeric value 7 or 8 goes through smh.
			CompressionType[] currentFilters = item.arla;
			CompressionType firstFilter = (currentFilters.Length != 0) ? currentFilters[0] : CompressionType.None;
			if ((uint)(firstFilter - 7) <= 1u || firstFilter == CompressionType.None)
			{
				item.smh();
			}
		}
	}

	/// <summary>
	/// Deletes in ascending id order; the bool values are ignored.
	/// </summary>
	private void DeleteObjects(IDictionary<int, bool> objectsToDelete)
	{
		foreach (KeyValuePair<int, bool> item in objectsToDelete)
		{
			context.rpp().aird(item.Key);
		}
	}

	/// <summary>
	/// Resolves a name in three stages. First, a fixed table of exact matches returns set
	/// replacements, and several inputs share one output. With useStandardNames, names ending in
	/// any of three suffixes go to FindStandardFontName, which may return null, and other names
	/// come back unchanged. Otherwise the result is null when LanguageDefinition.anxs finds nothing
	/// or any definition has asme set, and fontName when neither holds.
	/// </summary>
	public static string ResolveFontName(string fontName, bool useStandardNames, FontSubsetter.SubsetMode mode)
	{
		if (fontName != null)
		{
			if (fontName == StringTable.anny(1402639815))
			{
				return StringTable.anny(1402969551);
			}
			if (fontName == StringTable.anny(1402639388))
			{
				return StringTable.anny(1402969565);
			}
			if (fontName == StringTable.anny(1402639856))
			{
				return StringTable.anny(1402969482);
			}
			if (fontName == StringTable.anny(1402531224))
			{
				return StringTable.anny(1402969482);
			}
			if (fontName == StringTable.anny(1402639442))
			{
				return StringTable.anny(1402969093);
			}
			if (fontName == StringTable.anny(1402531183))
			{
				return StringTable.anny(1402969482);
			}
			if (fontName == StringTable.anny(1402639806))
			{
				return StringTable.anny(1402969465);
			}
			if (fontName == StringTable.anny(1402639784))
			{
				return StringTable.anny(1402969494);
			}
			if (fontName == StringTable.anny(1402639750))
			{
				return StringTable.anny(1402969423);
			}
			if (fontName == StringTable.anny(1402863107))
			{
				return StringTable.anny(1402969599);
			}
			if (fontName == StringTable.anny(1402639853))
			{
				return StringTable.anny(1402969506);
			}
			if (fontName == StringTable.anny(1402639461))
			{
				return StringTable.anny(1402969122);
			}
			if (fontName == StringTable.anny(1402639433))
			{
				return StringTable.anny(1402969140);
			}
			if (fontName == StringTable.anny(1402639421))
			{
				return StringTable.anny(1402969576);
			}
			if (fontName == StringTable.anny(1402531146))
			{
				return StringTable.anny(1402969565);
			}
			if (fontName == StringTable.anny(1402531162))
			{
				return StringTable.anny(1402969565);
			}
		}
		if (useStandardNames)
		{
			// A match on the first suffix sets both flags, and the non-short-circuit OR then
			// treats any of the three suffixes alike.
			bool num = fontName.EndsWith(StringTable.anny(1402526312));
			bool flag = num || fontName.EndsWith(StringTable.anny(1402526350));
			bool flag2 = num || fontName.EndsWith(StringTable.anny(1402526362));
			if (flag | flag2)
			{
				return FindStandardFontName(fontName);
			}
			return fontName;
		}
		LanguageDefinition[] definitions = LanguageDefinition.anxs(fontName);
		if (definitions.Length == 0)
		{
			return null;
		}
		foreach (LanguageDefinition definition in definitions)
		{
			if (definition.asme)
			{
				return null;
			}
		}
		// Merges the definitions' languages into mode.aawb. If aawb is null, the first non-empty
		// list is stored as is. Later additions first copy aawb into a new list, assigned back
		// once, so the list taken from a definition or the caller is never changed. For example,
		// with aawb null and definitions [A,B] then [B,C], aawb becomes [A,B] and then a new
		// [A,B,C].
		if (mode != null)
		{
			List<LanguageType> list = null;
			for (int j = 0; j < definitions.Length; j++)
			{
				IList<LanguageType> languages = definitions[j].anyl();
				if (languages != null && languages.Count > 0)
				{
					if (list != null || mode.aawb != null)
					{
						for (int k = 0; k < languages.Count; k++)
						{
							if ((list ?? mode.aawb).Contains(languages[k]))
							{
								continue;
							}
							if (list == null)
							{
								list = new List<LanguageType>(mode.aawb);
								mode.aawb = list;
							}
							list.Add(languages[k]);
						}
					}
					else
					{
						mode.aawb = languages;
					}
				}
			}
		}
		return fontName;
	}

	/// <summary>
	/// Strips three substrings from the name, lower-cases it with the invariant culture, and
	/// compares it with every alias of every definition from anxo after the same normalization. It
	/// returns asmh of the first matching definition in array order, or null if none matches.
	/// </summary>
	public static string FindStandardFontName(string fontName)
	{
		fontName = fontName.Replace(StringTable.anny(1402987483), string.Empty).Replace(StringTable.anny(1402979109), string.Empty).Replace(StringTable.anny(1402677914), string.Empty)
			.ToLowerInvariant();
		LanguageDefinition[] definitions = LanguageDefinition.anxo();
		foreach (LanguageDefinition definition in definitions)
		{
			foreach (string alias in definition.asly)
			{
				if (alias.Replace(StringTable.anny(1402987483), string.Empty).Replace(StringTable.anny(1402979109), string.Empty).Replace(StringTable.anny(1402677914), string.Empty)
					.ToLowerInvariant() == fontName)
				{
					return definition.asmh;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Ties the recompressors of a parent image and its mask together. The first MarkProcessed
	/// snapshots every member image, in Images order, along with the member ids. Finish then
	/// commits once all distinct ids are processed, or rolls back all members on any failure.
	/// Either path sets done, which blocks further use.
	/// </summary>
	internal sealed class SharedImageGroup
	{
		public List<ImageRecompressor> Images;

		private List<ImageObject> backups;

		private HashSet<int> memberIds;

		private HashSet<int> processedIds;

		private bool done;

		public SharedImageGroup()
		{
			Images = new List<ImageRecompressor>();
			backups = null;
			memberIds = null;
			processedIds = null;
			done = false;
		}

		public string Describe()
		{
			return StringTable.anny(1402530237) + string.Format(StringTable.anny(1402530207), (Images != null) ? Images.Count : 0) + string.Format(StringTable.anny(1402530160), (backups != null) ? backups.Count : 0) + StringTable.anny(1402530140) + ((memberIds != null) ? string.Join(StringTable.anny(1402979109), memberIds) : StringTable.anny(1402981703)) + StringTable.anny(1402530092) + ((processedIds != null) ? string.Join(StringTable.anny(1402979109), processedIds) : StringTable.anny(1402981703)) + StringTable.anny(1402530111) + string.Format(StringTable.anny(1402530057), done);
		}

		/// <summary>
		/// Returns false once done is set and throws ArgumentException for an id outside the group.
		/// The snapshot is taken before the first member encodes, so a later failure can restore
		/// members that already succeeded.
		/// </summary>
		public bool MarkProcessed(int id)
		{
			if (done)
			{
				return false;
			}
			if (backups == null)
			{
				backups = new List<ImageObject>();
				memberIds = new HashSet<int>();
				processedIds = new HashSet<int>();
				foreach (ImageRecompressor item in Images)
				{
					if (item.Image != null)
					{
						memberIds.Add(item.Image.arfy);
					}
					backups.Add((item.Image != null) ? ((ImageObject)item.Image.hao()) : null);
				}
			}
			if (!memberIds.Contains(id))
			{
				throw new ArgumentException();
			}
			processedIds.Add(id);
			return true;
		}

		/// <summary>
		/// Success commits only when processedIds covers every id in memberIds. Both are sets, so
		/// an image listed twice in Images counts once.
		/// </summary>
		public void Finish(bool success)
		{
			if (!done)
			{
				if (!success)
				{
					Rollback();
				}
				else if (memberIds.Count == processedIds.Count)
				{
					Commit();
				}
			}
		}

		/// <summary>
		/// Drops the snapshots and sets done, after which Rollback and Finish do nothing.
		/// </summary>
		public void Commit()
		{
			if (!done)
			{
				if (backups != null)
				{
					backups.Clear();
				}
				done = true;
			}
		}

		/// <summary>
		/// Restores each member's data and argf from the snapshot at the same index. Restoration
		/// happens only while backups and Images have equal counts, and done is set either way.
		/// </summary>
		public void Rollback()
		{
			if (done)
			{
				return;
			}
			if (backups != null && backups.Count == Images.Count)
			{
				for (int i = 0; i < Images.Count; i++)
				{
					ImageRecompressor recompressor = Images[i];
					ImageObject backup = backups[i];
					if (recompressor.Image != null && backup != null)
					{
						recompressor.Image.gwy(backup.slx());
						recompressor.Image.argf = backup.argf;
					}
				}
			}
			if (backups != null)
			{
				backups.Clear();
			}
			done = true;
		}
	}

	/// <summary>
	/// Holds the target pixel size and encoding settings for one image. CreateRecompressors may
	/// raise PixelWidth and PixelHeight after construction, and Encode resizes the image whenever
	/// they differ from its current size.
	/// </summary>
	internal sealed class ImageRecompressor
	{
		public int PixelWidth;

		public int PixelHeight;

		public ImageObject Image;

		public CompressionType Compression;

		/// <summary>
		/// 75 applies only when the object initializer is not overwritten; both public constructors
		/// assign Quality.
		/// </summary>
		public int Quality = 75;

		public int Predictor;

		public double? TargetDpi;

		/// <summary>
		/// Passed to aejl in TryConvertToBilevel; CreateRecompressors sets it to 0 for grouped
		/// images.
		/// </summary>
		public double Scale;

		public ImageRecompressor FallbackEncoder;

		/// <summary>
		/// JPEG is replaced by Flate when the pixel count is at most 14*14 = 196. A 14x14 image
		/// takes Flate, while a 15x14 image (210 pixels) stays JPEG.
		/// </summary>
		public int JpegMinimumSide = 14;

		public SharedImageGroup Group;

		public StringBuilder Log;

		private ImageRecompressor()
		{
		}

		/// <summary>
		/// Keeps the image's own size and leaves TargetDpi null.
		/// </summary>
		public ImageRecompressor(ImageObject image, CompressionType compression, int quality, int predictor, StringBuilder log)
		{
			PixelWidth = image.asdx;
			PixelHeight = image.asdy;
			Image = image;
			Compression = compression;
			Quality = quality;
			Predictor = predictor;
			Log = log;
		}

		/// <summary>
		/// Each axis only shrinks. It scales to size*target/current, truncated, with a floor of 4,
		/// and only when the side exceeds 4 pixels and the target is lower. For example, 2000
		/// pixels at 600 with target 150 gives 500, and 5 pixels gives 1.25, which becomes 4.
		/// </summary>
		public ImageRecompressor(ImageObject image, double dpiX, double dpiY, double targetDpi, CompressionType compression, int quality, int predictor, StringBuilder log)
		{
			PixelWidth = image.asdx;
			if (PixelWidth > 4 && targetDpi < dpiX)
			{
				double num = (double)PixelWidth * targetDpi / dpiX;
				if (num < (double)PixelWidth)
				{
					PixelWidth = (int)Math.Max(num, 4.0);
				}
			}
			PixelHeight = image.asdy;
			if (PixelHeight > 4 && targetDpi < dpiY)
			{
				double num2 = (double)PixelHeight * targetDpi / dpiY;
				if (num2 < (double)PixelHeight)
				{
					PixelHeight = (int)Math.Max(num2, 4.0);
				}
			}
			Image = image;
			Compression = compression;
			Quality = quality;
			Predictor = predictor;
			TargetDpi = targetDpi;
			Log = log;
		}

		public string DescribeSettings()
		{
			return StringTable.anny(1402530725) + string.Format(StringTable.anny(1402530691), PixelWidth) + string.Format(StringTable.anny(1402530709), PixelHeight) + StringTable.anny(1402530680) + ((Image != null) ? Image.arfy.ToString() : StringTable.anny(1402981703)) + StringTable.anny(1402981319) + string.Format(StringTable.anny(1402530678), Compression) + string.Format(StringTable.anny(1402530654), Quality) + string.Format(StringTable.anny(1402530599), Predictor) + StringTable.anny(1402530572) + (TargetDpi.HasValue ? TargetDpi.Value.ToString(StringTable.anny(1402606959)) : StringTable.anny(1402981703)) + StringTable.anny(1402981319) + string.Format(StringTable.anny(1402530589), Scale) + StringTable.anny(1402530032) + ((FallbackEncoder != null) ? StringTable.anny(1402530009) : StringTable.anny(1402981703)) + StringTable.anny(1402981319) + string.Format(StringTable.anny(1402530006), JpegMinimumSide) + StringTable.anny(1402529970) + ((Group != null) ? Group.Describe() : StringTable.anny(1402981703)) + StringTable.anny(1402529935);
		}

		/// <summary>
		/// On the bilevel path, the fallback encodes the converted data of the same Image object,
		/// with no size check. Otherwise, when arky is set, a clone is kept and restored if
		/// encoding made arkx larger. When arky is false there is no clone, so the new encoding
		/// stays.
		/// </summary>
		public void Recompress()
		{
			if (FallbackEncoder != null && TryConvertToBilevel())
			{
				FallbackEncoder.Encode();
				return;
			}
			using (ImageObject backup = Image.arky ? ((ImageObject)Image.hao()) : null)
			{
				Encode();
				if (backup != null && Image.arkx > backup.arkx)
				{
					Image.gwy(backup.slx());
					Image.argf = backup.argf;
				}
			}
		}

		/// <summary>
		/// ICCBased is resolved to its underlying space, and only DeviceRGB is tried. The clone is
		/// registered in the image's table while aejl(Scale) decides. On success it is turned to
		/// DeviceGray with aejv(1), and its argf and data go to Image. The finally block removes
		/// the clone from the table and disposes it in every outcome.
		/// </summary>
		private bool TryConvertToBilevel()
		{
			ColorSpaceType colorSpaceType = Image.aseb;
			if (colorSpaceType == ColorSpaceType.ICCBased)
			{
				colorSpaceType = Image.asec.asla.arfx;
			}
			if (colorSpaceType == ColorSpaceType.DeviceRGB)
			{
				ImageObject copy = null;
				try
				{
					copy = (ImageObject)Image.hao();
					Image.argh.xju(copy);
					if (copy.aejl(Scale))
					{
						copy.aejo(new GrayConversion(copy.argh, ColorSpaceType.DeviceGray));
						copy.aejv(1);
						Image.argf = copy.argf.aqkq();
						Image.gwy(copy);
						return true;
					}
				}
				finally
				{
					if (copy != null)
					{
						if (copy.argh != null)
						{
							copy.argh.Remove(copy);
						}
						copy.Dispose();
					}
				}
			}
			return false;
		}

		private void Encode()
		{
			if (Log != null)
			{
				Log.AppendLine(string.Format(StringTable.anny(1402529944), Image.arfy));
			}
			// A failed resize is only logged, and encoding goes on.
			if (Image.asdx != PixelWidth || Image.asdy != PixelHeight)
			{
				if (Log != null)
				{
					Log.AppendLine(string.Format(StringTable.anny(1402529912), PixelWidth, PixelHeight));
				}
				try
				{
					Image.aejw(PixelWidth, PixelHeight);
				}
				catch (Exception ex)
				{
					if (Log != null)
					{
						Log.AppendLine(StringTable.anny(1402529860) + ex.Message + StringTable.anny(1402991848));
					}
				}
			}
			CompressionType compressionType = Compression;
			if (Log != null)
			{
				Log.AppendLine(string.Format(StringTable.anny(1402529848), compressionType));
			}
			if (compressionType == CompressionType.Jpeg && PixelWidth * PixelHeight <= JpegMinimumSide * JpegMinimumSide)
			{
				if (Log != null)
				{
					Log.AppendLine(string.Format(StringTable.anny(1402529795), PixelWidth * PixelHeight, JpegMinimumSide * JpegMinimumSide));
				}
				compressionType = CompressionType.Flate;
			}
			CompressionType[] filters = Image.arla;
			// unchanged is true when the image has exactly one filter and it equals Compression.
			bool unchanged = filters.Length == 1 && filters[0] == Compression;
			// Each branch decodes with sml, applies aejv when Predictor is positive, and then
			// encodes. JPEG and JPX re-encode even unchanged data when Quality is below 100.
			// Values with no case leave the data as it is.
			switch (compressionType)
			{
			case CompressionType.Ascii85:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.smj();
				}
				break;
			case CompressionType.AsciiHex:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.smi();
				}
				break;
			case CompressionType.Flate:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.smh();
				}
				break;
			case CompressionType.Ccitt:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.aejy();
				}
				break;
			case CompressionType.Jpeg:
				if (!unchanged || Quality < 100)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.aejx(Quality);
				}
				break;
			case CompressionType.Jpx:
				if (!unchanged || Quality < 100)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.aejz(Quality);
				}
				break;
			case CompressionType.RunLength:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.smk();
				}
				break;
			case CompressionType.Jbig2:
				if (!unchanged)
				{
					Image.sml();
					if (Predictor > 0)
					{
						Image.aejv(Predictor);
					}
					Image.aeka();
				}
				break;
			}
			if (Log != null)
			{
				Log.AppendLine(StringTable.anny(1402530258));
			}
		}
	}
}
