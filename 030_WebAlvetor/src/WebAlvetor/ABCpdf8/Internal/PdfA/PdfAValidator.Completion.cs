/*
 * Runs the final PDF/A pass and records every problem through AddError and its variants rather
 * than throwing. The pass checks pages, reconciles the reported version and trailer IDs, then
 * drains a work queue seeded from the catalog or the trailer cross-reference stream. After that it
 * validates XMP metadata, page contents and other content streams, with a Type 3 glyph-width
 * cross-check. For PDF/A-1 it also checks font embedding and uncalibrated device colour against
 * the output intent. AddContentStream, AddDoFormXObject and AddMetadata fill
 * _contentStreamDataList and _metadataList, and the later phases of CompleteValidation read those
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal.Render;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
	internal partial class PdfAValidator
	{
		/// <summary>
		/// The phases run in a fixed order because later ones read state that earlier ones build:
		/// the signals, the font map, the metadata list and the content stream lists.
		/// </summary>
		private void CompleteValidation()
		{
			// With no pages, only this one error is recorded and no other check runs.
			if (_doc.PageCount <= 0)
			{
				AddError(PdfAClause.None, "No page exists.");
			}
			else
			{
				// _doc.Page is an object id used as an index into ObjectSoup; an object that is
				// not a Page yields null through the as cast.
				Page firstPage = _doc.ObjectSoup[_doc.Page] as Page;

				if (firstPage == null)
				{
					AddError(PdfAClause.None, "The first page is invalid.");
				}
				else
				{
					// The validator is bound to the first page, and its Page is used later for the
					// embedded glyph lookup in the font check.
					_contentStreamValidator = new PdfAContentStreamValidator(firstPage);

					// State from an earlier run is cleared, including the contexts on cached
					// objects, so that stale contexts are not validated again.
					ClearValidation();
					foreach (ValidationObject w in _objList.Values)
						w.ClearContext();

					{
						bool forceEncrypt = false;
						{
							ValidationObject catalog = ResolveObj(_doc.Root, null, ref forceEncrypt);
							// ValidateReported runs before the branch on _minorVers below because
							// it can raise _minorVers from the catalog's Version or extension
							// level.
							if (catalog != null)
								ValidateReported(catalog.Object);

							if (IsPdfAPart1)
							{
								// The profile id is read only when the first OutputIntent has /S
								// GTS_PDFA1; otherwise it stays 0 and no output-intent signal is
								// raised.
								int iccId = "GTS_PDFA1" == _doc.GetInfo(_doc.Root, "/OutputIntents*[0]*/S*:Name") ? _doc.GetInfoInt(_doc.Root, "/OutputIntents*[0]*/DestOutputProfile:Ref") : 0;
								ValidationObject iccObj = (iccId == 0) ? null : ResolveObj(iccId, null);
								IccProfile icc = (iccObj == null) ? null : iccObj.Object as IccProfile;

								if (icc != null)
									switch (icc.ColorSpaceSignature)
									{
										// Global signals 3 and 4 record the output-intent
										// profile's colour space; ids 0, 1 and 2 are the device
										// gray, RGB and CMYK signals set further down.
										case "RGB": SignalGlobal(iccObj, ExistenceSignal.NewGlobal(3)); break;
										case "CMYK": SignalGlobal(iccObj, ExistenceSignal.NewGlobal(4)); break;
									}
							}

							{
								ValidationObject trailerXRefStream = null;
								// Below 1.5, or without an xref stream, validation starts at the
								// catalog. Otherwise it starts at the trailer cross-reference
								// stream, and the catalog is enqueued directly only when the
								// stream's Root does not match _doc.Root.
								if (_minorVers < 5 || !_hasXRefStream)
								{
									catalog.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog), catalog.Atom));
									EnqueueValidation(catalog, forceEncrypt);
								}
								else
								{
									StreamObject trailerXRefStreamObj = _doc.ObjectSoup.GetTrailer(_cache.Invoke);
									if (trailerXRefStreamObj == null)
									{
										AddError(PdfAClause.None, "Cross-reference stream is missing.");
									}
									else
									{
										trailerXRefStream = new ValidationObject(trailerXRefStreamObj);
										trailerXRefStream.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.XRef), trailerXRefStream.Atom));
										EnqueueValidation(trailerXRefStream, true);
									}

									DictAtom trailerDict = (trailerXRefStream == null) ? null : trailerXRefStream.Atom as DictAtom;
									RefAtom trailerCatalogRef = (trailerDict == null) ? null : trailerDict["Root"] as RefAtom;
									int trailerCatalogId = (trailerCatalogRef == null) ? 0 : trailerCatalogRef.ID;
									// A missing Root (id 0) or a Root other than _doc.Root is
									// reported, and the catalog is still enqueued on its own so it
									// gets checked.
									if (trailerCatalogId == 0 || trailerCatalogId != _doc.Root)
									{
										if (catalog == null)
										{
											AddError(PdfAClause.None, "Catalog is missing.");
										}
										else
										{
											AddError(PdfAClause.None, "Cross-reference stream specifies another catalog.");
											catalog.AddContext(new ValidationContext(PdfAObjectDefinitions.GetDef(PdfObjectType.Catalog), catalog.Atom));
											EnqueueValidation(catalog, forceEncrypt);
										}
									}
								}
								// The front object stays in place while its contexts are
								// processed, and it is dequeued only once NextContext has none
								// left.
								while (ValidationCount > 0)
								{
									ValidationObject vobj = PeekValidation();
									ValidationContext vctx;
									while (vobj.NextContext(out vctx))
									{
										// GetDef may pick a more specific definition for the
										// actual object. In that case a new context with the
										// refined definition is added and handled by a later
										// NextContext, instead of validating against the generic
										// one.
										ObjectDef def = GetDef(vctx.Def, NewResolver(vctx), vobj.Object, vobj.Atom, (vctx.DefScope == null) ? null : vctx.DefScope.Parent);
										if (def != vctx.Def)
										{
											vobj.AddContext(new ValidationContext(vctx, def));
										}
										else
										{
											ValidateObject(new FormatObjectDef(def, vobj.Object, vctx), PdfAClause.None, vobj.Atom, vobj, null);
										}
										// The current context is marked as done whichever branch
										// ran.
										vobj.SetNextValidated();
									}
									DequeueValidation();
								}
								// The catalog's /Metadata is recorded as document-level, next to
								// any entries already in _metadataList.
								AddMetadata(catalog == null ? null : catalog.Atom as DictAtom, true);

								if (_metadataList.Count > 0)
								{
									DictAtom trailerDict = null, infoDict = null;

									// The key is the metadata stream's object id and the value is
									// whether it is document-level; only document-level streams
									// are compared with the Info dictionary.
									foreach (KeyValuePair<int, bool> item in _metadataList)
									{
										ValidationObject mdObj = ResolveObj(item.Key, null);
										if (mdObj == null)
											continue;
											
										// The trailer and Info lookup runs once, on the first
										// document-level entry, and the result is reused for the
										// rest of the loop.
										if (item.Value && trailerDict == null)							
										{
											if (trailerXRefStream != null)
											{
												trailerDict = trailerXRefStream.Atom as DictAtom;
											}
											else if (_minorVers < 5 || !_hasXRefStream)
											{
												StreamObject trailerSO = _doc.ObjectSoup.GetTrailer(_cache.Invoke);
												if (trailerSO != null)
													trailerDict = trailerSO.Atom as DictAtom;
											}

											infoDict = (trailerDict == null) ? null : Resolve(trailerDict["Info"], null) as DictAtom;
										}

										string errorsString;
																				
										// Each Info string is pinned and its address passed as
										// text, so ValidateXMP receives eight space-separated
										// addresses in the fixed order Title to ModDate.
										if (item.Value && infoDict != null)
										{
											var atomTitle = GetEntryString(infoDict, "Title");
											var atomAuthor = GetEntryString(infoDict, "Author");
											var atomSubject = GetEntryString(infoDict, "Subject");
											var atomKeywords = GetEntryString(infoDict, "Keywords");
											var atomCreator = GetEntryString(infoDict, "Creator");
											var atomProducer = GetEntryString(infoDict, "Producer");
											var atomCreationDate = GetEntryString(infoDict, "CreationDate");
											var atomModDate = GetEntryString(infoDict, "ModDate");
										
											GCHandle protectTitle = default(GCHandle), protectAuthor = default(GCHandle), protectSubject = default(GCHandle), protectKeywords = default(GCHandle),
											protectCreator = default(GCHandle), protectProducer = default(GCHandle), protectCreationDate = default(GCHandle), protectModDate = default(GCHandle);
											
											try
											{
												errorsString = mdObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP, 0, 1,
													GetPinnedAddress(atomTitle, ref protectTitle) + " " +
													GetPinnedAddress(atomAuthor, ref protectAuthor) + " " +
													GetPinnedAddress(atomSubject, ref protectSubject) + " " +
													GetPinnedAddress(atomKeywords, ref protectKeywords) + " " +
													GetPinnedAddress(atomCreator, ref protectCreator) + " " +
													GetPinnedAddress(atomProducer, ref protectProducer) + " " +
													GetPinnedAddress(atomCreationDate, ref protectCreationDate) + " " +
													GetPinnedAddress(atomModDate, ref protectModDate));
											}
											finally
											{
												// Each handle that was allocated is freed even if
												// InvokeMethod throws; handles left at their default
												// value are skipped.
												if (protectTitle.IsAllocated) protectTitle.Free();
												if (protectAuthor.IsAllocated) protectAuthor.Free();
												if (protectSubject.IsAllocated) protectSubject.Free();
												if (protectKeywords.IsAllocated) protectKeywords.Free();
												if (protectCreator.IsAllocated) protectCreator.Free();
												if (protectProducer.IsAllocated) protectProducer.Free();
												if (protectCreationDate.IsAllocated) protectCreationDate.Free();
												if (protectModDate.IsAllocated) protectModDate.Free();
											}
										}
										else
										{
											// Without an Info dictionary, eight zero addresses are
											// passed; the third argument is 1 for document-level
											// metadata and 0 otherwise.
											errorsString = mdObj.Object.mIndirectObject.InvokeMethod(ObjectMethod.ValidateXMP, 0, item.Value ? 1 : 0, "0 0 0 0 0 0 0 0");
										}

										AddMetadataErrors(errorsString, item.Value, mdObj);
									}
								}

								// The font map exists only for Part 1. The content stream
								// validator fills it while validating, and the font embedding
								// check reads it afterwards.
								Dictionary<string, PdfAContentStreamValidator.FontData> fontMap = null;
								if (IsPdfAPart1)
								{
									fontMap = new Dictionary<string, PdfAContentStreamValidator.FontData>();
									_contentStreamValidator.FontMap = fontMap;
									// These ids line up with the SignaledGlobal checks near the
									// end: 0 for gray, 1 for RGB, 2 for CMYK.
									_contentStreamValidator.DeviceGraySignal = ExistenceSignal.NewGlobal(0);
									_contentStreamValidator.DeviceRGBSignal = ExistenceSignal.NewGlobal(1);
									_contentStreamValidator.DeviceCMYKSignal = ExistenceSignal.NewGlobal(2);
									_contentStreamValidator.UseColor = PdfColorProcessing.Color;
								}

								// _containerList and _containerIndex record which list is being
								// validated and at which index: 1 for _contentsDataList, 2 for
								// _contentStreamDataList, and 0 once both are done.
								_containerList = 1;
								ObjectDef pageContentsDef = null;

								for (int i = 0; i < _contentsDataList.Count; ++i)
								{
									_containerIndex = i;
									ContentsData containerData = _contentsDataList[i];

									ContentStream container = containerData.NewContentStream(this);
									if (container != null)
									{
										_contentStreamValidator.Resources = containerData.NewResourceResolver(_cache.ResolveObj);
										// The Contents definition is looked up once, on the first
										// non-null container, and reused for the others.
										if (pageContentsDef == null)
											pageContentsDef = PdfAObjectDefinitions.GetDef(PdfObjectType.Contents);
										_contentStreamValidator.Validate(pageContentsDef, container);
									}
								}

								_containerList = 2;

								// Only Type 3 fonts with consistent widths take part in the
								// per-glyph check; inconsistent fonts are reported anyway after
								// the content streams.
								int glyphCount = 0;
								if (IsPdfAPart1)
								{
									for (int j = 0; j < _type3FontInfoList.Count; ++j)
									{
										Type3FontInfo fi = _type3FontInfoList[j];
										if (!fi.WidthsInconsistent)
											glyphCount += fi.Glyphs.Count;
									}
								}
								int[] glyphDescrIds = null;
								Type3GlyphItem[] glyphItems = null;

								if (glyphCount > 0)
								{
									// These are parallel arrays. Array.Sort(keys, items) orders
									// glyphItems by description id so that a binary search can be
									// used, and several glyphs can share one id.
									glyphDescrIds = new int[glyphCount];
									glyphItems = new Type3GlyphItem[glyphCount];

									int g = 0;
									for (int i = 0; i < _type3FontInfoList.Count; ++i)
									{
										Type3FontInfo fi = _type3FontInfoList[i];
										if (!fi.WidthsInconsistent)
										{
											foreach (KeyValuePair<string, Type3FontInfo.Glyph> pair in fi.Glyphs)
											{
												glyphDescrIds[g] = pair.Value.DescriptionId;
												glyphItems[g].Assign(pair.Value.Width, fi, pair.Key);
												g += 1;
											}
										}
									}

									// For example, ids {12, 7, 12} sort to {7, 12, 12}, and their
									// glyph items move with them.
									Array.Sort(glyphDescrIds, glyphItems);
								}

								for (int i = 0; i < _contentStreamDataList.Count; ++i)
								{
									_containerIndex = i;
									ContentStreamData containerData = _contentStreamDataList[i];

									ContentStream container = containerData.NewContentStream(this);
									if (container != null)
									{
										_contentStreamValidator.Resources = containerData.NewResourceResolver(_cache.ResolveObj);
										_contentStreamValidator.UseColor = containerData.UseColor;
										_contentStreamValidator.Validate(containerData.Def, container);

										// After a glyph procedure stream that reported metrics is
										// validated, its object id is looked up among the glyph
										// description ids.
										if (glyphDescrIds != null && _contentStreamValidator.HasGlyphMetrics)
										{
											int descrId = containerData.VObj.Object.ID;
											// With duplicate ids, BinarySearch may return any
											// matching index, so the code scans forward from the
											// hit and then backward.
											int glyphIndex = Array.BinarySearch(glyphDescrIds, descrId);
											if (glyphIndex >= 0)
											{
												int idx = glyphIndex;
												double glyphWidth = _contentStreamValidator.GlyphWidth;
												bool widthMismatch = false;
												// Each glyph whose declared Width equals the
												// measured width is removed from its font's Glyphs.
												// A mismatch stops the scan and skips the backward
												// pass, so the remaining glyphs stay in Glyphs and
												// are reported later. For example, with ids {7, 12,
												// 12} and a hit at 1, indexes 1 and 2 are removed,
												// and the backward scan stops at index 0 because its
												// id is 7.
												do
												{
													if (glyphItems[idx].Width != glyphWidth)
													{
														widthMismatch = true;
														break;
													}
													glyphItems[idx].FontInfo.Glyphs.Remove(glyphItems[idx].Name);
													++idx;
												}
												while (idx < glyphDescrIds.Length && glyphDescrIds[idx] == descrId);
												if (widthMismatch)
													continue;
												// The pre-decrement steps to the previous entry; the
												// loop ends at index 0, at a different id or at a
												// width mismatch.
												while (glyphIndex > 0 && glyphDescrIds[--glyphIndex] == descrId)
												{
													if (glyphItems[glyphIndex].Width != glyphWidth)
														break;
													glyphItems[glyphIndex].FontInfo.Glyphs.Remove(glyphItems[glyphIndex].Name);
												}
											}
										}
									}
								}

								_containerList = 0;

								// A glyph still left in Glyphs had its width not confirmed by its
								// procedure, so its font is reported just like a font with
								// inconsistent widths.
								if (IsPdfAPart1)
								{
									for (int i = 0; i < _type3FontInfoList.Count; ++i)
									{
										Type3FontInfo fi = _type3FontInfoList[i];
										if (fi.WidthsInconsistent || fi.Glyphs.Count > 0)
										{
											fi.Def.AddErrorFormat(this, PdfAClause.Part1_3_6, _msgWidthsInconsistent);
										}
									}
								}

								if (fontMap != null)
								{
									uint[] fcBuf = null;

									foreach (PdfAContentStreamValidator.FontData fd in fontMap.Values)
									{
										// A null FontCharSet means the font program is not
										// embedded. The object id is used when the font is an
										// indirect object, and the atom's id and path otherwise.
										if (fd.FontCharSet == null)
										{
											var fontAtom = fd.Font;
											if (fontAtom.Object != null)
											{
												AddErrorFormat(PdfAClause.Part1_3_4, StringFormat(_formatGeneric, "Font"), fontAtom.Object.ID, null, "'s font program is not embedded.");
											}
											else
											{
												AddErrorFormat(PdfAClause.Part1_3_4, StringFormat(_formatEntry, "Object"), fontAtom.AtomObjectId, fontAtom.AtomObjectPath, "'s font program is not embedded.");
											}
											continue;
										}

										// Fonts with no character intervals have nothing to look
										// up and are skipped.
										int fcCount = fd.FontCharSet.IntervalCount;
										if (fcCount <= 0)
											continue;

										// One buffer is reused across fonts and grows to hold at
										// least 2 × fcCount values. For example, a first font with
										// 3 intervals gets 8 slots, and a later one with 10
										// intervals gets 2 × max(8, 10) = 20.
										if (fcBuf == null)
										{
											fcBuf = new uint[Math.Max(8, 2 * fcCount)];
										}
										else if (fcBuf.Length < 2 * fcCount)
										{
											fcBuf = new uint[2 * Math.Max(fcBuf.Length, fcCount)];
										}

										for (int i = 0; i < fcCount; ++i)
										{
											// Each interval takes two slots: the value GetInterval
											// returns goes in the even slot, and its out value
											// goes in the odd slot.
											fcBuf[2 * i] = fd.FontCharSet.GetInterval(i, out fcBuf[2 * i + 1]);
										}

										var varSignatureCallback = new OperationCallbackDelegate(delegate (IntPtr data, IntPtr parameters)
										{
											return;
										});
										var vatom = fd.Font;
										int numFound = _contentStreamValidator.Page.GetEmbeddedGlyphWidths(_contentStreamValidator.FontDecoder,
											vatom.FullNameBytes, vatom.Object, vatom.Atom, 1,
											fcBuf, fcCount, varSignatureCallback);

										// Fewer glyphs found than characters in the set means some
										// used characters have no glyph in the embedded program.
										if (numFound < fd.FontCharSet.Count)
										{
											if (vatom.Object != null)
											{
												AddErrorFormat(PdfAClause.Part1_3_5, StringFormat(_formatGeneric, "Font"), vatom.Object.ID, null, "'s embedded font program does not define all appropriate glyphs.");
											}
											else
											{
												AddErrorFormat(PdfAClause.Part1_3_5, StringFormat(_formatEntry, "Object"), vatom.AtomObjectId, vatom.AtomObjectPath, "'s embedded font program does not define all appropriate glyphs.");
											}
										}
									}
								}

								if (IsPdfAPart1)
								{
									// Device spaces are checked only if content validation raised
									// their global signals; the resource scan then decides whether
									// Default colour spaces override them.
									bool deviceRGB = SignaledGlobal(1);
									bool deviceCMYK = SignaledGlobal(2);
									bool deviceGray = SignaledGlobal(0);

									if (deviceRGB || deviceCMYK || deviceGray)
									{
										// The flags are reset and recomputed to mean "used and not
										// overridden by a Default colour space".
										deviceRGB = false;
										deviceCMYK = false;
										deviceGray = false;
										bool bothDeviceSpaces = false;
										foreach (ValidationObject rObj in _objList.Values)
										{
											if (rObj.ResourcesList != null)
											{
												// Per object, only the spaces not yet confirmed are
												// tested, so a space that is already confirmed is
												// not checked again.
												bool deviceRGB_ = (!deviceRGB) && rObj.SignaledResources(1);
												bool deviceCMYK_ = (!deviceCMYK) && rObj.SignaledResources(2);
												bool deviceGray_ = (!deviceGray) && rObj.SignaledResources(0);

												if (deviceRGB_ || deviceCMYK_ || deviceGray_)
												{
													// An object with no resources cannot override
													// anything, so each signalled space counts as
													// uncalibrated and the scan stops there.
													if (rObj.ResourcesList == null || rObj.ResourcesList.Count <= 0)
													{
														if (deviceRGB_) deviceRGB = true;
														if (deviceCMYK_) deviceCMYK = true;
														if (deviceGray_) deviceGray = true;
														break;
													}

													foreach (Atom r in rObj.ResourcesList)
													{
														DictAtom colorSpaces = r as DictAtom;
														if (colorSpaces != null)
															colorSpaces = Resolve(colorSpaces["ColorSpace"], null) as DictAtom;

														// A resources dictionary without a ColorSpace
														// dictionary has no defaults. Every signalled space
														// counts as uncalibrated, and the loop over this
														// object's resources ends.
														if (colorSpaces == null || colorSpaces.Count <= 0)
														{
															if (deviceRGB_) deviceRGB = true;
															if (deviceCMYK_) deviceCMYK = true;
															if (!deviceGray_) break;
															deviceGray = true;
															break;
														}

														// An array Default entry counts as a calibrated
														// override. An absent entry, or /DefaultRGB
														// /DeviceRGB, leaves DeviceRGB uncalibrated.
														if (deviceRGB_)
														{
															Atom defaultCSAtom = Resolve(colorSpaces["DefaultRGB"], null);
															if (!(defaultCSAtom is ArrayAtom))
															{
																NameAtom defaultCSName = defaultCSAtom as NameAtom;
																if (defaultCSName == null || "DeviceRGB" == defaultCSName.Text)
																	deviceRGB = true;
															}
														}

														if (deviceCMYK_)
														{
															Atom defaultCSAtom = Resolve(colorSpaces["DefaultCMYK"], null);
															if (!(defaultCSAtom is ArrayAtom))
															{
																NameAtom defaultCSName = defaultCSAtom as NameAtom;
																if (defaultCSName == null || "DeviceCMYK" == defaultCSName.Text)
																	deviceCMYK = true;
															}
														}

														if (deviceGray_)
														{
															Atom defaultCSAtom = Resolve(colorSpaces["DefaultGray"], null);
															if (!(defaultCSAtom is ArrayAtom))
															{
																NameAtom defaultCSName = defaultCSAtom as NameAtom;
																if (defaultCSName == null || "DeviceGray" == defaultCSName.Text)
																	deviceGray = true;
															}
														}

														// Once both RGB and CMYK are confirmed, both loops
														// stop, so gray may stay unconfirmed.
														if (deviceRGB && deviceCMYK)
														{
															bothDeviceSpaces = true;
															break;
														}
													}
												}
											}
											if (bothDeviceSpaces)
												break;
										}

										if (deviceRGB && deviceCMYK)
										{
											AddError(PdfAClause.Part1_2_3_3, "Both DeviceRGB and DeviceCMYK color spaces are used.");
										}

										if (deviceRGB || deviceCMYK || deviceGray)
										{
											// The first entry of _uniqueIndirectObjList is
											// resolved as the profile object; a null list or an id
											// of 0 is reported as a missing OutputIntent.
											int iccId = _uniqueIndirectObjList == null ? 0 : _uniqueIndirectObjList[0];
											ValidationObject iccObj = (iccId == 0) ? null : ResolveObj(iccId, null);

											if (iccObj == null)
											{
												AddError(PdfAClause.Part1_2_3_3, "Uncalibrated color space is used while PDF/A-1 OutputIntent is missing.");
											}
											else if (deviceRGB != deviceCMYK)
											{
												IccProfile icc = iccObj.Object as IccProfile;
												if (icc != null && icc.ColorSpaceSignature != (deviceRGB ? "RGB" : "CMYK"))
													AddErrorFormat(PdfAClause.Part1_2_3_3, "{0} color space is used while the PDF/A-1 OutputIntent does not use {1} color space.", deviceRGB ? "DeviceRGB" : "DeviceCMYK", deviceRGB ? "an RGB" : "a CMYK");
											}                                            
										}
									}                                   
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Queues a content stream with its fallback resources. An entry equal under
		/// ValidationComparer.EqualTo is not added again; its UseColor is only raised by the enum's
		/// ordering, never lowered. Outside Part 1 the colour mode is forced to None, so duplicates
		/// are simply ignored.
		/// </summary>
		private void AddContentStream(DictDef def, ValidationObject vobj, IndirectObject fallbackResourcesObj, string fallbackResourcesPath, DictAtom fallbackResources, PdfColorProcessing useColor)
		{
			if (!IsPdfAPart1)
				useColor = PdfColorProcessing.None;

			var newItem = new ContentStreamData(def, vobj, fallbackResourcesObj == null ? 0 : fallbackResourcesObj.ID, fallbackResourcesPath, fallbackResources, useColor);
			int existingItemIndex = _contentStreamDataList.FindIndex(new ContentStreamData.ValidationComparer(ref newItem).EqualTo);
			if (existingItemIndex < 0)
			{
				_contentStreamDataList.Add(newItem);
			}
			else if (useColor != PdfColorProcessing.None)
			{
				// The raised UseColor is stored back into the list at the same index.
				newItem = _contentStreamDataList[existingItemIndex];
				if (newItem.UseColor < useColor)
				{
					newItem.UseColor = useColor;
					_contentStreamDataList[existingItemIndex] = newItem;
				}
			}
		}

		/// <summary>
		/// Works like AddContentStream, but always uses the FormXObject definition and matches
		/// existing entries with StreamEqualTo instead of EqualTo.
		/// </summary>
		internal void AddDoFormXObject(ValidationObject vobj, int fallbackResourcesId, string fallbackResourcesPath, DictAtom fallbackResources, PdfColorProcessing useColor)
		{
			if (!IsPdfAPart1)
				useColor = PdfColorProcessing.None;

			var newItem = new ContentStreamData((DictDef)PdfAObjectDefinitions.GetDef(PdfObjectType.FormXObject), vobj, fallbackResourcesId, fallbackResourcesPath, fallbackResources, useColor);
			int existingItemIndex = _contentStreamDataList.FindIndex(new ContentStreamData.ValidationComparer(ref newItem).StreamEqualTo);
			if (existingItemIndex < 0)
			{
				_contentStreamDataList.Add(newItem);
			}
			else if (useColor != PdfColorProcessing.None)
			{
				newItem = _contentStreamDataList[existingItemIndex];
				if (newItem.UseColor < useColor)
				{
					newItem.UseColor = useColor;
					_contentStreamDataList[existingItemIndex] = newItem;
				}
			}
		}

		/// <summary>
		/// Records the /Metadata stream of parentDict by object id. A null dictionary, an
		/// unresolved entry or a non-stream target is ignored, and a repeated id keeps the flag
		/// from the last call.
		/// </summary>
		private void AddMetadata(DictAtom parentDict, bool isDocLevel)
		{
			if (parentDict == null) return;

			bool forceEncrypt = false;
			Atom metadataAtom;
			ValidationObject resObj = ResolveObj(parentDict["Metadata"], null, out metadataAtom, ref forceEncrypt);

			if (resObj == null || (!(resObj.Object is StreamObject)))
				return;

			_metadataList[resObj.Object.ID] = isDocLevel;
		}

		/// <summary>
		/// Reconciles the reported version with the catalog and checks the trailer ID and Encrypt
		/// entries for PDF/A-1.
		/// </summary>
		private void ValidateReported(IndirectObject catalog)
		{
			int catalogMinorVers = catalog.Version;
			// The catalog's Version only raises _minorVers, for example from a 1.4 header to 1.7.
			if (_majorVers < 1 || (_majorVers == 1 && catalogMinorVers > _minorVers))
				_minorVers = catalogMinorVers;

			int[] catalogExt = catalog.AdbeExtLevel;
			// An extension level replaces the version when its base version is at least the
			// current minor version, and it also sets _adbeExtLevel.
			if (catalogExt != null && (_majorVers < 1 || (_majorVers == 1 && catalogExt[0] >= _minorVers)))
			{
				_minorVers = catalogExt[0];
				_adbeExtLevel = catalogExt[1];
			}

			if (_trailerDictCount > 2 || _xrefStreamCount > 2)
				_linearized = false; // Consider more then two /Type /XRef or /Type /Trailer improper linearized file.

			Atom firstId, lastId;
			bool anyHasEncrypt;
			// For versions 1.0 to 1.4, trailer dictionaries supply the IDs. Otherwise xref stream
			// values are preferred, falling back to the trailer. A linearized file uses the first
			// trailer, and any other file uses only the last.
			if (_majorVers == 1 && _minorVers >= 0 && _minorVers <= 4)
			{
				lastId = _lastTrailerId;
				if (_linearized)
				{
					firstId = _firstTrailerId;
					anyHasEncrypt = _firstTrailerHasEncrypt;
				}
				else
				{
					firstId = lastId;
					anyHasEncrypt = _lastTrailerHasEncrypt;
				}

				if (_hasXRefStream)
					AddWarning("PDF of version below 1.5 contains cross-reference streams.");

				if (_hasObjectStream)
					AddWarning("PDF of version below 1.5 contains object streams.");
			}
			else
			{
				lastId = _lastXRefStreamId != null ? _lastXRefStreamId : _lastTrailerId;
				if (_linearized)
				{
					firstId = _firstXRefStreamId != null ? _firstXRefStreamId : _firstTrailerId;
					anyHasEncrypt = _firstXRefStreamHasEncrypt || _firstTrailerHasEncrypt;
				}
				else
				{
					firstId = lastId;
					anyHasEncrypt = _lastXRefStreamHasEncrypt || _lastTrailerHasEncrypt;
				}
			}

			if (IsPdfAPart1)
			{
				firstId = SanitizeNull(Resolve(firstId, null));
				if (firstId == null)
				{
					AddError(PdfAClause.Part1_1_3, "The file trailer dictionary does not contain ID.");
				}

				if (anyHasEncrypt)
				{
					AddError(PdfAClause.Part1_1_3, "The file trailer dictionary contains Encrypt.");
				}

				if (_linearized && firstId != null)
				{
					lastId = SanitizeNull(Resolve(lastId, null));
					if (lastId == null)
					{
						AddError(PdfAClause.Part1_1_3, "The last trailer dictionary in the linearized PDF document does not contain ID.");
					}
					else
					{
						// The two IDs count as equal if they unwrap to the same atom or compare
						// equal with Equals.
						if (firstId.UnwrappedAtom != lastId.UnwrappedAtom && !firstId.Equals(lastId))
						{
							AddError(PdfAClause.Part1_1_3, "The values of the ID's in the first page trailer and the last trailer dictionaries in the linearized PDF document are different.");
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only for a major-1 document when pdfVers is newer: either a higher minor
		/// version, or the same minor version with a positive extension level above _adbeExtLevel.
		/// For example, a document at 1.7 with level 0 and pdfVers 1.7 with level 3 gives true.
		/// </summary>
		internal bool WarnForNotSupporting(PdfVers pdfVers)
		{
			return (_majorVers == 1 && _minorVers >= 0 &&
				(pdfVers.MinorVersion >(int)_minorVers ||
					(pdfVers.MinorVersion == (int)_minorVers && pdfVers.AdbeExtLevel > 0 &&
						pdfVers.AdbeExtLevel > (int)_adbeExtLevel)));
		}
	}
}
