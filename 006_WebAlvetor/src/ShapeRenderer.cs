/*
 * Walks a frame's display list and turns each placed item into page drawing commands. VisitSegment
 * picks shape, static text, edit text, sprite or button, or morph-shape rendering by element kind.
 * Each renderer applies pending clip layers, pushes its placement matrix, opens blend and filter
 * scopes through BlendScope, and draws geometry through RenderPaths and StrokePath with fills from
 * CreateFill. Bitmap fills go through the CreateImage family, which writes an image object plus an
 * optional 8-bit mask and caches the pair in the context by element and colour transform. Segments
 * that carry a clip depth are drawn into a child context; the resulting chain link is queued in
 * pendingLayers by depth range and activated by ApplyLayers for later segments in that range. The
 * context, inBlend, ParentTransform and layerStack fields are swapped during nested rendering and
 * restored in finally blocks, so every push a renderer makes must be matched by a pop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

/// <summary>
/// Renders the shapes, text and bitmaps of a movie frame into PDF content.
/// </summary>
internal sealed partial class ShapeRenderer : PathProcessor {

	// ---------------------------------- PUBLIC CONSTRUCTORS --------------------------------------

	public ShapeRenderer(Document2 document) : this(document, false) { }

	/// <summary>
	/// The document and strict flag are only handed on to the ResolutionScope. The bitmap option
	/// flag is true when a global integer setting is non-zero, and it is shared with every
	/// ViewCursor built in RenderPaths.
	/// </summary>
	public ShapeRenderer(Document2 document, bool strict) {
		defaults = new RendererDefaults();
		bitmapOptions = new FlagValue(ImageGlueSettings.GetInteger(ManifestStrings.ResolveString(-42065660)) != 0);
		context = new ResolutionScope(defaults, bitmapOptions, document, strict);
		// layerStack holds one list of clip entries per nested sprite or button level;
		// BuildLayerChain walks it downward so a nested clip chain can build on the chain of the
		// enclosing level.
		layerStack = new List<List<AssemblyEmitContext.ChainEntry>>();
	}

	// --------------------------------- IMAGES ----------------------------------

	private Slot<SourcePair> CreateImage(ElementBase element, ISystemSnapshot colorTransform, bool resolved) {
		// Dispatches on the element kind to the overload for its concrete type. The four
		// JPEG-style kinds share the stream-decoding path, the two lossless kinds go to the
		// raw-pixel overloads, and any other kind yields an empty slot, which callers such as
		// CreateBitmapFill treat as no fill.
		switch (element.Holder()) {
			case ElementKind2.DefineBits:
			case ElementKind2.DefineBitsJpeg2:
			case ElementKind2.DefineBitsJpeg3:
			case ElementKind2.DefineBitsJpeg4:
				return CreateImage((StreamBase)element, colorTransform, resolved);
			case ElementKind2.DefineBitsLossless:
				return CreateImage((ColorBuffer2)element, colorTransform, resolved);
			case ElementKind2.DefineBitsLossless2:
				return CreateImage((ResourceElement)element, colorTransform, resolved);
			default:
				return Slot<SourcePair>.Empty();
		}
	}

	/// <summary>
	/// Requests a bitmap for an ordinary image, as opposed to the mask request made in
	/// RaiseImageReady.
	/// </summary>
	private object RequestBitmap(int width, int height) {
		return RequestBitmap(PaintKind.Image, width, height);
	}

	/// <summary>
	/// With no subscriber the result is null. Otherwise the handler runs synchronously, and
	/// whatever it stored in Result becomes the tag passed on to ImageReady.
	/// </summary>
	private object RequestBitmap(PaintKind kind, int width, int height) {
		if (BitmapRequested == null) {
			return null;
		}
		BitmapRequestEventArgs args = new BitmapRequestEventArgs(kind);
		args.Width = width;
		args.Height = height;
		BitmapRequested(this, args);
		return args.Result;
	}

	/// <summary>
	/// Tells ImageReady listeners about a freshly built image pair: the colour image carries the
	/// caller's tag, and a mask, when present, gets its own tag.
	/// </summary>
	private void RaiseImageReady(object tag, SourcePair pair) {
		if (ImageReady == null) {
			return;
		}
		ImageReadyEventArgs args;
		if (pair.GetFirst() == null) {
			args = new ImageReadyEventArgs(null);
			args.Tag = tag;
			ImageReady(this, args);
		}
		args = new ImageReadyEventArgs(pair.GetFirst());
		args.Tag = tag;
		ImageReady(this, args);
		if (pair.GetSecond() == null) {
			return;
		}
		args = new ImageReadyEventArgs(pair.GetSecond());
		// The mask's tag comes from a separate request with PaintKind.Mask and the mask's own
		// width and height.
		args.Tag = RequestBitmap(PaintKind.Mask, pair.GetSecond().Width, pair.GetSecond().Height);
		ImageReady(this, args);
	}

	/// <summary>
	/// Decodes a compressed bitmap through System.Drawing and writes it as an image object plus an
	/// optional mask, re-encoded as raw bytes except in the JPEG pass-through case. Any exception,
	/// including a decoding failure, ends in an empty slot, and the finally block releases the
	/// locked bits, the bitmap and the stream.
	/// </summary>
	private Slot<SourcePair> CreateImage(StreamBase element, ISystemSnapshot colorTransform, bool resolved) {
		// A null transform after normalisation means colours pass through unchanged. It also
		// selects the empty ColorMatrix3 for the cache key, so every untransformed use of one
		// element maps to the same key.
		ISystemSnapshot transform = NormalizeTransform(colorTransform);
		AssemblyEmitContext.TypeKey cacheKey;
		// TryFindLink returns false when a key for this element and matrix already exists, and the
		// stored result is then reused. With resolved set, the cached slot must already carry a
		// value to count as a hit; without it, any non-null slot is returned.
		if (!context.TryFindLink(element, transform == null ? new ColorMatrix3() : new ColorMatrix3(transform), out cacheKey)) {
			Slot<SourcePair> cached = context.FetchResult(cacheKey, resolved);
			if (resolved ? cached.Value != null : !cached.IsNull()) {
				return cached;
			}
		}
		Stream stream = null;
		Bitmap bitmap = null;
		BitmapData data = null;
		try {
			byte[] alpha = null;
			bool isJpeg;
			// Two source types are handled. An ImageDataSource reports whether its stream is JPEG
			// and may carry a separate alpha operand, while a plain ContentStreamSource is always
			// treated as JPEG with no alpha.
			ImageDataSource dataSource = element as ImageDataSource;
			if (dataSource == null) {
				ContentStreamSource streamSource = element as ContentStreamSource;
				if (streamSource == null) {
					return Slot<SourcePair>.Empty();
				}
				stream = streamSource.OpenStream();
				if (stream == null) {
					return Slot<SourcePair>.Empty();
				}
				isJpeg = true;
				bitmap = new Bitmap(stream);
			}
			else {
				stream = dataSource.OpenStream(out isJpeg);
				if (stream == null) {
					return Slot<SourcePair>.Empty();
				}
				bitmap = new Bitmap(stream);
				// Only JPEG data whose source is also an OperatorBase contributes a separate alpha
				// array.
				OperatorBase alphaSource = !isJpeg ? null : dataSource as OperatorBase;
				if (alphaSource != null) {
					alpha = alphaSource.Operand.GetBytes();
					if (alpha == null) {
						// When the operand holds no bytes yet, ExtractBytes is asked for exactly
						// width × height bytes, one alpha byte per pixel; a 100 × 50 bitmap needs
						// 5000. If extraction fails, the whole image is dropped.
						alpha = ExtractBytes(ref alphaSource.Operand, bitmap.Width * bitmap.Height);
						if (alpha == null) {
							return Slot<SourcePair>.Empty();
						}
					}
				}
			}
			int width = bitmap.Width;
			int height = bitmap.Height;
			PixelFormat format = bitmap.PixelFormat;
			// Palette images stay indexed where the transform allows. The pixel bytes are copied
			// unchanged and the transformed palette becomes part of the colour space, so the
			// transform runs once per palette entry rather than once per pixel.
			if (format == PixelFormat.Format8bppIndexed) {
				Color[] palette = bitmap.Palette.Entries;
				if (palette == null) {
					return Slot<SourcePair>.Empty();
				}
				int count = palette.Length;
				bool wantColor;
				bool wantAlpha;
				// The transform's IsConnected and IsActive answers choose among the three branches
				// below. wantColor keeps indexed colour output, and wantAlpha lets the mask come
				// from a palette alpha table instead of being computed per pixel. Without a
				// transform both are true.
				if (transform == null) {
					wantColor = true;
					wantAlpha = true;
				}
				else {
					wantColor = transform.IsConnected();
					wantAlpha = transform.IsActive();
				}
				byte[] colors = wantColor ? new byte[3 * count] : null;
				// A per-entry alpha table is built only when a transform exists, IsReady is false
				// and wantAlpha holds; in every other case alphas stays null and the loop fills
				// colours alone.
				byte[] alphas = !wantAlpha || transform == null || transform.IsReady() ? null : new byte[count];
				if (colors != null || alphas != null) {
					// Each palette entry takes three bytes in colors, so offset advances by 3;
					// entry 5 is written at bytes 15, 16 and 17.
					for (int index = 0, offset = 0; index < count; index++, offset += 3) {
						// An untransformed palette copies the System.Drawing components straight
						// into red, green, blue order.
						if (transform == null) {
							colors[offset] = palette[index].R;
							colors[offset + 1] = palette[index].G;
							colors[offset + 2] = palette[index].B;
						}
						else if (alphas == null) {
							// Color32 holds the alpha level in R and the three colour components
							// in G, B and A; the FromBytes calls below show this by passing the
							// alpha level first. Only the colour bytes are kept on this branch.
							Color32 color = transform.Normalize(ToColor32(palette[index]));
							colors[offset] = color.G;
							colors[offset + 1] = color.B;
							colors[offset + 2] = color.A;
						}
						else {
							Color32 color = transform.Normalize(Color32.WithAlpha(NumericHelper.ClampToByte(index), ToColor32(palette[index])));
							alphas[index] = color.R;
							if (colors != null) {
								colors[offset] = color.G;
								colors[offset + 1] = color.B;
								colors[offset + 2] = color.A;
							}
						}
					}
				}
				// The pixel indices are locked in their native 8bpp layout. A failure returns an
				// empty slot before any document object is created.
				try {
					data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
				}
				catch {
					return Slot<SourcePair>.Empty();
				}
				// The image object and optional mask object are allocated and registered in the
				// cache first; their content is filled in below.
				PixMap paletteImage = context.GetDocument().AddArrayObject();
				// The mask is omitted only when there is no separate alpha array, wantAlpha holds,
				// and the palette alpha table is absent, has fewer than 256 entries, or is opaque
				// at index 255; otherwise a mask object is added.
				PixMap paletteMask = alpha == null && wantAlpha && (alphas == null || count < 256 || alphas[255] == 255) ? null : context.GetDocument().AddArrayObject();
				// The stored slot must pass the same resolved test as the lookup above, or the
				// image is abandoned.
				Slot<SourcePair> paletteResult = context.StoreResult(cacheKey, new SourcePair(paletteImage, paletteMask), resolved);
				if (resolved ? paletteResult.Value == null : paletteResult.IsNull()) {
					return Slot<SourcePair>.Empty();
				}
				// Both objects must have a dictionary as content, because the description entries
				// are written into it at the end.
				DictAtom paletteDict = paletteImage.Content as DictAtom;
				if (paletteDict == null) {
					return Slot<SourcePair>.Empty();
				}
				DictAtom paletteMaskDict = null;
				if (paletteMask != null) {
					paletteMaskDict = paletteMask.Content as DictAtom;
					if (paletteMaskDict == null) {
						return Slot<SourcePair>.Empty();
					}
				}
				int pixelBytes = width;
				int pixelCount = pixelBytes * height;
				IntPtr scan0 = data.Scan0;
				int scanStride = data.Stride;
				// A negative stride marks a bottom-up bitmap. Moving scan0 by stride × (height −
				// 1) and negating the stride makes scan0 the lowest address, so every copy loop
				// below can step forward through memory.
				if (scanStride < 0) {
					scan0 = IntPtr.Add(scan0, scanStride * (height - 1));
					scanStride = -scanStride;
				}
				// Indexed output whose mask, if any, comes from the palette alpha table; the
				// colour bytes are the pixel indices themselves.
				if (wantColor && (paletteMask == null || wantAlpha)) {
					byte[] buffer = null;
					// Tightly packed rows are copied from locked memory in one block. With
					// padding, each row is copied on its own to drop the trailing bytes.
					if (scanStride == pixelBytes) {
						paletteImage.SetContent(scan0, pixelBytes * height);
					}
					else {
						// Rows are grouped so each Insert moves about 8 KB. A 300-byte row gives
						// 8192 / 300 = 27 rows per chunk, capped at the image height. Rows wider
						// than 4096 bytes go one at a time, straight from native memory with no
						// managed buffer.
						int rows = 1;
						if (pixelBytes <= 4096) {
							rows = 8192 / pixelBytes;
							if (rows > height) {
								rows = height;
							}
						}
						int chunk = pixelBytes * rows;
						if (rows != 1) {
							buffer = new byte[chunk];
						}
						// Seek gets the full pixel byte count before the chunked Inserts, each of
						// which writes at its own position top × pixelBytes.
						paletteImage.Seek(pixelCount);
						IntPtr line = scan0;
						int top = 0;
						do {
							if (rows == 1) {
								paletteImage.Insert(top * pixelBytes, line, chunk);
								line = IntPtr.Add(line, scanStride);
							}
							else {
								for (int offset = 0; offset < chunk; offset += pixelBytes) {
									NativeMemory2.CopyBytes(line, buffer, offset, pixelBytes);
									line = IntPtr.Add(line, scanStride);
								}
								paletteImage.Insert(top * pixelBytes, buffer, 0, chunk);
							}
							// After each chunk the row count shrinks to what is left. With 60 rows
							// and 27 per chunk the passes are 27, 27 and 6; then rows becomes 0
							// and the loop ends.
							top += rows;
							if (height - top < rows) {
								rows = height - top;
								chunk = pixelBytes * rows;
							}
						} while (rows > 0);
					}
					// The colour space array holds two resolved names, the highest palette index
					// (count − 1) and the packed transformed palette colours, so the image refers
					// to its colours by index.
					ArrayAtom colorSpace = new ArrayAtom();
					colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065565)));
					colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065539)));
					colorSpace.Append(count - 1);
					colorSpace.Append(new StringAtom(colors));
					paletteDict[ManifestStrings.ResolveString(-42065587)] = colorSpace;
					// Every image description written here gets the same four entries: the colour
					// space, a constant 8, the width and the height.
					paletteDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
					paletteDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
					paletteDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
					if (paletteMask != null) {
						// A raw per-pixel alpha array with no palette remapping already holds
						// width × height bytes in row order, so it becomes the mask content
						// directly.
						if (alpha != null && alphas == null) {
							paletteMask.SetContent(alpha, 0, pixelBytes * height);
						}
						else {
							// The mask chunk size follows the same 8 KB rule as the colour copy,
							// with one byte per pixel.
							int rows = 1;
							if (pixelBytes <= 4096) {
								rows = 8192 / pixelBytes;
								if (rows > height) {
									rows = height;
								}
							}
							int chunk = pixelBytes * rows;
							// The buffer left by the colour copy is reused when there is one; it
							// has the same size because both copies use pixelBytes per row.
							if (buffer == null) {
								if (rows != 1 || alpha == null || alphas != null) {
									buffer = new byte[chunk];
								}
							}
							paletteMask.Seek(pixelCount);
							if (alpha == null) {
								// Without per-pixel alpha, every mask byte is the palette alpha at
								// index 255. The buffer is therefore filled once and inserted
								// unchanged for every chunk.
								byte fill = alphas[255];
								for (int index = 0; index < chunk; index++) {
									buffer[index] = fill;
								}
							}
							long alphaIndex = 0L;
							int top = 0;
							do {
								// Single-row chunks of a raw alpha array are inserted straight
								// from the array, advancing one row width per pass.
								if (rows == 1 && alpha != null && alphas == null) {
									paletteMask.Insert(top * pixelBytes, alpha, (int)alphaIndex, chunk);
									alphaIndex += width;
								}
								else {
									if (alpha != null) {
										for (int offset = 0; offset < chunk; offset += pixelBytes) {
											if (alphas == null) {
												Array.Copy(alpha, alphaIndex, buffer, offset, pixelBytes);
											}
											else {
												// When there is both a per-pixel alpha array and a
												// palette alpha table, each alpha byte is looked up
												// in the table.
												for (int x = 0; x < pixelBytes; x++) {
													buffer[offset + x] = alphas[alpha[alphaIndex + x]];
												}
											}
											alphaIndex += width;
										}
									}
									paletteMask.Insert(top * pixelBytes, buffer, 0, chunk);
								}
								top += rows;
								if (height - top < rows) {
									rows = height - top;
									chunk = pixelBytes * rows;
								}
							} while (rows > 0);
						}
					}
				}
				else if (wantColor) {
					// Per-pixel mask with indexed colour. Each index is mapped through the
					// palette, and the transform is applied together with that pixel's alpha; the
					// resulting level in R becomes the mask byte, while the colour output stays as
					// indices.
					if (scanStride == pixelBytes) {
						paletteImage.SetContent(scan0, pixelBytes * height);
					}
					int rows = 1;
					if (pixelBytes <= 4096) {
						rows = 8192 / pixelBytes;
						if (rows > height) {
							rows = height;
						}
					}
					int chunk = pixelBytes * rows;
					int maskStart;
					byte[] buffer;
					// The buffer holds only mask bytes when the indices are written elsewhere
					// (tightly packed rows or one row per chunk). Otherwise the indices fill the
					// first chunk and the mask starts right after it.
					if (scanStride == pixelBytes || rows == 1) {
						maskStart = 0;
						buffer = new byte[chunk];
					}
					else {
						maskStart = chunk;
						buffer = new byte[2 * chunk];
					}
					paletteImage.Seek(pixelCount);
					IntPtr line = scan0;
					int top = 0;
					do {
						if (scanStride != pixelBytes && rows == 1) {
							paletteImage.Insert(top * pixelBytes, line, chunk);
						}
						for (int offset = 0; offset < chunk; offset += pixelBytes) {
							if (scanStride != pixelBytes && rows != 1) {
								NativeMemory2.CopyBytes(line, buffer, offset, pixelBytes);
							}
							// alphaRow is this row's offset in the per-pixel alpha array, computed
							// in long. offset / pixelBytes gives the row inside the chunk, so row
							// 3 of a chunk that starts at top 54 reads from (54 + 3) × width.
							long alphaRow = (long)(top + offset / pixelBytes) * width;
							for (int x = 0; x < width; x++) {
								Color32 color = ToColor32(palette[NativeMemory2.ReadByte(line, x)]);
								color = transform.Normalize(alpha == null ? color : Color32.WithAlpha(alpha[alphaRow + x], color));
								buffer[maskStart + offset + x] = color.R;
							}
							line = IntPtr.Add(line, scanStride);
						}
						int position = top * pixelBytes;
						if (scanStride != pixelBytes && rows != 1) {
							paletteImage.Insert(position, buffer, 0, chunk);
						}
						paletteMask.Insert(position, buffer, maskStart, chunk);
						top += rows;
						if (height - top < rows) {
							rows = height - top;
							chunk = pixelBytes * rows;
						}
					} while (rows > 0);
					ArrayAtom colorSpace = new ArrayAtom();
					colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065565)));
					colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065539)));
					colorSpace.Append(count - 1);
					colorSpace.Append(new StringAtom(colors));
					paletteDict[ManifestStrings.ResolveString(-42065587)] = colorSpace;
					paletteDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
					paletteDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
					paletteDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
				}
				else {
					// No indexed colour output. Each index expands to three transformed colour
					// bytes, so an image row needs 3 × width bytes while the mask keeps one byte
					// per pixel.
					int rows = 1;
					if (pixelBytes <= 4096) {
						rows = 8192 / pixelBytes;
						if (rows > height) {
							rows = height;
						}
					}
					int lineBytes = 3 * pixelBytes;
					int chunk = pixelBytes * rows;
					int colorChunk = 3 * chunk;
					int maskStart = colorChunk;
					bool skipMask;
					byte[] buffer;
					// skipMask is set when nothing is written to the mask here: either the raw
					// alpha array was copied in whole, or no mask exists. The buffer then holds
					// colour bytes only.
					if (scanStride == pixelBytes && alpha != null && alphas == null) {
						paletteMask.SetContent(alpha, 0, pixelBytes * height);
						skipMask = true;
						buffer = new byte[colorChunk];
					}
					else if (paletteMask != null) {
						paletteMask.Seek(pixelCount);
						skipMask = false;
						buffer = new byte[colorChunk + chunk];
					}
					else {
						skipMask = true;
						buffer = new byte[colorChunk];
					}
					paletteImage.Seek(3 * pixelCount);
					IntPtr line = scan0;
					int top = 0;
					do {
						int maskIndex = maskStart;
						// offset steps through the colour part one output row of lineBytes (3 ×
						// width) at a time, and maskIndex walks the mask part one width per row.
						for (int offset = 0; offset < colorChunk; offset += lineBytes) {
							long alphaRow = (long)(top + offset / lineBytes) * width;
							for (int x = 0, target = offset; x < width; x++, target += 3) {
								Color32 color = ToColor32(palette[NativeMemory2.ReadByte(line, x)]);
								color = transform.Normalize(alpha == null ? color : Color32.WithAlpha(alpha[alphaRow + x], color));
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
								if (!skipMask) {
									buffer[maskIndex + x] = color.R;
								}
							}
							line = IntPtr.Add(line, scanStride);
							maskIndex += width;
						}
						int position = top * pixelBytes;
						paletteImage.Insert(3 * position, buffer, 0, colorChunk);
						if (!skipMask) {
							paletteMask.Insert(position, buffer, maskStart, chunk);
						}
						top += rows;
						if (height - top < rows) {
							rows = height - top;
							chunk = pixelBytes * rows;
							colorChunk = 3 * chunk;
						}
					} while (rows > 0);
					// Expanded output is a plain colour image, so its colour space is a single
					// name instead of the palette array.
					paletteDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42065539));
					paletteDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
					paletteDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
					paletteDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
				}
				// The mask gets its own colour space name plus the same constant, width and height
				// entries as the image.
				if (paletteMaskDict != null) {
					paletteMaskDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42045617));
					paletteMaskDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
					paletteMaskDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
					paletteMaskDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
				}
				RaiseImageReady(RequestBitmap(width, height), paletteResult.Value);
				return paletteResult;
			}
			// Non-palette bitmaps are read as 24-bit pixels. keepColor and keepAlpha come from the
			// same transform queries as in the palette path.
			bool keepColor;
			bool keepAlpha;
			if (transform == null) {
				keepColor = true;
				keepAlpha = true;
			}
			else {
				keepColor = transform.IsConnected();
				keepAlpha = transform.IsActive();
			}
			// The mask is omitted only when there is no alpha array and the transform either keeps
			// alpha or reports IsReady. With no transform keepAlpha is true, so IsReady is never
			// called on a null transform.
			bool opaque = alpha == null && (keepAlpha || transform.IsReady());
			// Pass-through embeds the original JPEG bytes unchanged. It requires JPEG input, a
			// transform that keeps colour, a 24-bit decode, and a MemoryStream whose buffer can be
			// read directly.
			bool passThrough = isJpeg && keepColor && format == PixelFormat.Format24bppRgb && stream is MemoryStream;
			// Pixels are locked only when they must be read: to re-encode colours, or to compute a
			// mask even for a pass-through image.
			if (!passThrough || !opaque) {
				try {
					data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				}
				catch {
					return Slot<SourcePair>.Empty();
				}
			}
			PixMap image = context.GetDocument().AddArrayObject();
			PixMap mask = opaque ? null : context.GetDocument().AddArrayObject();
			Slot<SourcePair> result = context.StoreResult(cacheKey, new SourcePair(image, mask), resolved);
			if (resolved ? result.Value == null : result.IsNull()) {
				return Slot<SourcePair>.Empty();
			}
			DictAtom imageDict = image.Content as DictAtom;
			if (imageDict == null) {
				return Slot<SourcePair>.Empty();
			}
			DictAtom maskDict = null;
			if (mask != null) {
				maskDict = mask.Content as DictAtom;
				if (maskDict == null) {
					return Slot<SourcePair>.Empty();
				}
			}
			// Re-encoded output is packed 3 bytes per pixel. imageSize stays 0 for pass-through,
			// because that content comes from the stream.
			int rowBytes = 3 * width;
			int imageSize = 0;
			if (!passThrough) {
				imageSize = rowBytes * height;
			}
			IntPtr scan = IntPtr.Zero;
			int stride = 0;
			if (data != null) {
				scan = data.Scan0;
				stride = data.Stride;
				if (stride < 0) {
					scan = IntPtr.Add(scan, stride * (height - 1));
					stride = -stride;
				}
			}
			// With no mask, or with a transform that keeps both colour and alpha, colour and mask
			// are produced in two separate passes. Otherwise a single combined pass below derives
			// both from one transformed colour.
			if (mask == null || keepColor && keepAlpha) {
				if (passThrough) {
					// The encoded bytes start at the element's ByteOffset in the stream's backing
					// buffer and run for the stream's length. checked turns a length above int
					// range into an exception, which the outer catch turns into an empty slot.
					image.SetContent(((MemoryStream)stream).GetBuffer(), element.ByteOffset(), checked((int)stream.Length));
					// On the pass-through path only, WriteEntry records one extra pair of resolved
					// names on the image object.
					context.WriteEntry(image.ObjectId, ManifestStrings.ResolveString(-42065534), ManifestStrings.ResolveString(-42065519));
				}
				else {
					int rows = 1;
					if (rowBytes <= 4096) {
						rows = 8192 / rowBytes;
						if (rows > height) {
							rows = height;
						}
					}
					int chunk = rowBytes * rows;
					byte[] buffer = new byte[chunk];
					image.Seek(imageSize);
					IntPtr line = scan;
					int top = 0;
					do {
						// System.Drawing stores 24bpp pixels as blue, green, red, so bytes 2, 1
						// and 0 of each source pixel are written out as red, green, blue.
						if (transform == null) {
							for (int offset = 0; offset < chunk; offset += rowBytes) {
								for (int x = 0, source = 0, target = offset; x < width; x++, source += 3, target += 3) {
									buffer[target] = NativeMemory2.ReadByte(line, source + 2);
									buffer[target + 1] = NativeMemory2.ReadByte(line, source + 1);
									buffer[target + 2] = NativeMemory2.ReadByte(line, source);
								}
								line = IntPtr.Add(line, stride);
							}
						}
						else if (keepColor || alpha == null) {
							for (int offset = 0; offset < chunk; offset += rowBytes) {
								for (int x = 0, source = 0, target = offset; x < width; x++, source += 3, target += 3) {
									Color32 color = transform.Normalize(Color32.FromBytes(255, NativeMemory2.ReadByte(line, source + 2), NativeMemory2.ReadByte(line, source + 1), NativeMemory2.ReadByte(line, source)));
									buffer[target] = color.G;
									buffer[target + 1] = color.B;
									buffer[target + 2] = color.A;
								}
								line = IntPtr.Add(line, stride);
							}
						}
						else {
							for (int offset = 0; offset < chunk; offset += rowBytes) {
								long alphaRow = (long)(top + offset / rowBytes) * width;
								for (int x = 0, source = 0, target = offset; x < width; x++, source += 3, target += 3) {
									Color32 color = transform.Normalize(Color32.FromBytes(alpha[alphaRow + x], NativeMemory2.ReadByte(line, source + 2), NativeMemory2.ReadByte(line, source + 1), NativeMemory2.ReadByte(line, source)));
									buffer[target] = color.G;
									buffer[target + 1] = color.B;
									buffer[target + 2] = color.A;
								}
								line = IntPtr.Add(line, stride);
							}
						}
						image.Insert(top * rowBytes, buffer, 0, chunk);
						top += rows;
						if (height - top < rows) {
							rows = height - top;
							chunk = rowBytes * rows;
						}
					} while (rows > 0);
				}
				if (mask != null) {
					int maskSize = width * height;
					// With no transform, a mask exists only because an alpha array does, and that
					// array is the mask content as is.
					if (transform == null) {
						mask.SetContent(alpha, 0, maskSize);
					}
					else {
						int rows = 1;
						if (width <= 4096) {
							rows = 8192 / width;
							if (rows > height) {
								rows = height;
							}
						}
						int chunk = width * rows;
						byte[] buffer = new byte[chunk];
						mask.Seek(maskSize);
						byte[] levels = null;
						// Without an alpha array every pixel is opaque, so the transformed level
						// of opaque black fills the whole buffer once.
						if (alpha == null) {
							byte fill = transform.Normalize(Color32.FromBytes(255, 0, 0, 0)).R;
							for (int index = 0; index < chunk; index++) {
								buffer[index] = fill;
							}
						}
						else {
							// Alpha levels are mapped through a 256-entry table, filled by
							// transforming black at each level, so each pixel costs a lookup
							// instead of a Normalize call.
							levels = new byte[256];
							for (int level = 0; level < 256; level++) {
								levels[level] = transform.Normalize(Color32.FromBytes((byte)level, 0, 0, 0)).R;
							}
						}
						long alphaIndex = 0L;
						int top = 0;
						do {
							if (alpha != null) {
								for (int offset = 0; offset < chunk; offset += width) {
									for (int x = 0; x < width; x++) {
										buffer[offset + x] = levels[alpha[alphaIndex + x]];
									}
									alphaIndex += width;
								}
							}
							mask.Insert(top * width, buffer, 0, chunk);
							top += rows;
							if (height - top < rows) {
								rows = height - top;
								chunk = width * rows;
							}
						} while (rows > 0);
					}
				}
			}
			else {
				// Combined pass. Each pixel's colour and alpha go through the transform once; the
				// colour bytes fill the first chunk of the buffer (skipped for pass-through, where
				// maskStart is 0), and the resulting alpha level fills the mask part.
				int rows = 1;
				if (rowBytes <= 4096) {
					rows = 8192 / rowBytes;
					if (rows > height) {
						rows = height;
					}
				}
				int chunk = rowBytes * rows;
				int maskChunk = width * rows;
				int maskStart = passThrough ? 0 : chunk;
				byte[] buffer = new byte[maskStart + maskChunk];
				if (passThrough) {
					image.SetContent(((MemoryStream)stream).GetBuffer(), element.ByteOffset(), checked((int)stream.Length));
					context.WriteEntry(image.ObjectId, ManifestStrings.ResolveString(-42065534), ManifestStrings.ResolveString(-42065519));
				}
				else {
					image.Seek(imageSize);
				}
				mask.Seek(width * height);
				IntPtr line = scan;
				int top = 0;
				do {
					int maskIndex = maskStart;
					for (int offset = 0; offset < chunk; offset += rowBytes) {
						long alphaRow = (long)(top + offset / rowBytes) * width;
						for (int x = 0, source = 0, target = offset; x < width; x++, source += 3, target += 3) {
							Color32 color = transform.Normalize(Color32.FromBytes(alpha[alphaRow + x], NativeMemory2.ReadByte(line, source + 2), NativeMemory2.ReadByte(line, source + 1), NativeMemory2.ReadByte(line, source)));
							if (!passThrough) {
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
							}
							buffer[maskIndex + x] = color.R;
						}
						line = IntPtr.Add(line, stride);
						maskIndex += width;
					}
					if (!passThrough) {
						image.Insert(top * rowBytes, buffer, 0, chunk);
					}
					mask.Insert(top * width, buffer, maskStart, maskChunk);
					top += rows;
					if (height - top < rows) {
						rows = height - top;
						chunk = rowBytes * rows;
						maskChunk = width * rows;
					}
				} while (rows > 0);
			}
			// The description entries are written only after the pixel content is complete.
			imageDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42065539));
			imageDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
			imageDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
			imageDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
			if (maskDict != null) {
				maskDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42045617));
				maskDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
				maskDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
				maskDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
			}
			// Listeners hear about the image only after both objects are filled.
			RaiseImageReady(RequestBitmap(width, height), result.Value);
			return result;
		}
		catch {
			return Slot<SourcePair>.Empty();
		}
		finally {
			if (data != null) {
				bitmap.UnlockBits(data);
			}
			if (bitmap != null) {
				bitmap.Dispose();
			}
			if (stream != null) {
				stream.Dispose();
			}
		}
	}

	/// <summary>
	/// Flags is used as the width and Mode as the height. Data with a non-positive size or no pixel
	/// data produces nothing.
	/// </summary>
	private Slot<SourcePair> CreateImage(ColorBuffer2 element, ISystemSnapshot colorTransform, bool resolved) {
		if (element.Graphics == null || element.Flags <= 0 || element.Mode <= 0) {
			return Slot<SourcePair>.Empty();
		}
		switch (element.Data) {
			case ColorBuffer2.Payload.Rgb24:
				// 24-bit colour pixels take 4 bytes each, so a row is 4 × Flags bytes with no
				// extra padding.
				return CreateImage(element, colorTransform, resolved, 4 * element.Flags, PixelFormat.Format24bppRgb);
			case ColorBuffer2.Payload.Rgb15:
				// 15-bit pixels take 2 bytes, and rows are padded to a multiple of 4. Adding 3 and
				// removing the remainder rounds up: 5 pixels give 3 + 10 = 13, minus 13 % 4 = 1,
				// so 12 bytes.
				int stride = 3 + 2 * element.Flags;
				return CreateImage(element, colorTransform, resolved, stride - stride % 4, PixelFormat.Format16bppRgb555);
			case ColorBuffer2.Payload.ColorMapped8:
				// Colour-mapped data of this element type has 3-byte palette entries, hence
				// rgbPalette is true.
				return CreateIndexedImage(element, colorTransform, resolved, true);
			default:
				return Slot<SourcePair>.Empty();
		}
	}

	/// <summary>
	/// This element type supports only colour-mapped and 32-bit premultiplied pixels; 32-bit rows
	/// are 4 × Flags bytes, and any other format gives an empty slot.
	/// </summary>
	private Slot<SourcePair> CreateImage(ResourceElement element, ISystemSnapshot colorTransform, bool resolved) {
		if (element.Graphics == null || element.Flags <= 0 || element.Mode <= 0) {
			return Slot<SourcePair>.Empty();
		}
		ResourceElement.ImageFormat format = element.Loader;
		if (format == ResourceElement.ImageFormat.ColorMapped8) {
			// This type's palette entries take 4 bytes each, hence rgbPalette is false.
			return CreateIndexedImage(element, colorTransform, resolved, false);
		}
		if (format == ResourceElement.ImageFormat.Argb32) {
			return CreateImage(element, colorTransform, resolved, 4 * element.Flags, PixelFormat.Format32bppPArgb);
		}
		return Slot<SourcePair>.Empty();
	}

	/// <summary>
	/// Converts uncompressed pixels in one of three layouts into 3-byte colour rows, plus a mask
	/// when needed. It uses the same cache lookup and registration order as the compressed path.
	/// stride is the byte length of one source row, padding included.
	/// </summary>
	private Slot<SourcePair> CreateImage(StyledBase element, ISystemSnapshot colorTransform, bool resolved, int stride, PixelFormat format) {
		ISystemSnapshot transform = NormalizeTransform(colorTransform);
		AssemblyEmitContext.TypeKey cacheKey;
		Slot<SourcePair> result;
		if (!context.TryFindLink(element, transform == null ? new ColorMatrix3() : new ColorMatrix3(transform), out cacheKey)) {
			result = context.FetchResult(cacheKey, resolved);
			if (resolved ? result.Value != null : !result.IsNull()) {
				return result;
			}
		}
		int width = element.Flags;
		int height = element.Mode;
		int dataSize = stride * height;
		// Pixel bytes are requested at stride × height, the full padded size; a null result drops
		// the image.
		byte[] bytes = element.Graphics.GetBytes();
		if (bytes == null) {
			bytes = ExtractBytes(ref element.Graphics, dataSize);
			if (bytes == null) {
				return Slot<SourcePair>.Empty();
			}
		}
		PixMap image = context.GetDocument().AddArrayObject();
		PixMap mask = null;
		// A mask is needed when the pixel format carries alpha, premultiplied or not, or when a
		// transform with IsReady false may change alpha. 24-bit and 15-bit data without a
		// transform therefore get none.
		if ((format & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0 || transform != null && !transform.IsReady()) {
			mask = context.GetDocument().AddArrayObject();
		}
		result = context.StoreResult(cacheKey, new SourcePair(image, mask), resolved);
		if (resolved ? result.Value == null : result.IsNull()) {
			return Slot<SourcePair>.Empty();
		}
		DictAtom imageDict = image.Content as DictAtom;
		if (imageDict == null) {
			return Slot<SourcePair>.Empty();
		}
		DictAtom maskDict = null;
		if (mask != null) {
			maskDict = mask.Content as DictAtom;
			if (maskDict == null) {
				return Slot<SourcePair>.Empty();
			}
		}
		// Each case reads source rows by stride and writes output rows of 3 × width bytes in
		// chunks of about 8 KB. Mask bytes, when present, sit after the colour chunk in the same
		// buffer.
		switch (format) {
			case PixelFormat.Format24bppRgb: {
				int rowBytes = 3 * width;
				image.Seek(rowBytes * height);
				int rows = 1;
				if (rowBytes <= 4096) {
					rows = 8192 / rowBytes;
					if (rows > height) {
						rows = height;
					}
				}
				int chunk = rowBytes * rows;
				int maskStart = chunk;
				int maskChunk;
				byte[] buffer;
				if (mask == null) {
					maskChunk = 0;
					buffer = new byte[chunk];
				}
				else {
					maskChunk = width * rows;
					buffer = new byte[chunk + maskChunk];
					mask.Seek(width * height);
				}
				long source = 0L;
				int top = 0;
				do {
					if (mask == null && transform == null) {
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							// Each source pixel is 4 bytes with the colour in bytes 1 to 3; byte 0
							// is not read in this format.
							for (int x = 0, target = offset; x < width; x++, pixel += 4L, target += 3) {
								buffer[target] = bytes[pixel + 1L];
								buffer[target + 1] = bytes[pixel + 2L];
								buffer[target + 2] = bytes[pixel + 3L];
							}
							source += stride;
						}
					}
					else if (mask == null) {
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 4L, target += 3) {
								Color32 color = transform.Normalize(Color32.FromBytes(255, bytes[pixel + 1L], bytes[pixel + 2L], bytes[pixel + 3L]));
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
							}
							source += stride;
						}
					}
					else {
						int maskIndex = maskStart;
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 4L, target += 3) {
								Color32 color = transform.Normalize(Color32.FromBytes(255, bytes[pixel + 1L], bytes[pixel + 2L], bytes[pixel + 3L]));
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
								buffer[maskIndex + x] = color.R;
							}
							source += stride;
							maskIndex += width;
						}
					}
					image.Insert(top * rowBytes, buffer, 0, chunk);
					if (mask != null) {
						mask.Insert(top * width, buffer, maskStart, maskChunk);
					}
					top += rows;
					if (height - top < rows) {
						rows = height - top;
						chunk = rowBytes * rows;
						maskChunk = width * rows;
					}
				} while (rows > 0);
				break;
			}
			case PixelFormat.Format16bppRgb555: {
				int rowBytes = 3 * width;
				image.Seek(rowBytes * height);
				int rows = 1;
				if (rowBytes <= 4096) {
					rows = 8192 / rowBytes;
					if (rows > height) {
						rows = height;
					}
				}
				int chunk = rowBytes * rows;
				int maskStart = chunk;
				int maskChunk;
				byte[] buffer;
				if (mask == null) {
					maskChunk = 0;
					buffer = new byte[chunk];
				}
				else {
					maskChunk = width * rows;
					buffer = new byte[chunk + maskChunk];
					mask.Seek(width * height);
				}
				long source = 0L;
				int top = 0;
				do {
					if (mask == null && transform == null) {
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 2L, target += 3) {
								// The 15-bit value is read big-endian from two bytes as
								// 0RRRRRGGGGGBBBBB. Each 5-bit channel is shifted into the top of
								// a byte and its own top three bits are copied into the low bits,
								// so 31 becomes 248 | 7 = 255 and 0 stays 0.
								int value = bytes[pixel] << 8 | bytes[pixel + 1L];
								buffer[target] = (byte)(value >> 7 & 248 | value >> 12 & 7);
								buffer[target + 1] = (byte)(value >> 2 & 248 | value >> 7 & 7);
								buffer[target + 2] = (byte)(value << 3 & 248 | value >> 2 & 7);
							}
							source += stride;
						}
					}
					else if (mask == null) {
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 2L, target += 3) {
								int value = bytes[pixel] << 8 | bytes[pixel + 1L];
								Color32 color = transform.Normalize(Color32.FromBytes(255, (byte)(value >> 7 & 248 | value >> 12 & 7), (byte)(value >> 2 & 248 | value >> 7 & 7), (byte)(value << 3 & 248 | value >> 2 & 7)));
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
							}
							source += stride;
						}
					}
					else {
						int maskIndex = maskStart;
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 2L, target += 3) {
								int value = bytes[pixel] << 8 | bytes[pixel + 1L];
								Color32 color = transform.Normalize(Color32.FromBytes(255, (byte)(value >> 7 & 248 | value >> 12 & 7), (byte)(value >> 2 & 248 | value >> 7 & 7), (byte)(value << 3 & 248 | value >> 2 & 7)));
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
								buffer[maskIndex + x] = color.R;
							}
							source += stride;
							maskIndex += width;
						}
					}
					image.Insert(top * rowBytes, buffer, 0, chunk);
					if (mask != null) {
						mask.Insert(top * width, buffer, maskStart, maskChunk);
					}
					top += rows;
					if (height - top < rows) {
						rows = height - top;
						chunk = rowBytes * rows;
						maskChunk = width * rows;
					}
				} while (rows > 0);
				break;
			}
			// Premultiplied 32-bit pixels keep alpha in byte 0 and colour in bytes 1 to 3. The
			// mask always exists here, because this format carries alpha.
			case PixelFormat.Format32bppPArgb: {
				int rowBytes = 3 * width;
				image.Seek(rowBytes * height);
				int rows = 1;
				if (rowBytes <= 4096) {
					rows = 8192 / rowBytes;
					if (rows > height) {
						rows = height;
					}
				}
				int chunk = rowBytes * rows;
				int maskChunk = width * rows;
				int maskStart = chunk;
				byte[] buffer = new byte[chunk + maskChunk];
				mask.Seek(width * height);
				long source = 0L;
				int top = 0;
				do {
					if (transform == null) {
						int maskIndex = maskStart;
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 4L, target += 3) {
								byte level = bytes[pixel];
								// Fully transparent or fully opaque pixels need no correction.
								// Other pixels have each component divided by the alpha to undo
								// premultiplication, with half the alpha added first for rounding:
								// alpha 128 and stored 64 give (64 × 255 + 64) / 128 = 128.
								// ClampToByte limits components larger than the alpha to 255.
								if (level <= 0 || level >= 255) {
									buffer[target] = bytes[pixel + 1L];
									buffer[target + 1] = bytes[pixel + 2L];
									buffer[target + 2] = bytes[pixel + 3L];
								}
								else {
									int half = level / 2;
									buffer[target] = NumericHelper.ClampToByte((bytes[pixel + 1L] * 255 + half) / level);
									buffer[target + 1] = NumericHelper.ClampToByte((bytes[pixel + 2L] * 255 + half) / level);
									buffer[target + 2] = NumericHelper.ClampToByte((bytes[pixel + 3L] * 255 + half) / level);
								}
								buffer[maskIndex + x] = level;
							}
							source += stride;
							maskIndex += width;
						}
					}
					else {
						int maskIndex = maskStart;
						for (int offset = 0; offset < chunk; offset += rowBytes) {
							long pixel = source;
							for (int x = 0, target = offset; x < width; x++, pixel += 4L, target += 3) {
								byte level = bytes[pixel];
								Color32 color;
								if (level <= 0 || level >= 255) {
									color = Color32.FromBytes(level, bytes[pixel + 1L], bytes[pixel + 2L], bytes[pixel + 3L]);
								}
								else {
									// With a transform the components are divided without the
									// rounding term; the restored colour and its alpha then go
									// through the transform together.
									color = Color32.FromBytes(level, NumericHelper.ClampToByte(bytes[pixel + 1L] * 255 / level), NumericHelper.ClampToByte(bytes[pixel + 2L] * 255 / level), NumericHelper.ClampToByte(bytes[pixel + 3L] * 255 / level));
								}
								color = transform.Normalize(color);
								buffer[target] = color.G;
								buffer[target + 1] = color.B;
								buffer[target + 2] = color.A;
								buffer[maskIndex + x] = color.R;
							}
							source += stride;
							maskIndex += width;
						}
					}
					image.Insert(top * rowBytes, buffer, 0, chunk);
					mask.Insert(top * width, buffer, maskStart, maskChunk);
					top += rows;
					if (height - top < rows) {
						rows = height - top;
						chunk = rowBytes * rows;
						maskChunk = width * rows;
					}
				} while (rows > 0);
				break;
			}
			default:
				// Any other pixel format throws NotSupportedException, with the format in the
				// message.
				throw new NotSupportedException(string.Format(ManifestStrings.ResolveString(-42065439), format));
		}
		imageDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42065539));
		imageDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
		imageDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
		imageDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
		if (maskDict != null) {
			maskDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42045617));
			maskDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
			maskDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = width;
			maskDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = height;
		}
		RaiseImageReady(RequestBitmap(width, height), result.Value);
		return result;
	}

	/// <summary>
	/// Builds an indexed image from colour-mapped data. The palette, transformed entry by entry,
	/// becomes the colour space, the pixel indices are copied unchanged, and a mask is added only
	/// when some transformed entry is not fully opaque.
	/// </summary>
	private Slot<SourcePair> CreateIndexedImage(StyledBase element, ISystemSnapshot colorTransform, bool resolved, bool rgbPalette) {
		ISystemSnapshot transform = NormalizeTransform(colorTransform);
		AssemblyEmitContext.TypeKey cacheKey;
		Slot<SourcePair> result;
		if (!context.TryFindLink(element, transform == null ? new ColorMatrix3() : new ColorMatrix3(transform), out cacheKey)) {
			result = context.FetchResult(cacheKey, resolved);
			if (resolved ? result.Value != null : !result.IsNull()) {
				return result;
			}
		}
		Color32[] palette = element.Dash;
		int count = palette.Length;
		// Palette entries take 3 bytes each for the RGB palette and 4 otherwise; the pixel indices
		// follow the palette in the extracted bytes.
		int paletteSize = rgbPalette ? 3 * count : 4 * count;
		// Rows of one-byte indices are padded to a multiple of 4: width 5 gives 8 − 0 = 8, and
		// width 4 gives 7 − 3 = 4.
		int stride = element.Flags + 3 - (element.Flags + 3) % 4;
		int dataSize = element.Mode * stride;
		byte[] colors = new byte[3 * count];
		// An RGB palette with no transform, or with a transform whose IsReady is true, keeps no
		// alpha table; in every other case each entry's alpha is recorded.
		byte[] alphas = rgbPalette && (transform == null || transform.IsReady()) ? null : new byte[count];
		bool hasAlpha = false;
		byte[] bytes = element.Graphics.GetBytes();
		// When the element already holds decoded bytes, its palette array is used as it is.
		// Otherwise the bytes are extracted and the palette is parsed from them first.
		if (bytes != null) {
			for (int index = 0, offset = 0; index < count; index++, offset += 3) {
				Color32 color = transform == null ? palette[index] : transform.Normalize(palette[index]);
				colors[offset] = color.G;
				colors[offset + 1] = color.B;
				colors[offset + 2] = color.A;
				if (alphas != null) {
					alphas[index] = color.R;
					if (color.R < 255) {
						hasAlpha = true;
					}
				}
			}
		}
		else {
			bytes = ExtractBytes(ref element.Graphics, paletteSize + dataSize);
			if (bytes == null) {
				return Slot<SourcePair>.Empty();
			}
			for (int index = 0, offset = 0; index < count; index++, offset += 3) {
				// offset is 3 × index. For 3-byte entries, entry 2 therefore starts at 6; for
				// 4-byte entries index + offset = 4 × index, so entry 2 starts at 8. Each decoded
				// entry is written back into the element's palette array.
				palette[index] = rgbPalette ? ColorBuffer2.FromBytes(bytes, offset) : ResourceElement.FromBytes(bytes, index + offset);
				Color32 color = transform == null ? palette[index] : transform.Normalize(palette[index]);
				colors[offset] = color.G;
				colors[offset + 1] = color.B;
				colors[offset + 2] = color.A;
				if (alphas != null) {
					alphas[index] = color.R;
					if (color.R < 255) {
						hasAlpha = true;
					}
				}
			}
		}
		PixMap image = context.GetDocument().AddArrayObject();
		// The mask object exists only if at least one entry came out with alpha below 255.
		PixMap mask = !hasAlpha ? null : context.GetDocument().AddArrayObject();
		result = context.StoreResult(cacheKey, new SourcePair(image, mask), resolved);
		if (resolved ? result.Value == null : result.IsNull()) {
			return Slot<SourcePair>.Empty();
		}
		DictAtom imageDict = image.Content as DictAtom;
		if (imageDict == null) {
			return Slot<SourcePair>.Empty();
		}
		DictAtom maskDict = null;
		if (mask != null) {
			maskDict = mask.Content as DictAtom;
			if (maskDict == null) {
				return Slot<SourcePair>.Empty();
			}
		}
		int width = element.Flags;
		// Unpadded rows are already the final image content, read from just after the palette. The
		// chunk loop then runs only when a mask is needed.
		if (stride == width) {
			image.SetContent(bytes, paletteSize, dataSize);
		}
		if (stride != width || mask != null) {
			int rows = 1;
			if (width <= 4096) {
				rows = 8192 / width;
				if (rows > element.Mode) {
					rows = element.Mode;
				}
			}
			int chunk = width * rows;
			int total = width * element.Mode;
			int maskStart;
			byte[] buffer;
			if (stride == width) {
				maskStart = 0;
				buffer = new byte[chunk];
			}
			else {
				maskStart = chunk;
				if (mask == null) {
					buffer = new byte[chunk];
				}
				else {
					buffer = new byte[2 * chunk];
				}
				image.Seek(total);
			}
			if (mask != null) {
				mask.Seek(total);
			}
			// Reading starts right after the palette bytes and advances one padded stride per row.
			long source = paletteSize;
			int top = 0;
			do {
				for (int offset = 0; offset < chunk; offset += width) {
					if (stride != width) {
						Array.Copy(bytes, source, buffer, offset, width);
					}
					if (mask != null) {
						for (int x = 0; x < width; x++) {
							byte index = bytes[source + x];
							// An index beyond the palette is treated as fully opaque.
							buffer[maskStart + offset + x] = index >= alphas.Length ? (byte)255 : alphas[index];
						}
					}
					source += stride;
				}
				int position = top * width;
				if (stride != width) {
					image.Insert(position, buffer, 0, chunk);
				}
				if (mask != null) {
					mask.Insert(position, buffer, maskStart, chunk);
				}
				top += rows;
				if (element.Mode - top < rows) {
					rows = element.Mode - top;
					chunk = width * rows;
				}
			} while (rows > 0);
		}
		ArrayAtom colorSpace = new ArrayAtom();
		colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065565)));
		colorSpace.Append(new NameAtom(ManifestStrings.ResolveString(-42065539)));
		colorSpace.Append(count - 1);
		colorSpace.Append(new StringAtom(colors));
		imageDict[ManifestStrings.ResolveString(-42065587)] = colorSpace;
		imageDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
		imageDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = element.Flags;
		imageDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = element.Mode;
		if (maskDict != null) {
			maskDict[ManifestStrings.ResolveString(-42065587)] = new NameAtom(ManifestStrings.ResolveString(-42045617));
			maskDict[ManifestStrings.ResolveString(-42065582), int.MaxValue] = 8;
			maskDict[ManifestStrings.ResolveString(-42065499), int.MaxValue] = element.Flags;
			maskDict[ManifestStrings.ResolveString(-42065487), int.MaxValue] = element.Mode;
		}
		RaiseImageReady(RequestBitmap(element.Flags, element.Mode), result.Value);
		return result;
	}

	/// <summary>
	/// Converts through the packed ARGB integer, so alpha travels with the colour.
	/// </summary>
	private static Color32 ToColor32(Color color) {
		return Color32.FromArgb(color.ToArgb());
	}

	// --------------------------------- PUBLIC EVENTS --------------------------------------

	public void AddBitmapRequested(PaintHandler handler) {
		// Lock-free subscription. The combined delegate is installed with CompareExchange, and the
		// loop retries whenever another thread changed the field in between, so no concurrent
		// subscription is lost.
		PaintHandler current = BitmapRequested;
		PaintHandler expected;
		do {
			expected = current;
			PaintHandler combined = (PaintHandler)Delegate.Combine(expected, handler);
			current = Interlocked.CompareExchange(ref BitmapRequested, combined, expected);
		} while (!ReferenceEquals(current, expected));
	}

	/// <summary>
	/// Same retry pattern as adding; Delegate.Remove returns the list unchanged when the handler is
	/// not in it.
	/// </summary>
	public void RemoveBitmapRequested(PaintHandler handler) {
		PaintHandler current = BitmapRequested;
		PaintHandler expected;
		do {
			expected = current;
			PaintHandler remaining = (PaintHandler)Delegate.Remove(expected, handler);
			current = Interlocked.CompareExchange(ref BitmapRequested, remaining, expected);
		} while (!ReferenceEquals(current, expected));
	}

	/// <summary>
	/// Same compare-exchange loop as for BitmapRequested, applied to ImageReady.
	/// </summary>
	public void AddImageReady(ChangeHandler handler) {
		ChangeHandler current = ImageReady;
		ChangeHandler expected;
		do {
			expected = current;
			ChangeHandler combined = (ChangeHandler)Delegate.Combine(expected, handler);
			current = Interlocked.CompareExchange(ref ImageReady, combined, expected);
		} while (!ReferenceEquals(current, expected));
	}

	/// <summary>
	/// Same removal loop as for BitmapRequested, applied to ImageReady.
	/// </summary>
	public void RemoveImageReady(ChangeHandler handler) {
		ChangeHandler current = ImageReady;
		ChangeHandler expected;
		do {
			expected = current;
			ChangeHandler remaining = (ChangeHandler)Delegate.Remove(expected, handler);
			current = Interlocked.CompareExchange(ref ImageReady, remaining, expected);
		} while (!ReferenceEquals(current, expected));
	}

	// --------------------------------- PUBLIC METHODS ----------------------------------

	public ContentStateManager GetContext() {
		return context;
	}

	public Rectangle2 GetClipRoot() {
		return clipRoot;
	}

	public void SetClipRoot(Rectangle2 bounds) {
		clipRoot = bounds;
	}

	public Rectangle2 GetMaskRoot() {
		return maskRoot;
	}

	public void SetMaskRoot(Rectangle2 bounds) {
		maskRoot = bounds;
	}

	/// <summary>
	/// Drops all subscribers of both events by plain assignment, without the compare-exchange loop
	/// the add and remove methods use.
	/// </summary>
	public void ClearHandlers() {
		BitmapRequested = null;
		ImageReady = null;
	}

	/// <summary>
	/// Hands the new document to the existing context; the renderer's defaults and fields are left
	/// as they are.
	/// </summary>
	public void SetDocument(Document2 document) {
		context.PropagateSettings(document);
	}

	/// <summary>
	/// Renders one frame: an optional clip drawn against clipRoot, then the walk. maskRoot is
	/// passed to SetClipBounds before the walk and to ApplyClip after it, so the two calls bracket
	/// everything drawn.
	/// </summary>
	public override void Render(ScriptDocument document, DiffSet changes) {
		if (clipRoot != null) {
			// The clipRoot drawing happens only when the change set has a root or Anchor has a
			// value, and the root's payload takes priority over Anchor. Any state it pushed is
			// popped right away, so it does not carry into the walk.
			if (changes.GetRoot() != null || Anchor.HasValue) {
				bool pushed = false;
				try {
					context.ApplyClipRegion(changes.GetRoot() != null ? changes.GetRoot().Payload : Anchor.Value, clipRoot, ref pushed);
				}
				finally {
					if (pushed) {
						context.PopState();
					}
				}
			}
		}
		if (maskRoot != null) {
			context.SetClipBounds(maskRoot);
		}
		Walk(document, changes);
		if (maskRoot != null) {
			context.ApplyClip(maskRoot);
		}
	}

	// --------------------------------- PROTECTED METHODS ----------------------------------

	protected override void RenderFrame(ScriptDocument document, DiffSet changes) {
		// Each frame starts with an empty pending-layer list and no active layer state. The outer
		// values are restored in finally, so a nested call leaves the caller's clip ranges and
		// layer state as they were.
		ParallelKeyValueList<int, List<AssemblyEmitContext.ChainEntry>> savedPending = pendingLayers;
		bool savedActive = layerActive;
		try {
			layerActive = false;
			pendingLayers = new ParallelKeyValueList<int, List<AssemblyEmitContext.ChainEntry>>();
			// Grouped paths in the change set are drawn before the regular walk, with ResolveFill
			// and no colour transform.
			List<List<PathBuilder2>> groups = changes.GetGroups();
			if (groups != null && groups.Count > 0) {
				StyleResolver resolver = new StyleResolver(ResolveFill);
				for (int index = 0; index < groups.Count; index++) {
					RenderPaths(groups[index], null, true, resolver);
				}
			}
			base.Walk(document, changes);
		}
		finally {
			// A layer state that ApplyLayers left pushed at the end of the frame is popped here.
			if (layerActive) {
				context.PopState();
			}
			layerActive = savedActive;
			pendingLayers = savedPending;
		}
	}

	// --------------------------------- CLIP LAYERS ----------------------------------

	private void AddPendingLayer(int depth, ILayoutMetrics transform, AssemblyEmitContext.ChainLink link, int clipDepth) {
		// Queues one clip for the depths from depth to clipDepth. pendingLayers maps the first
		// depth of each range, in sorted order, to the full list of clip entries active in that
		// range. A clip whose own depth is beyond its clip depth covers nothing and is dropped.
		if (depth > clipDepth) {
			return;
		}
		IList<List<AssemblyEmitContext.ChainEntry>> values = pendingLayers.GetValueList();
		IList<int> keys = pendingLayers.GetKeyList();
		// A range boundary is needed at clipDepth + 1, where this clip stops applying. If there is
		// none, the new range starts with a copy of the previous range's entries, which stay
		// active past this clip.
		int index = pendingLayers.BinarySearchKey(clipDepth + 1);
		if (index < 0) {
			index = ~index;
			List<AssemblyEmitContext.ChainEntry> entries;
			if (index <= 0) {
				entries = new List<AssemblyEmitContext.ChainEntry>();
			}
			else {
				List<AssemblyEmitContext.ChainEntry> previous = values[index - 1];
				entries = new List<AssemblyEmitContext.ChainEntry>(previous.Count);
				entries.AddRange(previous);
			}
			pendingLayers.InsertPair(index, clipDepth + 1, entries);
		}
		// Walks backward through the ranges that start after depth; all of them lie inside this
		// clip's span, so each gets the entry.
		while (index > 0) {
			index--;
			if (keys[index] <= depth) {
				break;
			}
			values[index].Add(new AssemblyEmitContext.ChainEntry(transform, link));
		}
		// If even the first range starts after depth, a new range starting at depth is inserted
		// that holds only this entry.
		if (index <= 0 && keys[0] > depth) {
			List<AssemblyEmitContext.ChainEntry> first = new List<AssemblyEmitContext.ChainEntry>(1);
			first.Add(new AssemblyEmitContext.ChainEntry(transform, link));
			pendingLayers.InsertPair(0, depth, first);
			return;
		}
		// Otherwise the range containing depth also gets the entry, and all ranges before it are
		// removed because rendering has moved past them. Example: with ranges at 3 and 10, a clip
		// from depth 5 to 8 inserts a range at 9 copying range 3's list, adds the entry to range
		// 3, and removes nothing.
		values[index].Add(new AssemblyEmitContext.ChainEntry(transform, link));
		pendingLayers.RemoveRange(0, index);
	}

	/// <summary>
	/// Activates the clip chain for a segment's depth. It returns false when entries exist but no
	/// chain can be built, and the caller then skips the segment. With no entries, any active layer
	/// state is popped and the result is true.
	/// </summary>
	private bool ApplyLayers(int depth) {
		List<AssemblyEmitContext.ChainEntry> entries = TakeLayers(depth);
		if (entries == null) {
			if (layerActive) {
				context.PopState();
				layerActive = false;
			}
			return true;
		}
		IndirectObject chain = BuildLayerChain(layerStack.Count, entries);
		if (chain == null) {
			return false;
		}
		// The chain is wrapped as a frame resource. A state is pushed only once per run of layered
		// segments, and the resource is set only when it differs from the current one, so
		// consecutive segments under the same clip share one state.
		Slot<IndirectObject> frame = context.WrapFrameWithLayout(chain);
		if (frame.IsNull()) {
			return false;
		}
		if (!ReferenceEquals(context.GetCurrentState().GetEntries().Value, frame.Value)) {
			if (!layerActive) {
				context.PushState();
				layerActive = true;
			}
			context.SetFontResource(frame);
		}
		return true;
	}

	/// <summary>
	/// Builds the chain for a list of clip entries. It reuses the last entry whose chain is already
	/// built and resolves only the entries after it. If no entry has a chain, the enclosing level
	/// in layerStack supplies the base chain; if that fails, the last entry is marked Failed so
	/// later calls return null at once.
	/// </summary>
	private IndirectObject BuildLayerChain(int level, List<AssemblyEmitContext.ChainEntry> entries) {
		IndirectObject chain = null;
		int index = entries.Count;
		while (index > 0) {
			index--;
			if (entries[index].Failed) {
				return null;
			}
			if (entries[index].Chain != null) {
				chain = entries[index].Chain;
				// index is moved past the cached entry, so only the entries after it are resolved.
				index++;
				break;
			}
		}
		if (chain == null && level > 0) {
			chain = BuildLayerChain(level - 1, layerStack[level - 1]);
			if (chain == null) {
				entries[entries.Count - 1].Failed = true;
				return null;
			}
		}
		if (index >= entries.Count) {
			return chain;
		}
		// The last entry's link resolves the remaining entries, from index on, on top of the base
		// chain.
		return entries[entries.Count - 1].Link.ResolveChain(chain, entries, index);
	}

	/// <summary>
	/// Returns the entry list of the range that contains depth, the one with the largest start not
	/// above it, and drops the earlier ranges. Null means no range applies or its list is empty.
	/// Example: with ranges at 3 and 9, depth 7 selects range 3 and depth 2 selects none.
	/// </summary>
	private List<AssemblyEmitContext.ChainEntry> TakeLayers(int depth) {
		int index = pendingLayers.BinarySearchKey(depth);
		if (index < 0) {
			index = ~index - 1;
			if (index < 0) {
				return null;
			}
		}
		List<AssemblyEmitContext.ChainEntry> entries = pendingLayers.ValueRef(index);
		if (index > 0) {
			pendingLayers.RemoveRange(0, index);
		}
		if (entries.Count > 0) {
			return entries;
		}
		return null;
	}

	// --------------------------------- SEGMENTS ----------------------------------

	protected override void VisitSegment(AtomBase segment) {
		// Segments without a painter draw nothing. Painters that are not plain shapes are
		// dispatched by element kind, and unknown kinds are ignored.
		if (segment._painter == null) {
			return;
		}
		OpcodeBase shape = segment._painter as OpcodeBase;
		if (shape == null) {
			switch (segment._painter.Holder()) {
				case ElementKind2.DefineButton:
				case ElementKind2.DefineButton2:
				case ElementKind2.ButtonNode:
					RenderButton(segment);
					return;
				case ElementKind2.DefineText:
				case ElementKind2.DefineText2:
					RenderText(segment);
					return;
				case ElementKind2.DefineSprite:
				case ElementKind2.SpriteNode:
					RenderSprite(segment);
					return;
				case ElementKind2.DefineEditText:
				case ElementKind2.EditTextNode:
					RenderEditText(segment);
					return;
				case ElementKind2.DefineMorphShape:
				case ElementKind2.DefineMorphShape2:
					RenderMorphShape(segment);
					return;
				default:
					return;
			}
		}
		// The shared context, inBlend and any pushed transform change only inside the try and are
		// put back in finally, whichever way the method exits.
		ResolutionScope savedContext = context;
		ObjectRecord record = null;
		BlendScope scope = default(BlendScope);
		bool savedInBlend = inBlend;
		bool pushed = false;
		AssemblyEmitContext.SlotKey slot = default(AssemblyEmitContext.SlotKey);
		BaseOperand operand = segment as BaseOperand;
		// A segment is a clip layer when its target carries a clip depth and its own depth does
		// not exceed that clip depth. Such a segment draws into a child context that becomes a
		// clip chain instead of page content.
		bool isClipLayer = operand != null && operand.Target.GetHasClipDepth() && !(operand._renderMode > operand.Height);
		try {
			// The context is told whether a layer state is currently pushed, and is told again in
			// finally once the saved context is back.
			context.SetIgnoreErrors(layerActive);
			if (!isClipLayer) {
				// An ordinary segment first gets the clip chain for its depth, then its placement
				// matrix, unless that matrix is absent or IsClipped is true. If the matrix cannot
				// be pushed, the segment is not drawn.
				if (!ApplyLayers(segment._renderMode)) {
					return;
				}
				if (segment._strokePaint != null && !segment._strokePaint.IsClipped()) {
					context.BeginTransform(out pushed, segment._strokePaint);
					if (!pushed) {
						return;
					}
				}
			}
			else {
				// TryFindSlot returns false when the shape already has a slot. A chain link stored
				// there is queued again instead of drawing the shape a second time.
				if (!context.TryFindSlot(shape, 0, out slot)) {
					AssemblyEmitContext.ChainLink existing = context.GetSlot(slot);
					if (existing != null) {
						AddPendingLayer(operand._renderMode, segment._strokePaint, existing, operand.Height);
						return;
					}
				}
				// A clip shape is drawn into a fresh child context with inBlend set, so its fills
				// resolve to the neutral fill.
				context = context.CreateChild();
				inBlend = true;
			}
			record = segment as ObjectRecord;
			// Blend modes and filters on the display record wrap the drawing. When Begin reports
			// the inverting blend, later fills also become the neutral fill.
			if (record != null && scope.Begin(ref context, record.Parent, record.Items, inBlend)) {
				inBlend = true;
			}
			// The shape's paths use integer points and the forward cache keyed by the shape's
			// index; fills are created with the segment's colour transform.
			RenderPaths<PathBuilder2, ColorSpaceBase, NumericSlotBase, PathBuilder2.PathSegment2, IntPair, IntPair>(shape.Index, 0, shape.Paths, segment._fillPaint, true, new LinePathSink(), ForwardMap, ref ForwardBucket, style => CreateFill(style, segment._fillPaint));
			if (!isClipLayer) {
				return;
			}
			// The child context becomes a chain link. It is stored in the parent context's slot so
			// later clips of the same shape can reuse it, and queued for the depths it clips.
			AssemblyEmitContext.ChainLink link = new AssemblyEmitContext.ChainLink(context);
			savedContext.SetSlot(slot, link);
			AddPendingLayer(operand._renderMode, segment._strokePaint, link, operand.Height);
		}
		finally {
			if (record != null) {
				// Blend and filter scopes are closed before the transform is popped; inside a
				// blend, the neutral fill is passed to EndFilters as the filter fill.
				scope.End(ref context, record.Parent, record.Items, inBlend ? defaults.NeutralFill : null, pushed);
			}
			if (pushed) {
				context.PopState();
			}
			inBlend = savedInBlend;
			context = savedContext;
			context.SetIgnoreWarnings(layerActive);
		}
	}

	/// <summary>
	/// Sprites are drawn only when visible and not hidden.
	/// </summary>
	private void RenderSprite(AtomBase segment) {
		DiffSet.ElementNode node = segment._painter as DiffSet.ElementNode;
		if (node == null || !node.Binding.IsVisible() || node.Binding.IsHidden()) {
			return;
		}
		RenderChild(segment, node);
	}

	/// <summary>
	/// Buttons are drawn only when their binding is visible.
	/// </summary>
	private void RenderButton(AtomBase segment) {
		DiffSet.LineNode node = segment._painter as DiffSet.LineNode;
		if (node == null || !node.LineBinding.IsVisible()) {
			return;
		}
		RenderChild(segment, node);
	}

	/// <summary>
	/// Shared walk for sprites and buttons. It applies clip layers, placement and colour transform,
	/// then walks the child's own display list. Colour transforms build up in ParentTransform,
	/// combined with the segment's own through ElementPairFactory, and the previous value is
	/// restored afterwards.
	/// </summary>
	private void RenderChild(AtomBase segment, DiffSet.NodeBase node) {
		ISystemSnapshot savedTransform = ParentTransform;
		ResolutionScope savedContext = context;
		ObjectRecord record = null;
		BlendScope scope = default(BlendScope);
		bool savedInBlend = inBlend;
		bool pushed = false;
		bool stacked = false;
		List<List<AssemblyEmitContext.ChainEntry>> savedStack = layerStack;
		BaseOperand operand = segment as BaseOperand;
		bool isClipLayer = operand != null && operand.Target.GetHasClipDepth() && !(operand._renderMode > operand.Height);
		try {
			context.SetIgnoreErrors(layerActive);
			if (!isClipLayer) {
				if (!ApplyLayers(segment._renderMode)) {
					return;
				}
				if (segment._strokePaint != null && !segment._strokePaint.IsClipped()) {
					context.BeginTransform(out pushed, segment._strokePaint);
					if (!pushed) {
						return;
					}
				}
				if (segment._fillPaint != null) {
					if (ParentTransform == null) {
						ParentTransform = segment._fillPaint;
					}
					else {
						ParentTransform = ElementPairFactory.CreateFor(ParentTransform, segment._fillPaint);
					}
				}
				// The entries ApplyLayers just used are pushed on layerStack, so clip chains built
				// inside the child start from them; the finally block removes them again.
				List<AssemblyEmitContext.ChainEntry> layers = TakeLayers(segment._renderMode);
				if (layers != null) {
					layerStack.Add(layers);
					stacked = true;
				}
			}
			else {
				context = context.CreateChild();
				inBlend = true;
				// A clipping sprite starts with an empty layerStack, so its contents do not build
				// on outer clips.
				layerStack = new List<List<AssemblyEmitContext.ChainEntry>>();
			}
			record = segment as ObjectRecord;
			if (record != null && scope.Begin(ref context, record.Parent, record.Items, inBlend)) {
				inBlend = true;
			}
			// Walks the child recursively; inner segments see the swapped context, ParentTransform
			// and layerStack.
			Walk(node.GetOwner());
			if (!isClipLayer) {
				return;
			}
			AssemblyEmitContext.ChainLink link = new AssemblyEmitContext.ChainLink(context);
			AddPendingLayer(operand._renderMode, segment._strokePaint, link, operand.Height);
		}
		finally {
			if (record != null) {
				scope.End(ref context, record.Parent, record.Items, inBlend ? defaults.NeutralFill : null, pushed);
			}
			if (stacked) {
				layerStack.RemoveAt(layerStack.Count - 1);
			}
			layerStack = savedStack;
			if (pushed) {
				context.PopState();
			}
			inBlend = savedInBlend;
			context = savedContext;
			ParentTransform = savedTransform;
			context.SetIgnoreWarnings(layerActive);
		}
	}

	/// <summary>
	/// Draws an editable text field. It sizes a layout frame inside the field bounds, lays the text
	/// out with a resolved font, then draws the fills asked for by IsMeasureDirty and IsEditable2
	/// and finally the text. A field with no text and neither flag set returns before any state
	/// changes.
	/// </summary>
	private void RenderEditText(AtomBase segment) {
		DiffSet.GroupNode node = segment._painter as DiffSet.GroupNode;
		if (node == null) {
			return;
		}
		RichTextElement text = node.GroupBinding;
		if (!text.IsVisible()) {
			return;
		}
		string content = text.GetPlainText();
		if (string.IsNullOrEmpty(content) && !text.IsEditable2() && !text.IsMeasureDirty()) {
			return;
		}
		bool aligned = text.GetAlignment() != TextAlign.Left;
		Rectangle2 bounds = text.GetRawBounds();
		double x = bounds.X;
		double y = bounds.Y;
		double width = bounds.Width;
		double height = bounds.Height;
		// marginX and marginY start in field units; on the non-markup branch they are rescaled
		// through the layout matrix along with width and height.
		double marginX = 40d;
		double marginY = 40d;
		ResolutionScope savedContext = context;
		ObjectRecord record = null;
		BlendScope scope = default(BlendScope);
		bool savedInBlend = inBlend;
		bool pushed = false;
		bool clipped = false;
		BaseOperand operand = segment as BaseOperand;
		bool isClipLayer = operand != null && operand.Target.GetHasClipDepth() && !(operand._renderMode > operand.Height);
		try {
			context.SetIgnoreErrors(layerActive);
			AffineMatrix3 layout = null;
			AffineMatrix3 matrix = null;
			if (!isClipLayer) {
				if (!ApplyLayers(segment._renderMode)) {
					return;
				}
				// With IsMarkupEnabled, the segment's own matrix is cloned and used directly.
				// Otherwise the field is measured in the space of the current base layer, which
				// needs the inverse of the active transform.
				if (text.IsMarkupEnabled()) {
					if (!aligned) {
						// A left-aligned field must be wider than both horizontal margins and
						// taller than one vertical margin, because its layout frame is width − 2 ×
						// marginX wide.
						if (width <= 2d * marginX || height <= marginY) {
							return;
						}
					}
					if (segment._strokePaint != null && !segment._strokePaint.IsClipped()) {
						matrix = segment._strokePaint as AffineMatrix3;
						matrix = matrix == null ? segment._strokePaint.GetBounds() : matrix.Clone();
					}
				}
				else {
					// The active transform is cloned and inverted so base-layer coordinates can be
					// mapped back; when IsRotated reports false for it, the field is not drawn.
					AffineMatrix3 active = context.GetActiveTransform();
					if (active != null) {
						if (active.IsClipped()) {
							active = null;
						}
						else {
							if (!active.IsRotated()) {
								return;
							}
							active = active.Clone();
							active.Invert();
						}
					}
					// matrix combines the inverted active transform with the base layer. layout
					// also applies the segment's placement, and it is what field size, margins and
					// font size are measured through.
					matrix = context.GetCurrentState().GetBaseLayer();
					if (matrix.IsClipped()) {
						matrix = active;
					}
					else if (active != null) {
						matrix = new AffineMatrix3(active, matrix);
					}
					else {
						matrix = matrix.Clone();
					}
					layout = matrix;
					if (segment._strokePaint != null && !segment._strokePaint.IsClipped()) {
						if (matrix != null) {
							layout = new AffineMatrix3(matrix, segment._strokePaint);
						}
						else {
							layout = segment._strokePaint as AffineMatrix3;
							if (layout == null) {
								layout = segment._strokePaint.GetBounds();
							}
						}
					}
					if (layout != null) {
						if (!layout.IsRotated()) {
							return;
						}
						if (matrix != null) {
							matrix.TransformPoint(x, y, out x, out y);
						}
						// The placement's offsets are added to the origin. When GetWidth or
						// GetHeight has the larger magnitude, GetTop goes to x and GetLeft to y,
						// with signs taken from width and height; otherwise GetLeft goes to x and
						// GetTop to y, with signs from GetRight and GetBottom.
						if (segment._strokePaint != null) {
							ILayoutMetrics placement = segment._strokePaint;
							if (Math.Max(Math.Abs(placement.GetWidth()), Math.Abs(placement.GetHeight())) > Math.Max(Math.Abs(placement.GetRight()), Math.Abs(placement.GetBottom()))) {
								if (placement.GetWidth() < 0d) {
									x -= placement.GetTop();
								}
								else {
									x += placement.GetTop();
								}
								if (placement.GetHeight() < 0d) {
									y -= placement.GetLeft();
								}
								else {
									y += placement.GetLeft();
								}
							}
							else {
								if (placement.GetRight() < 0d) {
									x -= placement.GetLeft();
								}
								else {
									x += placement.GetLeft();
								}
								if (placement.GetBottom() < 0d) {
									y -= placement.GetTop();
								}
								else {
									y += placement.GetTop();
								}
							}
						}
						double left;
						double top;
						// GetBounds maps the field size and the margins through layout, replacing
						// width, height, marginX and marginY with their measured sizes; left and
						// top are discarded.
						layout.GetBounds(0d, 0d, width, height, out left, out top, out width, out height);
						layout.GetBounds(0d, 0d, marginX, marginY, out left, out top, out marginX, out marginY);
					}
					if (!aligned && (width <= 2d * marginX || height <= marginY)) {
						return;
					}
				}
			}
			else {
				// A clipping field applies the same size rule, then draws into a child context.
				if (!aligned) {
					if (width <= 2d * marginX || height <= marginY) {
						return;
					}
				}
				context = context.CreateChild();
				inBlend = true;
			}
			Expression2.FontObject format = text.GetFormat();
			double fontSize = 0d;
			Slot<FontObject> font = default(Slot<FontObject>);
			XRect2 measured = null;
			string rendered = null;
			if (!string.IsNullOrEmpty(content)) {
				string family = format.GetCaption();
				bool bold = format.GetIsBold().GetValueOrDefault(false);
				bool italic = format.GetIsItalic().GetValueOrDefault(false);
				// A missing or non-positive font size falls back to 240.
				if (!format.GetFontSize().HasValue) {
					fontSize = 240d;
				}
				else {
					fontSize = format.GetFontSize().Value;
					if (fontSize <= 0d) {
						fontSize = 240d;
					}
				}
				// In raw mode the text itself may override family, size, bold and italic.
				if (text.IsRawMode()) {
					text.ExtractFontInfo(ref family, ref fontSize, ref bold, ref italic);
				}
				if (layout != null) {
					double ignored;
					// Only the vertical component of the transformed size vector is kept as the
					// font size.
					layout.TransformVector(fontSize, fontSize, out ignored, out fontSize);
				}
				if (!NumericHelper.IsNearZero(fontSize)) {
					byte weight;
					// The weight value comes from the markup's Mode byte, or 255 when there is no
					// markup.
					if (text.GetMarkup() != null) {
						weight = text.GetMarkup().Mode;
					}
					else {
						weight = 255;
					}
					font = context.ResolveFontFamily(family, weight, ref bold, ref italic);
				}
				if (!font.IsNull()) {
					double spacing = 0d;
					TextStyle3 style = new TextStyle3();
					style.CharacterUsage = UsageLevel.Dynamic;
					style.Size = fontSize;
					if (bold) {
						style.Bold = true;
					}
					if (italic) {
						style.Italic = true;
					}
					if (format.GetIsUnderlined().HasValue) {
						style.Underline = format.GetIsUnderlined().Value;
					}
					if (format.GetMarginLeft().HasValue) {
						style.ParagraphIndent = format.GetMarginLeft().Value;
					}
					if (format.GetMarginRight().HasValue) {
						style.FirstLineIndent = format.GetMarginRight().Value;
					}
					if (format.GetSpacing().HasValue) {
						style.CharacterSpacing = format.GetSpacing().Value;
					}
					if (format.GetPadding().HasValue) {
						style.LineSpacing = spacing = format.GetPadding().Value;
					}
					double baseline;
					// A numeric entry read from the resolved font sets the baseline offset,
					// converted to int by Convert.ToInt32.
					if (context.TryParseNumber(font.Value, ManifestStrings.ResolveString(-42065447), out baseline)) {
						style.BaselineOffset = Convert.ToInt32(baseline);
					}
					// Right and centre paragraph alignment set horizontal positioning to 1 and
					// 0.5. Justify sets a horizontal scale of 1 only for left-aligned or
					// line-breakable fields.
					if (text.GetFontFamilyOverride().HasValue) {
						switch (text.GetFontFamilyOverride().Value) {
							case ParagraphAlign.Right:
								style.HorizontalPositioning = 1d;
								break;
							case ParagraphAlign.Center:
								style.HorizontalPositioning = 0.5;
								break;
							case ParagraphAlign.Justify:
								if (!aligned || text.IsLineBreakable()) {
									style.HorizontalScale = 1d;
								}
								break;
						}
					}
					PointD2 origin = new PointD2();
					// Outside raw mode, a spacing in (0, 40] is ignored and the origin sits at
					// −marginY. In every other case the spacing is added, giving spacing −
					// marginY.
					origin.Y = !text.IsRawMode() && spacing > 0d && spacing <= 40d ? -marginY : spacing - marginY;
					XRect2 frame = new XRect2();
					measured = new XRect2();
					double frameWidth;
					double frameHeight;
					if (!aligned) {
						frameWidth = width;
						frameHeight = height;
					}
					else {
						// Aligned fields get a frame at least 1024 × fontSize tall, and also that
						// wide unless the field is line-breakable.
						frameWidth = text.IsLineBreakable() ? width : Math.Max(width, 1024d * fontSize);
						frameHeight = Math.Max(height, 1024d * fontSize);
					}
					string overflow;
					// Left-aligned fields, line-breakable fields, and justified fields with zero
					// horizontal positioning are laid out once from the left margin.
					if (!aligned || text.IsLineBreakable() || style.HorizontalPositioning == 0d && text.GetAlignment() == TextAlign.Justify) {
						origin.X = marginX;
						frame.SetBounds(marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
						rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
					}
					else {
						switch (text.GetAlignment()) {
							// Right alignment lays out once to measure. Unless positioning is
							// already 1, it lays out again in a frame exactly as wide as the
							// measured text plus margins, pinned to the right edge: width 1000,
							// margins 40 and measured 300 give frameWidth 380 and origin x 1000 −
							// 380 + 40 = 660.
							case TextAlign.Right:
								origin.X = width - frameWidth + marginX;
								frame.SetBounds(width - frameWidth + marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
								rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
								if (overflow != null) {
									return;
								}
								if (style.HorizontalPositioning != 1d) {
									frameWidth = measured.Width + 2d * marginX;
									origin.X = width - frameWidth + marginX;
									frame.SetBounds(width - frameWidth + marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
									rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
								}
								break;
							case TextAlign.Center:
								// Centre alignment uses the same two passes and centres the second
								// frame; with the same numbers, origin x is (1000 − 380) / 2 + 40
								// = 350.
								origin.X = (width - frameWidth) / 2d + marginX;
								frame.SetBounds((width - frameWidth) / 2d + marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
								rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
								if (overflow != null) {
									return;
								}
								frameWidth = measured.Width + 2d * marginX;
								origin.X = (width - frameWidth) / 2d + marginX;
								frame.SetBounds((width - frameWidth) / 2d + marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
								rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
								break;
							default:
								origin.X = marginX;
								frame.SetBounds(marginX, -frameHeight, frameWidth - 2d * marginX, frameHeight + spacing);
								rendered = font.Value.Layout(content, origin, frame, style, format.GetMarginTop().GetValueOrDefault(0d), measured, out overflow);
								break;
						}
					}
					// Any overflow reported by the layout cancels drawing of the whole field.
					if (overflow != null) {
						return;
					}
				}
			}
			// A field that produced no text and needs no fills stops here.
			if (!text.IsEditable2() && !text.IsMeasureDirty() && string.IsNullOrEmpty(rendered)) {
				return;
			}
			if (!isClipLayer) {
				// The text matrix flips the y axis and translates to x, y.
				if (matrix == null) {
					matrix = new AffineMatrix3(1d, 0d, 0d, -1d, x, y);
				}
				else {
					// A markup matrix is translated by the origin, while the measuring matrix is
					// inverted back and given the origin as its offset; both then get the y flip.
					if (text.IsMarkupEnabled()) {
						matrix.Translate(x, y);
					}
					else {
						matrix.Invert();
						matrix.SetOffset(x, y);
					}
					matrix.Scale(1, -1);
				}
				context.BeginTransform(out pushed, matrix);
				if (!pushed) {
					return;
				}
			}
			else if (!context.ApplyTransform(new AffineMatrix3(1d, 0d, 0d, -1d, x, y))) {
				return;
			}
			record = segment as ObjectRecord;
			if (record != null && scope.Begin(ref context, record.Parent, record.Items, inBlend)) {
				inBlend = true;
			}
			if (text.IsEditable2() || text.IsMeasureDirty()) {
				// For aligned fields the fill box fits the measured text plus margins; otherwise
				// it covers the whole field, spanning y from 0 to −height.
				Rectangle2 box = measured != null && aligned ? new Rectangle2(measured.Left - marginX, measured.Bottom - marginY, measured.Width + 2d * marginX, measured.Height + 2d * marginY) : new Rectangle2(0d, -height, width, height);
				if (text.IsMeasureDirty()) {
					context.ApplyClipRegion(text.GetForeground(), box, ref clipped);
				}
				if (text.IsEditable2()) {
					context.ApplyShading(new AxisOptions(text.GetBackground(), 0d), box, ref clipped);
				}
			}
			if (string.IsNullOrEmpty(rendered)) {
				return;
			}
			double measuredWidth = measured.Width;
			double measuredHeight = measured.Height;
			// Text bounds are passed only when the measured box has a positive size.
			Rectangle2 textBounds = measuredWidth <= 0d || measuredHeight <= 0d ? null : new Rectangle2(measured.Left, measured.Bottom, measuredWidth, measuredHeight);
			Color32? color = format.GetColor();
			// The text colour is the format colour, or black when unset, passed through the
			// segment's colour transform.
			context.DrawAnnotation(ApplyTransform(segment._fillPaint, color.GetValueOrDefault(Color32.Black())), font, fontSize, rendered, textBounds, ref clipped);
			if (!isClipLayer) {
				return;
			}
			AddPendingLayer(operand._renderMode, segment._strokePaint, new AssemblyEmitContext.ChainLink(context), operand.Height);
		}
		finally {
			if (clipped) {
				context.PopState();
			}
			if (record != null) {
				scope.End(ref context, record.Parent, record.Items, inBlend ? defaults.NeutralFill : null, pushed);
			}
			if (pushed) {
				context.PopState();
			}
			inBlend = savedInBlend;
			context = savedContext;
			context.SetIgnoreWarnings(layerActive);
		}
	}

	/// <summary>
	/// Draws static text by walking its runs. A run may set the x or y offset, a font with size,
	/// and a colour. Each glyph index is drawn as that font's glyph shape under a matrix scaled to
	/// the run size, and the pen then advances by the glyph's width.
	/// </summary>
	private void RenderText(AtomBase segment) {
		MappingNodeBase shape = segment._painter as MappingNodeBase;
		if (shape == null) {
			return;
		}
		Color32 textColor = default(Color32);
		IdentityBase cachedFill = null;
		// Glyph fill resolver: the neutral fill inside a blend, CreateFill for non-default styles,
		// and for the default style the current run colour, cached until a run changes colour.
		StyleResolver resolver = style => {
			if (inBlend) {
				return defaults.NeutralFill;
			}
			if (!ReferenceEquals(style, ColorSpaceBase.Default)) {
				return CreateFill(style, segment._fillPaint);
			}
			if (cachedFill != null) {
				return cachedFill;
			}
			return cachedFill = new BoundKey(ApplyTransform(segment._fillPaint, textColor));
		};
		ResolutionScope savedContext = context;
		ObjectRecord record = null;
		BlendScope scope = default(BlendScope);
		bool savedInBlend = inBlend;
		bool pushed = false;
		AssemblyEmitContext.SlotKey slot = default(AssemblyEmitContext.SlotKey);
		BaseOperand operand = segment as BaseOperand;
		bool isClipLayer = operand != null && operand.Target.GetHasClipDepth() && !(operand._renderMode > operand.Height);
		try {
			context.SetIgnoreErrors(layerActive);
			AffineMatrix3 matrix;
			if (!isClipLayer) {
				if (!ApplyLayers(segment._renderMode)) {
					return;
				}
				// Without a placement the text's own matrix is pushed; with one, the two are
				// combined before pushing.
				if (segment._strokePaint == null || segment._strokePaint.IsClipped()) {
					if (!shape.style.IsClipped()) {
						context.BeginTransform(out pushed, shape.style);
						if (!pushed) {
							return;
						}
					}
				}
				else {
					matrix = new AffineMatrix3(segment._strokePaint, ref shape.style);
					if (!matrix.IsClipped()) {
						context.BeginTransform(out pushed, matrix);
						if (!pushed) {
							return;
						}
					}
				}
			}
			else {
				// Clip text reuses a stored chain link for the same shape, as clip shapes do.
				if (!context.TryFindSlot(shape, 0, out slot)) {
					AssemblyEmitContext.ChainLink existing = context.GetSlot(slot);
					if (existing != null) {
						AddPendingLayer(operand._renderMode, segment._strokePaint, existing, operand.Height);
						return;
					}
				}
				context = context.CreateChild();
				inBlend = true;
			}
			record = segment as ObjectRecord;
			if (record != null && scope.Begin(ref context, record.Parent, record.Items, inBlend)) {
				inBlend = true;
			}
			matrix = new AffineMatrix3();
			LayerBase font = null;
			double scale = 0d;
			foreach (TextRun run in shape.segments) {
				if (run.Owner.HasYFlag()) {
					matrix.OffsetY = run.Metrics.Second;
				}
				if (run.Owner.HasXFlag()) {
					matrix.OffsetX = run.Metrics.First;
				}
				if (run.Owner.HasFontFlag()) {
					font = run.Content;
					if (font != null) {
						ElementKind2 kind = font.Kind();
						if (kind == ElementKind2.DefineFont || kind == ElementKind2.DefineFont2) {
							// The size divisor depends on the font kind: the two listed kinds
							// divide the run size by 1024, and all others by 20480.
							scale = run.Count / 1024d;
						}
						else {
							scale = run.Count / 20480d;
						}
					}
				}
				// Without a usable font or scale the glyphs are not drawn, but their widths still
				// advance the pen.
				if (font == null || scale == 0d) {
					for (int index = 0; index < run.Glyphs.Length; index++) {
						matrix.OffsetX += run.Glyphs[index].Width;
					}
				}
				else {
					matrix.M11 = scale;
					matrix.M22 = scale;
					// A colour change clears the cached fill, so the resolver builds one for the
					// new colour.
					if (run.Owner.HasColorFlag()) {
						if (cachedFill == null) {
							textColor = run.Layout;
						}
						else if (textColor != run.Layout) {
							cachedFill = null;
							textColor = run.Layout;
						}
					}
					for (int index = 0; index < run.Glyphs.Length; index++) {
						uint glyph = run.Glyphs[index].CharIndex;
						// Glyph indices beyond the font's shape list are skipped but still advance
						// by their width.
						if (glyph < font.ChildLists.Length) {
							bool glyphPushed = false;
							try {
								context.BeginTransform(out glyphPushed, matrix);
								if (glyphPushed) {
									// Glyph shapes are drawn with fillShapes false, so RenderPaths
									// uses ApplyTextClip instead of ApplyTextRun.
									RenderPaths(font.ChildLists[(int)glyph], segment._fillPaint, false, resolver);
								}
							}
							finally {
								if (glyphPushed) {
									context.PopState();
								}
							}
						}
						matrix.OffsetX += run.Glyphs[index].Width;
					}
				}
			}
			if (!isClipLayer) {
				return;
			}
			AssemblyEmitContext.ChainLink link = new AssemblyEmitContext.ChainLink(context);
			savedContext.SetSlot(slot, link);
			AddPendingLayer(operand._renderMode, segment._strokePaint, link, operand.Height);
		}
		finally {
			if (record != null) {
				scope.End(ref context, record.Parent, record.Items, inBlend ? defaults.NeutralFill : null, pushed);
			}
			if (pushed) {
				context.PopState();
			}
			inBlend = savedInBlend;
			context = savedContext;
			context.SetIgnoreWarnings(layerActive);
		}
	}

	/// <summary>
	/// Draws a morph shape at the segment's ratio, interpolating each point between the start and
	/// end shapes through CurvePathSink. Clip layers, placement and blend handling are the same as
	/// for ordinary shapes.
	/// </summary>
	private void RenderMorphShape(AtomBase segment) {
		GeometricShape shape = segment._painter as GeometricShape;
		if (shape == null) {
			return;
		}
		ResolutionScope savedContext = context;
		ObjectRecord record = null;
		BlendScope scope = default(BlendScope);
		bool savedInBlend = inBlend;
		bool pushed = false;
		AssemblyEmitContext.SlotKey slot = default(AssemblyEmitContext.SlotKey);
		BaseOperand operand = segment as BaseOperand;
		bool isClipLayer = operand != null && operand.Target.GetHasClipDepth() && !(operand._renderMode > operand.Height);
		try {
			context.SetIgnoreErrors(layerActive);
			if (!isClipLayer) {
				if (!ApplyLayers(segment._renderMode)) {
					return;
				}
				if (segment._strokePaint != null && !segment._strokePaint.IsClipped()) {
					context.BeginTransform(out pushed, segment._strokePaint);
					if (!pushed) {
						return;
					}
				}
			}
			else {
				if (!context.TryFindSlot(shape, 0, out slot)) {
					AssemblyEmitContext.ChainLink existing = context.GetSlot(slot);
					if (existing != null) {
						AddPendingLayer(operand._renderMode, segment._strokePaint, existing, operand.Height);
						return;
					}
				}
				context = context.CreateChild();
				inBlend = true;
			}
			record = segment as ObjectRecord;
			if (record != null && scope.Begin(ref context, record.Parent, record.Items, inBlend)) {
				inBlend = true;
			}
			ushort ratio = segment.GetPaintIndex();
			// Morph shapes use the reverse cache, kept apart from plain shapes, and the ratio is
			// also passed on for the fill and line styles.
			RenderPaths<ConnectorPath, ItemAccessBase, ValueNode2, ConnectorPath.SegmentBase, ColorSpacePair, EndpointPair2>(shape.Index, ratio, shape.Segments, segment._fillPaint, true, new CurvePathSink(ratio), ReverseMap, ref ReverseBucket, style => CreateFill(style, segment._fillPaint));
			if (!isClipLayer) {
				return;
			}
			AssemblyEmitContext.ChainLink link = new AssemblyEmitContext.ChainLink(context);
			savedContext.SetSlot(slot, link);
			AddPendingLayer(operand._renderMode, segment._strokePaint, link, operand.Height);
		}
		finally {
			if (record != null) {
				scope.End(ref context, record.Parent, record.Items, inBlend ? defaults.NeutralFill : null, pushed);
			}
			if (pushed) {
				context.PopState();
			}
			inBlend = savedInBlend;
			context = savedContext;
			context.SetIgnoreWarnings(layerActive);
		}
	}

	// --------------------------------- PATHS ----------------------------------

	private void RenderPaths(List<PathBuilder2> paths, ISystemSnapshot colorTransform, bool fillShapes, StyleResolver resolver) {
		// Variant for path lists such as glyphs and change-set groups. A null cache makes the
		// generic method sequence the paths again on every call.
		RenderPaths<PathBuilder2, ColorSpaceBase, NumericSlotBase, PathBuilder2.PathSegment2, IntPair, IntPair>(0, 0, paths, colorTransform, fillShapes, new LinePathSink(), null, ref ForwardBucket, resolver);
	}

	/// <summary>
	/// Draws a list of paths. ResultSequence splits them into single stroked paths and fill edge
	/// chains; strokes go to StrokePath, and each fill chain is replayed into the sink and filled
	/// with the resolver's fill. Styles that resolve to null are skipped.
	/// </summary>
	private void RenderPaths<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ushort shapeIndex, ushort ratio, List<PathT> paths, ISystemSnapshot colorTransform, bool fillShapes, PathSink<PointT, PointFT> sink, ParallelKeyValueList<ScriptDocument, SortedDictionary<ushort, List<PathProcessor.ResultItem>>> cache, ref SortedDictionary<ushort, List<PathProcessor.ResultItem>> bucket, StyleResolver resolver)
		where PathT : class, IPathFigure<FillStyleT, LineStyleT, EdgeT, PointT>
		where FillStyleT : class, IPaintable
		where LineStyleT : class, IGlyphLookup
		where EdgeT : class, IEndpointProvider<PointT>
		where PointT : struct
		where PointFT : struct {
		// A point type with no registered comparer cannot be checked for closed strokes, so it is
		// rejected.
		IEqualityComparer<PointT> comparer = ReferenceComparerCache<PointT>.GetComparer();
		if (comparer == null) {
			throw new NotSupportedException(ManifestStrings.ResolveString(-42064342));
		}
		bool pushed = false;
		// One ViewCursor collects the geometry of every fill and stroke in turn, and Reset clears
		// it before each.
		ViewCursor cursor = new ViewCursor(defaults, bitmapOptions);
		sink.SetTransform(cursor);
		try {
			context.SetIgnoreErrors(layerActive);
			if (cache == null) {
				foreach (PathProcessor.ResultItem item in new PathProcessor.ResultSequence<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(paths, PathProcessor.SequenceMode.Default)) {
					PathProcessor.SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT> single = item as PathProcessor.SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
					if (single != null) {
						StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, single.GetItem(), colorTransform, cursor, ref pushed, comparer);
					}
					else {
						PathProcessor.EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> chain = (PathProcessor.EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>)item;
						IdentityBase fill = resolver(chain.GetSource2().GetChild(ratio));
						if (fill != null) {
							cursor.Reset();
							chain.Replay(sink);
							// A state pushed for an earlier fill is kept only if this fill is also
							// a BoundKey with alpha (R) below 255; any other fill pops it first.
							if (pushed) {
								BoundKey solid = fill as BoundKey;
								if (solid == null || solid.GetInner().R >= 255) {
									context.PopState();
									pushed = false;
								}
							}
							if (fillShapes) {
								context.ApplyTextRun(fill, cursor, ref pushed);
							}
							else {
								context.ApplyTextClip(fill, cursor, ref pushed);
							}
						}
					}
				}
				return;
			}
			List<PathProcessor.ResultItem> items;
			// With a cache, the items for this shape index are built once per document: fill
			// chains are replayed into PathRecorders and trimmed, so later renders replay the
			// recording instead of sequencing the paths again. The bucket is added to the cache
			// under CurrentKey when it is first created.
			if (bucket == null || !bucket.TryGetValue(shapeIndex, out items)) {
				items = new List<PathProcessor.ResultItem>();
				foreach (PathProcessor.ResultItem item in new PathProcessor.ResultSequence<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(paths, PathProcessor.SequenceMode.Default)) {
					PathProcessor.EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> chain = item as PathProcessor.EdgeChain<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>;
					if (chain == null) {
						items.Add(item);
					}
					else {
						PathProcessor.PathRecorder<PointT, PointFT> recorder = new PathProcessor.PathRecorder<PointT, PointFT>(chain.GetSource2());
						chain.Replay(recorder);
						recorder.Trim();
						items.Add(recorder);
					}
				}
				items.TrimExcess();
				if (bucket == null) {
					bucket = new SortedDictionary<ushort, List<PathProcessor.ResultItem>>();
					cache.Append(CurrentKey, bucket);
				}
				bucket.Add(shapeIndex, items);
			}
			foreach (PathProcessor.ResultItem item in items) {
				PathProcessor.SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT> single = item as PathProcessor.SingleShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
				if (single != null) {
					StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, single.GetItem(), colorTransform, cursor, ref pushed, comparer);
				}
				else {
					PathProcessor.PathRecorder<PointT, PointFT> recorder = (PathProcessor.PathRecorder<PointT, PointFT>)item;
					IdentityBase fill = resolver(recorder.GetSource().GetChild(ratio));
					if (fill != null) {
						cursor.Reset();
						recorder.Replay(sink);
						if (pushed) {
							BoundKey solid = fill as BoundKey;
							if (solid == null || solid.GetInner().R >= 255) {
								context.PopState();
								pushed = false;
							}
						}
						if (fillShapes) {
							context.ApplyTextRun(fill, cursor, ref pushed);
						}
						else {
							context.ApplyTextClip(fill, cursor, ref pushed);
						}
					}
				}
			}
		}
		finally {
			if (pushed) {
				context.PopState();
			}
			context.SetIgnoreWarnings(layerActive);
		}
	}

	/// <summary>
	/// Strokes one path: converts its edges at the given ratio into cursor commands, then draws it
	/// as a closed or open outline. Paths with no line style, or whose stroke cannot be built, are
	/// skipped.
	/// </summary>
	private void StrokePath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ushort ratio, PathT path, ISystemSnapshot colorTransform, ViewCursor cursor, ref bool pushed, IEqualityComparer<PointT> comparer)
		where PathT : class, IPathFigure<FillStyleT, LineStyleT, EdgeT, PointT>
		where FillStyleT : class, IPaintable
		where LineStyleT : class, IGlyphLookup
		where EdgeT : class, IEndpointProvider<PointT>
		where PointT : struct
		where PointFT : struct {
		if (path.Style.Third == null) {
			return;
		}
		bool open;
		AxisOptions stroke = CreateStroke(path.Style.Third.GetGlyph(ratio), colorTransform, out open);
		if (stroke == null) {
			return;
		}
		PointT previous = path.StartPoint;
		PointD start = path.GetSegmentAt(ratio);
		cursor.Reset();
		foreach (EdgeT edge in path.Edges) {
			PointD end = edge.GetPoint(ratio);
			// A move to the start point is issued before the first edge.
			if (cursor.GetBuilder().GetCount() <= 0) {
				cursor.MoveTo(start);
			}
			if (edge.HasEndpoint()) {
				cursor.LineTo(end);
			}
			else {
				// A curved edge is a quadratic curve, raised to a cubic by placing the two control
				// points at (start + 2 × control) / 3 and (end + 2 × control) / 3.
				PointD control = ((IValueConverter<PointT, PointFT>)edge).Convert(ratio, previous);
				cursor.CurveTo(new PointD((start.X + control.X * 2d) / 3d, (start.Y + control.Y * 2d) / 3d), new PointD((end.X + control.X * 2d) / 3d, (end.Y + control.Y * 2d) / 3d), end);
			}
			start = end;
			previous = edge.EndPoint;
		}
		if (pushed) {
			BoundKey solid = stroke.GetScale() as BoundKey;
			if (solid == null || solid.GetInner().R >= 255) {
				context.PopState();
				pushed = false;
			}
		}
		// Only a path whose last end point equals its start, and whose style does not request
		// no-close, is drawn with ApplyShadingClip; every other path uses ApplyShadingBounds.
		if (!open && comparer.Equals(previous, path.StartPoint)) {
			context.ApplyShadingClip(stroke, cursor, ref pushed);
			return;
		}
		context.ApplyShadingBounds(stroke, cursor, ref pushed);
	}

	// --------------------------------- FILLS ----------------------------------

	private IdentityBase CreateFill(IHierarchyNode style, ISystemSnapshot colorTransform) {
		// Inside a blend every fill becomes the neutral fill. Solid styles become a transformed
		// colour, gradient kinds a pattern, and bitmap kinds a tiled or plain image fill; unknown
		// kinds give null, which callers treat as no fill.
		if (inBlend) {
			return defaults.NeutralFill;
		}
		switch (style.GetPaintKind()) {
			case global::PaintKind.Solid:
				return new BoundKey(ApplyTransform(colorTransform, ((IRenderableItem)style).GetBrush()));
			case global::PaintKind.LinearGradient:
				return CreateGradientFill((IShading)style, colorTransform);
			case global::PaintKind.RadialGradient:
				return CreateGradientFill((IGradientSpec)style, colorTransform);
			case global::PaintKind.FocalGradient:
				return CreateGradientFill((IWeightedNode)style, colorTransform);
			case global::PaintKind.AntiAliasedBitmapTile:
			case global::PaintKind.AliasedBitmapTile:
				return CreateTiledFill((IGraphicsNode)style, colorTransform);
			case global::PaintKind.AntiAliasedBitmap:
			case global::PaintKind.AliasedBitmap:
				return CreateBitmapFill((IGraphicsNode)style, colorTransform);
			default:
				return null;
		}
	}

	/// <summary>
	/// A plain bitmap fill binds the image slot to the style's matrix; a missing bitmap gives null.
	/// </summary>
	private IdentityBase CreateBitmapFill(IGraphicsNode node, ISystemSnapshot colorTransform) {
		if (node.GetOutline() == null) {
			return null;
		}
		// Requested with resolved false, so a cached slot counts even before it carries a value.
		Slot<SourcePair> image = CreateImage(node.GetOutline(), colorTransform, false);
		if (image.IsNull()) {
			return null;
		}
		return new ViewportBinding(image, node.GetStyle());
	}

	/// <summary>
	/// Tiled fills are cached by node, combined matrix and colour transform. The matrix is the base
	/// layer alone, or combined with the style's matrix, and IsRotated must report true or no fill
	/// is made.
	/// </summary>
	private IdentityBase CreateTiledFill(IGraphicsNode node, ISystemSnapshot colorTransform) {
		if (node.GetOutline() == null) {
			return null;
		}
		AffineMatrix3 matrix;
		if (node.GetStyle() == null) {
			if (!context.GetCurrentState().GetBaseLayer().IsRotated()) {
				return null;
			}
			matrix = context.GetCurrentState().GetBaseLayer().Clone();
		}
		else {
			matrix = new AffineMatrix3(context.GetCurrentState().GetBaseLayer(), node.GetStyle());
			if (!matrix.IsRotated()) {
				return null;
			}
		}
		AssemblyEmitContext.MemberKey key;
		// TryFindMatch returning false means an entry exists. GetOrCreateEntry returns it, and
		// only a null answer falls through to building new patterns.
		if (!context.TryFindMatch(node, matrix, BuildPlacement(colorTransform), out key)) {
			ProviderAdapter existing = context.GetOrCreateEntry(key);
			if (existing != null) {
				return existing;
			}
		}
		// The image is requested resolved, because its objects are needed now to build the
		// patterns.
		SourcePair pair = CreateImage(node.GetOutline(), colorTransform, true).Value;
		if (pair == null) {
			return null;
		}
		StreamObject image = CreatePattern(pair.GetFirst(), matrix);
		if (image == null) {
			return null;
		}
		StreamObject mask = null;
		if (pair.GetSecond() != null) {
			// The mask pattern uses the style's matrix alone, while the colour pattern uses the
			// combined matrix.
			mask = CreatePattern(pair.GetSecond(), node.GetStyle());
			if (mask == null) {
				return null;
			}
		}
		return context.AddEntry(key, new ItemPair(image, mask));
	}

	/// <summary>
	/// Gradient fills use the same matrix and cache rules as tiled fills, then build a colour
	/// shading and an optional alpha shading through CreateGradientFunctions. A gradient that
	/// reduces to a single fill returns that fill instead of a pattern.
	/// </summary>
	private IdentityBase CreateGradientFill(IDocumentNode node, ISystemSnapshot colorTransform) {
		AffineMatrix3 matrix;
		if (node.GetStyle() == null) {
			if (!context.GetCurrentState().GetBaseLayer().IsRotated()) {
				return null;
			}
			matrix = context.GetCurrentState().GetBaseLayer().Clone();
		}
		else {
			matrix = new AffineMatrix3(context.GetCurrentState().GetBaseLayer(), node.GetStyle());
			if (!matrix.IsRotated()) {
				return null;
			}
		}
		AssemblyEmitContext.MemberKey key;
		// found is also passed on to CreateGradientFunctions.
		bool found = context.TryFindMatch(node, matrix, BuildPlacement(colorTransform), out key);
		if (!found) {
			ProviderAdapter existing = context.GetOrCreateEntry(key);
			if (existing != null) {
				return existing;
			}
		}
		IdentityBase solid;
		DictAtom colorShading;
		DictAtom alphaShading;
		CreateGradientFunctions(node.GetChildren(), colorTransform, found, key.ToMethodKey(), out solid, out colorShading, out alphaShading);
		if (solid != null) {
			return solid;
		}
		if (colorShading == null) {
			return null;
		}
		// The colour pattern object comes from FindFont; a missing object or content dictionary
		// gives no fill.
		IndirectObject pattern = context.FindFont(ManifestStrings.ResolveString(-42064090));
		if (pattern == null) {
			return null;
		}
		DictAtom patternDict = pattern.Content as DictAtom;
		if (patternDict == null) {
			return null;
		}
		IndirectObject maskPattern = null;
		DictAtom maskDict = null;
		if (alphaShading != null) {
			maskPattern = context.FindFont(ManifestStrings.ResolveString(-42064090));
			maskDict = maskPattern.Content as DictAtom;
			if (maskDict == null) {
				return null;
			}
		}
		ArrayAtom values;
		// The pattern matrix is written, unless IsClipped is true, as M11, M12, M21, M22, OffsetX,
		// OffsetY.
		if (!matrix.IsClipped()) {
			values = new ArrayAtom();
			values.Append(matrix.M11);
			values.Append(matrix.M12);
			values.Append(matrix.M21);
			values.Append(matrix.M22);
			values.Append(matrix.OffsetX);
			values.Append(matrix.OffsetY);
			patternDict[ManifestStrings.ResolveString(-42045357)] = values;
		}
		// The alpha pattern's matrix is written only when the style has one, taken from the
		// style's own six components in the order shown.
		if (maskDict != null && node.GetStyle() != null) {
			ILayoutMetrics style = node.GetStyle();
			values = new ArrayAtom();
			values.Append(style.GetRight());
			values.Append(style.GetWidth());
			values.Append(style.GetHeight());
			values.Append(style.GetBottom());
			values.Append(style.GetLeft());
			values.Append(style.GetTop());
			maskDict[ManifestStrings.ResolveString(-42045357)] = values;
		}
		patternDict[ManifestStrings.ResolveString(-42064112)] = colorShading;
		if (maskDict != null) {
			maskDict[ManifestStrings.ResolveString(-42064112)] = alphaShading;
		}
		ArrayAtom coords;
		ArrayAtom extend;
		// Each kind writes a type number and a coordinate array into both shadings. Linear
		// gradients use type 2 with four fixed coordinates; radial ones use type 3 with six
		// coordinates and an extend array of 1 and 0. The focal kind puts focal weight × 16384 as
		// the fourth coordinate, so a weight of 0.5 gives 8192.
		switch (node.GetPaintKind()) {
			case global::PaintKind.LinearGradient:
				coords = new ArrayAtom();
				coords.Append(-16384);
				coords.Append(0);
				coords.Append(16384);
				coords.Append(0);
				colorShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 2;
				colorShading[ManifestStrings.ResolveString(-42064016)] = coords;
				if (alphaShading != null) {
					coords = new ArrayAtom();
					coords.Append(-16384);
					coords.Append(0);
					coords.Append(16384);
					coords.Append(0);
					alphaShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 2;
					alphaShading[ManifestStrings.ResolveString(-42064016)] = coords;
				}
				break;
			case global::PaintKind.RadialGradient:
				coords = new ArrayAtom();
				coords.Append(0);
				coords.Append(0);
				coords.Append(16384);
				coords.Append(0);
				coords.Append(0);
				coords.Append(0);
				extend = new ArrayAtom();
				extend.Append(1);
				extend.Append(0);
				colorShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 3;
				colorShading[ManifestStrings.ResolveString(-42064016)] = coords;
				colorShading[ManifestStrings.ResolveString(-42064051)] = extend;
				if (alphaShading != null) {
					coords = new ArrayAtom();
					coords.Append(0);
					coords.Append(0);
					coords.Append(16384);
					coords.Append(0);
					coords.Append(0);
					coords.Append(0);
					extend = new ArrayAtom();
					extend.Append(1);
					extend.Append(0);
					alphaShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 3;
					alphaShading[ManifestStrings.ResolveString(-42064016)] = coords;
					alphaShading[ManifestStrings.ResolveString(-42064051)] = extend;
				}
				break;
			case global::PaintKind.FocalGradient:
				IWeightedNode focal = (IWeightedNode)node;
				coords = new ArrayAtom();
				coords.Append(0);
				coords.Append(0);
				coords.Append(16384);
				coords.Append(focal.GetWeight() * 16384d);
				coords.Append(0);
				coords.Append(0);
				extend = new ArrayAtom();
				extend.Append(1);
				extend.Append(0);
				colorShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 3;
				colorShading[ManifestStrings.ResolveString(-42064016)] = coords;
				colorShading[ManifestStrings.ResolveString(-42064051)] = extend;
				if (alphaShading != null) {
					coords = new ArrayAtom();
					coords.Append(0);
					coords.Append(0);
					coords.Append(16384);
					coords.Append(focal.GetWeight() * 16384d);
					coords.Append(0);
					coords.Append(0);
					extend = new ArrayAtom();
					extend.Append(1);
					extend.Append(0);
					alphaShading[ManifestStrings.ResolveString(-42064030), int.MaxValue] = 3;
					alphaShading[ManifestStrings.ResolveString(-42064016)] = coords;
					alphaShading[ManifestStrings.ResolveString(-42064051)] = extend;
				}
				break;
			default:
				throw new NotSupportedException(string.Format(ManifestStrings.ResolveString(-42064034), node.GetPaintKind()));
		}
		// The colour and mask patterns are stored together under the key and returned as the fill.
		return context.AddEntry(key, new ItemPair(pattern, maskPattern));
	}

	/// <summary>
	/// Creates a function object over the domain 0 to 1 that runs from startValues to endValues,
	/// with its last numeric entry set to 1. A missing object or dictionary gives null.
	/// </summary>
	private IndirectObject CreateStitchFunction(ArrayAtom startValues, ArrayAtom endValues) {
		IndirectObject function = context.FindFont(ManifestStrings.ResolveString(-42059195));
		if (function == null) {
			return null;
		}
		DictAtom dict = function.Content as DictAtom;
		if (dict == null) {
			return null;
		}
		ArrayAtom domain = new ArrayAtom();
		domain.Append(0);
		domain.Append(1);
		dict[ManifestStrings.ResolveString(-42064051)] = domain;
		dict[ManifestStrings.ResolveString(-42059099)] = startValues;
		dict[ManifestStrings.ResolveString(-42059086)] = endValues;
		dict[ManifestStrings.ResolveString(-42059125), int.MaxValue] = 1;
		return function;
	}

	/// <summary>
	/// Turns a line style into stroke options. A plain style gets its colour (or the neutral fill
	/// inside a blend), its width, a miter join and the square kind. A filled style gets its fill,
	/// its width, the GetRotation value as maximum, its join, and one kind chosen from both caps.
	/// Anything else gives null.
	/// </summary>
	private AxisOptions CreateStroke(INumericProperty style, ISystemSnapshot colorTransform, out bool open) {
		IRenderTarget solid = style as IRenderTarget;
		if (solid != null) {
			AxisOptions simple = new AxisOptions(inBlend ? defaults.NeutralFill : new BoundKey(ApplyTransform(colorTransform, solid.GetBrush())), solid.GetNumber());
			simple.SetMode(BlendMode.Miter);
			simple.SetKind(AlignmentKind.Square);
			open = false;
			return simple;
		}
		IPlaceable placed = style as IPlaceable;
		if (placed != null) {
			IdentityBase fill = CreateFill(placed.GetAnchor(), colorTransform);
			if (fill == null) {
				open = false;
				return null;
			}
			AxisOptions stroke = new AxisOptions(fill, placed.GetNumber());
			stroke.SetMaximum(placed.GetRotation());
			stroke.SetMode(placed.GetPlacement().GetJoin());
			// Both caps reduce to one kind: round when either cap is round and the other is round
			// or none, none only when both are none, and square in every other case.
			switch (placed.GetPlacement().GetStartCap()) {
				case AlignmentKind.Round:
					AlignmentKind endCap = placed.GetPlacement().GetEndCap();
					if (endCap == AlignmentKind.Round || endCap == AlignmentKind.None) {
						stroke.SetKind(AlignmentKind.Round);
					}
					else {
						stroke.SetKind(AlignmentKind.Square);
					}
					break;
				case AlignmentKind.None:
					switch (placed.GetPlacement().GetEndCap()) {
						case AlignmentKind.Round:
							stroke.SetKind(AlignmentKind.Round);
							break;
						case AlignmentKind.None:
							stroke.SetKind(AlignmentKind.None);
							break;
						default:
							stroke.SetKind(AlignmentKind.Square);
							break;
					}
					break;
				default:
					stroke.SetKind(AlignmentKind.Square);
					break;
			}
			// open comes from the placement's no-close flag, and it keeps StrokePath from drawing
			// the outline as closed.
			open = placed.GetPlacement().IsNoClose();
			return stroke;
		}
		open = false;
		return null;
	}

	/// <summary>
	/// Fill resolver for change-set groups: no colour transform, and the neutral fill inside a
	/// blend.
	/// </summary>
	private IdentityBase ResolveFill(IHierarchyNode style) {
		if (inBlend) {
			return defaults.NeutralFill;
		}
		return CreateFill(style, null);
	}

	// --------------------------------- NESTED TYPES ----------------------------------

	internal sealed partial class BitmapRequestEventArgs : EventArgs {
		/// <summary>
		/// Mode tells the listener whether an image or a mask is being requested.
		/// </summary>
		public BitmapRequestEventArgs(PaintKind mode) {
			Mode = mode;
		}

		public PaintKind GetMode() {
			return Mode;
		}
	}

	private abstract partial class PathSink<T0, T1> : PathProcessor.IPathSink<T0, T1> where T0 : struct where T1 : struct {
		public ViewCursor GetTransform() {
			return Transform;
		}

		public void SetTransform(ViewCursor cursor) {
			Transform = cursor;
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	private partial struct BlendScope {
		/// <summary>
		/// Opens the scopes a display record needs: a blend scope only when not already nested in
		/// one, then a filter scope. It returns true only for the Invert mode, which callers use to
		/// switch later fills to the neutral fill.
		/// </summary>
		public bool Begin(ref ResolutionScope scope, FilterMode mode, IDocumentHolder[] filters, bool nested) {
			bool isolated = false;
			if (!nested) {
				isolated = BeginBlend(ref scope, mode);
			}
			BeginFilters(ref scope, filters);
			return isolated;
		}

		/// <summary>
		/// Closes in the reverse order of Begin, filters first and then the blend, so the blend
		/// composites content that is already filtered.
		/// </summary>
		public void End(ref ResolutionScope scope, FilterMode mode, IDocumentHolder[] filters, IdentityBase fill, bool pushed) {
			EndFilters(ref scope, filters, fill);
			EndBlend(ref scope, mode, pushed);
		}

		/// <summary>
		/// Each supported mode redirects drawing into a child scope and remembers the parent. Other
		/// modes leave the scope untouched, so EndBlend finds blendParent null and does nothing.
		/// </summary>
		private bool BeginBlend(ref ResolutionScope scope, FilterMode mode) {
			switch (mode) {
				case FilterMode.Multiply:
				case FilterMode.Screen:
				case FilterMode.Lighten:
				case FilterMode.Darken:
				case FilterMode.Difference:
				case FilterMode.Add:
				case FilterMode.Subtract:
				case FilterMode.Overlay:
				case FilterMode.HardLight:
					blendParent = scope;
					scope = scope.CreateChild();
					return false;
				case FilterMode.Invert:
					blendParent = scope;
					scope = scope.CreateChild();
					return true;
				default:
					return false;
			}
		}

		private void EndBlend(ref ResolutionScope scope, FilterMode mode, bool pushed) {
			if (blendParent == null) {
				return;
			}
			ResolutionScope child = scope;
			scope = blendParent;
			// A child with no clip rectangle drew nothing and is dropped without compositing.
			if (child.GetClipRect() == null) {
				return;
			}
			// Each mode maps to one blend state. Add and Subtract paint the content twice: first
			// with a preliminary mode (ColorDodge or Lighten), then with the main one (Screen or
			// Difference).
			BlendMode3 before = BlendMode3.Normal;
			BlendMode3 blend;
			switch (mode) {
				case FilterMode.Multiply:
					blend = BlendMode3.Multiply;
					break;
				case FilterMode.Screen:
					blend = BlendMode3.Screen;
					break;
				case FilterMode.Lighten:
					blend = BlendMode3.Lighten;
					break;
				case FilterMode.Darken:
					blend = BlendMode3.Darken;
					break;
				case FilterMode.Difference:
					blend = BlendMode3.Difference;
					break;
				case FilterMode.Overlay:
					blend = BlendMode3.Overlay;
					break;
				case FilterMode.HardLight:
					blend = BlendMode3.HardLight;
					break;
				case FilterMode.Add:
					before = BlendMode3.ColorDodge;
					blend = BlendMode3.Screen;
					break;
				case FilterMode.Subtract:
					before = BlendMode3.Lighten;
					blend = BlendMode3.Difference;
					break;
				case FilterMode.Invert:
					blend = BlendMode3.Exclusion;
					break;
				default:
					return;
			}
			PageResourceCache cache = child.GetDocument();
			IndirectObject first = null;
			if (before != BlendMode3.Normal) {
				first = cache.GetBlendModeState(before);
				if (first == null) {
					return;
				}
			}
			IndirectObject state = cache.GetBlendModeState(blend);
			if (state == null) {
				return;
			}
			// The child's drawing becomes a form that is painted into the parent with the blend
			// state set; the preliminary pass is always wrapped in its own push and pop.
			StreamObject content = child.BuildPageDictionary(false);
			if (content == null) {
				return;
			}
			Slot<IndirectObject> firstSlot;
			if (first == null) {
				firstSlot = default(Slot<IndirectObject>);
			}
			else {
				firstSlot = blendParent.WrapFrame(first);
				if (firstSlot.IsNull()) {
					return;
				}
			}
			Slot<IndirectObject> stateSlot = blendParent.WrapFrame(state);
			if (stateSlot.IsNull()) {
				return;
			}
			Slot<ContextPair2> form = blendParent.WrapItem(new ContextPair2(content, child.GetClipRect()));
			if (form.IsNull()) {
				return;
			}
			if (!firstSlot.IsNull()) {
				blendParent.PushState();
				blendParent.GetDrawState().SetFillColor(firstSlot.Handle);
				blendParent.ApplyPageBox(form);
				blendParent.PopState();
			}
			// The parent state is pushed around the final paint only when the caller has not
			// pushed one already.
			if (!pushed) {
				blendParent.PushState();
			}
			blendParent.GetDrawState().SetFillColor(stateSlot.Handle);
			blendParent.ApplyPageBox(form);
			if (!pushed) {
				blendParent.PopState();
			}
			// The child is reset once its content has been painted into the parent.
			child.Reset();
		}

		/// <summary>
		/// Only filters that implement IImageSource redirect drawing into a child scope, and one
		/// child serves all of them.
		/// </summary>
		private void BeginFilters(ref ResolutionScope scope, IDocumentHolder[] filters) {
			if (filters == null) {
				return;
			}
			for (int index = 0; index < filters.Length; index++) {
				if (filters[index] is IImageSource) {
					filterParent = scope;
					scope = scope.CreateChild();
					return;
				}
			}
		}

		/// <summary>
		/// Paints each image-source filter of the child content into the parent. For each one it
		/// computes an opacity level, offsets the drawing, builds or reuses a group state for that
		/// level, and fills the child's clip rectangle with the given fill or the filter's opaque
		/// brush. If any filter lacks alpha, the content itself is painted on top at the end.
		/// </summary>
		private void EndFilters(ref ResolutionScope scope, IDocumentHolder[] filters, IdentityBase fill) {
			if (filterParent == null) {
				return;
			}
			ResolutionScope child = scope;
			scope = filterParent;
			if (child.GetClipRect() == null) {
				return;
			}
			StreamObject content = null;
			ContextPair2 pair = null;
			// Group states are cached per level, so filters with the same level share one state;
			// 256 slots cover every byte value.
			Slot<IndirectObject>[] states = new Slot<IndirectObject>[256];
			bool needsContent = false;
			for (int index = 0; index < filters.Length; index++) {
				IImageSource shadow = filters[index] as IImageSource;
				if (shadow == null) {
					continue;
				}
				if (!shadow.HasAlpha()) {
					needsContent = true;
				}
				if (shadow.IsCompressed()) {
					continue;
				}
				// The level is GetRotation times 255 when a fill is given, or times the filter's
				// non-negative scale otherwise, clamped to a byte; 0.2 with a fill gives 51. Level
				// 0 draws nothing for that filter.
				int level = NumericHelper.ClampToByte(shadow.GetRotation() * (fill != null ? 255d : Math.Max(0d, shadow.GetScale())));
				if (level <= 0) {
					continue;
				}
				filterParent.PushState();
				try {
					// The drawing is moved by 20 × distance along the filter's angle; a distance
					// of 2 at angle 0 shifts it 40 units along x.
					double distance = shadow.__n403c097cdf0d67bcec41e824();
					if (!NumericHelper.IsNearZeroSubnormal(distance)) {
						double angle = shadow.GetAngleInRadians();
						filterParent.ApplyTransform(new AffineMatrix3(1d, 0d, 0d, 1d, 20d * distance * Math.Cos(angle), 20d * distance * Math.Sin(angle)));
					}
					Slot<IndirectObject> state = states[level];
					if (state.IsNull()) {
						IndirectObject group;
						// At full level the child's content is used directly as the group. Below
						// it, a child scope loaded for that level paints the content, and its
						// output becomes the group.
						if (level >= 255) {
							if (content == null) {
								content = child.BuildPageDictionary(false);
								if (content == null) {
									return;
								}
							}
							group = child.CreateFormObject(content, new NameAtom(ManifestStrings.ResolveString(-42051182)), null);
						}
						else {
							ResolutionScope inner = filterParent.CreateChild();
							bool loaded = true;
							// A failure at this level ends the filter loop after finally pops the
							// state, so later filters are not drawn.
							if (!inner.TryLoadPrimaryCache((byte)level, ref loaded)) {
								break;
							}
							if (pair == null) {
								if (content == null) {
									content = child.BuildPageDictionary(false);
									if (content == null) {
										return;
									}
								}
								pair = new ContextPair2(content, child.GetClipRect());
							}
							Slot<ContextPair2> wrapped = inner.WrapItem(pair);
							if (wrapped.IsNull()) {
								break;
							}
							inner.ApplyPageBox(wrapped);
							StreamObject innerContent = inner.BuildPageDictionary(false);
							if (innerContent == null) {
								break;
							}
							inner.Reset();
							group = inner.CreateFormObject(innerContent, new NameAtom(ManifestStrings.ResolveString(-42051182)), null);
						}
						if (group == null) {
							break;
						}
						state = filterParent.WrapFrame(group);
						if (state.IsNull()) {
							break;
						}
						states[level] = state;
					}
					filterParent.GetDrawState().SetFillColor(state.Handle);
					bool clipped = false;
					// With a fill, the clip region is filled with it and the loop moves on;
					// otherwise the filter's brush is used with alpha forced to 255.
					if (fill != null) {
						filterParent.ApplyClipRegion(fill, child.GetClipRect(), ref clipped);
						continue;
					}
					filterParent.ApplyClipRegion(Color32.WithAlpha(255, shadow.GetBrush()), child.GetClipRect(), ref clipped);
				}
				finally {
					// Every filter pass pops its own parent state, including passes that leave
					// through break or continue.
					filterParent.PopState();
				}
			}
			// The content itself is drawn over the filters when any filter lacks alpha.
			if (needsContent) {
				if (pair == null) {
					if (content == null) {
						content = child.BuildPageDictionary(false);
						if (content == null) {
							return;
						}
					}
					pair = new ContextPair2(content, child.GetClipRect());
				}
				Slot<ContextPair2> wrapped = filterParent.WrapItem(pair);
				if (wrapped.IsNull()) {
					return;
				}
				filterParent.ApplyPageBox(wrapped);
			}
			child.Reset();
		}
	}

	/// <summary>
	/// Replays integer path points into the cursor; quadratic curves become cubics by the same
	/// two-thirds rule as StrokePath.
	/// </summary>
	private sealed class LinePathSink : PathSink<IntPair, IntPair> {
		public override void MoveTo(IntPair point) {
			Transform.MoveTo(point);
		}

		public override void LineTo(IntPair from, IntPair to) {
			Transform.LineTo(to);
		}

		public override void CurveTo(IntPair start, IntPair control, IntPair end) {
			Transform.CurveTo((start.First + control.First * 2d) / 3d, (start.Second + control.Second * 2d) / 3d, (end.First + control.First * 2d) / 3d, (end.Second + control.Second * 2d) / 3d, end.First, end.Second);
		}
	}

	internal sealed partial class ImageReadyEventArgs : EventArgs {
		public ImageReadyEventArgs(IndirectObject image) {
			Image2 = image;
		}

		public IndirectObject GetImage() {
			return Image2;
		}
	}

	private sealed partial class CurvePathSink : PathSink<ColorSpacePair, EndpointPair2> {
		public CurvePathSink(ushort ratio) {
			Ratio = ratio;
		}

		public override void MoveTo(ColorSpacePair point) {
			Transform.MoveTo(Interpolator.Interpolate(Ratio, point.First.First, point.Second.First), Interpolator.Interpolate(Ratio, point.First.Second, point.Second.Second));
		}

		public override void LineTo(ColorSpacePair from, ColorSpacePair to) {
			Transform.LineTo(Interpolator.Interpolate(Ratio, to.First.First, to.Second.First), Interpolator.Interpolate(Ratio, to.First.Second, to.Second.Second));
		}

		public override void CurveTo(ColorSpacePair start, EndpointPair2 control, ColorSpacePair end) {
			double startX = Interpolator.Interpolate(Ratio, start.First.First, start.Second.First);
			double startY = Interpolator.Interpolate(Ratio, start.First.Second, start.Second.Second);
			double controlX = Interpolator.Interpolate(Ratio, control.Start.X, control.End.X);
			double controlY = Interpolator.Interpolate(Ratio, control.Start.Y, control.End.Y);
			double endX = Interpolator.Interpolate(Ratio, end.First.First, end.Second.First);
			double endY = Interpolator.Interpolate(Ratio, end.First.Second, end.Second.Second);
			Transform.CurveTo((startX + controlX * 2d) / 3d, (startY + controlY * 2d) / 3d, (endX + controlX * 2d) / 3d, (endY + controlY * 2d) / 3d, endX, endY);
		}
	}

	internal sealed partial class RendererDefaults : TokenTable {
		/// <summary>
		/// Comparers for the four cache key types, plus NeutralFill, the constant 1 used as the
		/// fill whenever drawing happens inside a blend or a clip child.
		/// </summary>
		public RendererDefaults() {
			TypeComparer = AssemblyEmitContext.TypeKey.CreateComparer();
			SlotComparer = AssemblyEmitContext.SlotKey.CreateComparer();
			MethodComparer = AssemblyEmitContext.MethodKey.CreateComparer();
			MemberComparer = AssemblyEmitContext.MemberKey.CreateComparer();
			NeutralFill = new DoubleValue(1d);
		}
	}
}
