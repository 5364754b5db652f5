/*
 * Builds an XML element tree of font entries for a DocumentContext and stores it in its own
 * package part. The constructor creates that part and links it from document.mdu(). WriteObject
 * filters each Candidate and keeps one per aafb() key, giving each a unique name. When allowed, it
 * embeds the font data as a separate part related from the resource part. Dispose hands the XML
 * and part to document.mdf and disposes every kept Candidate, so all WriteObject calls must come
 * before Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml;

internal sealed class PackageWriter<TBuilder, TValue> : IDisposable where TBuilder : Codecs.Builder<TBuilder, TValue>, new()
{
	private DocumentContext<TBuilder, TValue> document;

	/// <summary>
	/// Keyed by aafb() through NintComparer, with one Candidate per key. Dispose later disposes
	/// every value here.
	/// </summary>
	private SortedDictionary<IntPtr, Candidate> fonts;

	/// <summary>
	/// Holds a use count per base name and marks suffixed names as taken, for GetUniqueName.
	/// </summary>
	private Dictionary<string, int> nameCounts;

	private XmlDocument xmlDocument;

	private PackagePart resourcePart;

	private XmlElement rootElement;

	public PackageWriter(DocumentContext<TBuilder, TValue> gdpDocument)
	{
		document = gdpDocument;
		fonts = new SortedDictionary<IntPtr, Candidate>(new NintComparer());
		nameCounts = new Dictionary<string, int>();
		resourcePart = document.mdt().CreatePart(new Uri(StringTable.adwg(1990325903), UriKind.Relative), StringTable.adwg(1990325921), document.mdw());
		string text = StringTable.adwg(1990326012) + document.mdy();
		// The relationship id is a fixed prefix plus document.mdy(); EmbedFont builds its ids the
		// same way.
		document.mdu().CreateRelationship(new Uri(StringTable.adwg(1990325510), UriKind.Relative), TargetMode.Internal, StringTable.adwg(1990325522), text);
		xmlDocument = new XmlDocument(gdpDocument.mdz().NameTable);
		rootElement = xmlDocument.CreateElement(StringTable.adwg(1990325614), StringTable.adwg(1990327340));
		rootElement.SetAttribute(StringTable.adwg(1990325628), StringTable.adwg(1990325012));
		xmlDocument.AppendChild(rootElement);
	}

	public void Dispose()
	{
		// A non-null resourcePart means mdf has not yet run. Setting it to null makes a second
		// Dispose skip the hand-off.
		if (resourcePart != null)
		{
			document.mdf(xmlDocument, resourcePart);
			resourcePart = null;
		}
		foreach (Candidate value in fonts.Values)
		{
			value?.Dispose();
		}
		fonts.Clear();
		nameCounts.Clear();
	}

	/// <summary>
	/// Returns null for a Candidate with no aafd(), a Type3 kind, a failed mode check or a false
	/// aaev(). A key that is already stored returns the stored Candidate; only the aafd() check
	/// runs before that lookup.
	/// </summary>
	public Candidate WriteObject(XmlBuilder defActions, Candidate font)
	{
		if (font.aafd() == null)
		{
			return null;
		}
		if (fonts.TryGetValue(font.aafb(), out var value))
		{
			return value;
		}
		if (font.aaex() == Candidate.ContentItemKind.Type3)
		{
			return null;
		}
		// Restricted mode accepts only aaet(); every other mode accepts aaes() or aaet().
		if (document.mds() == dis.ExportMode.Restricted)
		{
			if (!font.aaet())
			{
				return null;
			}
		}
		else if (!font.aaes() && !font.aaet())
		{
			return null;
		}
		if (!font.aaev())
		{
			return null;
		}
		string text = null;
		string text2 = null;
		// Embeds only when aafr() is true and aafv() is false. text receives the GUID name and
		// text2 the relationship id.
		if (font.aafr() && !font.aafv())
		{
			text2 = EmbedFont(font, out text);
		}
		// Must come before GetUniqueName, which reads fonts[font.aafb()] and would throw
		// KeyNotFoundException otherwise.
		fonts.Add(font.aafb(), font);
		XmlElement xmlElement = defActions.psv(xmlDocument, rootElement, defActions.pss(StringTable.adwg(1990325634)), defActions.pss(StringTable.adwg(1990325655), GetUniqueName(font)));
		if (text != null)
		{
			// Only an embedded font gets a child element. aafn() and aafp() choose one of four
			// element names, each carrying the relationship id and the GUID name in the same
			// format.
			if (font.aafn() && font.aafp())
			{
				defActions.psv(xmlDocument, xmlElement, defActions.pss(StringTable.adwg(1990325668)), defActions.pss(StringTable.adwg(1990324783), text2.ToString(), StringTable.adwg(1990325012)), defActions.pss(StringTable.adwg(1990325692), string.Format(StringTable.adwg(1990325708), text)));
			}
			else if (font.aafn())
			{
				defActions.psv(xmlDocument, xmlElement, defActions.pss(StringTable.adwg(1990325714)), defActions.pss(StringTable.adwg(1990324783), text2.ToString(), StringTable.adwg(1990325012)), defActions.pss(StringTable.adwg(1990325692), string.Format(StringTable.adwg(1990325708), text)));
			}
			else if (font.aafp())
			{
				defActions.psv(xmlDocument, xmlElement, defActions.pss(StringTable.adwg(1990325740)), defActions.pss(StringTable.adwg(1990324783), text2.ToString(), StringTable.adwg(1990325012)), defActions.pss(StringTable.adwg(1990325692), string.Format(StringTable.adwg(1990325708), text)));
			}
			else
			{
				defActions.psv(xmlDocument, xmlElement, defActions.pss(StringTable.adwg(1990325752)), defActions.pss(StringTable.adwg(1990324783), text2.ToString(), StringTable.adwg(1990325012)), defActions.pss(StringTable.adwg(1990325692), string.Format(StringTable.adwg(1990325708), text)));
			}
		}
		return font;
	}

	/// <summary>
	/// The name is fixed on the stored Candidate for the key and copied to any other Candidate that
	/// shares it. With aafv() true, aafh() is used as it is. Otherwise the base name aaff() is used
	/// unchanged the first time, then suffixed with a separator and a counter, skipping names
	/// already in nameCounts. Example: a first base F gets F, and F's count becomes 1; a second
	/// gets F plus separator plus 1, which is marked taken, and F's count becomes 2.
	/// </summary>
	internal string GetUniqueName(Candidate font)
	{
		if (font.aaez() == null)
		{
			Candidate registered = fonts[font.aafb()];
			if (registered.aaez() == null)
			{
				if (registered.aafv())
				{
					registered.aafa(registered.aafh());
				}
				else
				{
					nameCounts.TryGetValue(registered.aaff(), out var counter);
					if (counter > 0)
					{
						while (true)
						{
							registered.aafa(registered.aaff() + StringTable.adwg(1990325269) + counter);
							nameCounts.TryGetValue(registered.aaez(), out var existing);
							if (existing <= 0)
							{
								break;
							}
							counter++;
						}
						nameCounts[registered.aaez()] = 1;
					}
					else
					{
						registered.aafa(registered.aaff());
					}
					nameCounts[registered.aaff()] = counter + 1;
				}
			}
			if (font != registered)
			{
				font.aafa(registered.aaez());
			}
		}
		return font.aaez();
	}

	/// <summary>
	/// A fresh number from mdy() feeds both the part URI and the relationship id. TrueType gets one
	/// suffix and content type, every other kind the other pair. The relationship is created from
	/// resourcePart, so this must run before Dispose sets it to null.
	/// </summary>
	private string EmbedFont(Candidate font, out string fileName)
	{
		int num = document.mdy();
		string text = StringTable.adwg(1990326012) + num;
		Uri uri = new Uri(string.Format(StringTable.adwg(1990325272), num, (font.aaex() == Candidate.ContentItemKind.TrueType) ? StringTable.adwg(1990212993) : StringTable.adwg(1990325309)), UriKind.Relative);
		string contentType = (((font.aaex() == Candidate.ContentItemKind.TrueType) ? StringTable.adwg(1990325389) : StringTable.adwg(1990325314)));
		PackagePart packagePart = document.mdt().CreatePart(uri, contentType, document.mdw());
		resourcePart.CreateRelationship(uri, TargetMode.Internal, StringTable.adwg(1990325410), text);
		fileName = WriteObfuscatedFont(font.aafl(), packagePart.GetStream(FileMode.Create, FileAccess.Write));
		return text;
	}

	/// <summary>
	/// The 16-byte key is parsed as hex pairs taken backwards from the end of the formatted GUID,
	/// so key[0] is its last pair. Up to 32 source bytes are read in a loop that stops when the
	/// buffer is full or a read returns 0. Each byte is XORed with key[k % 16], so the key is
	/// applied twice; the 32 bytes are written, and the rest is copied unchanged. Returns the GUID
	/// in default form, uppercased.
	/// </summary>
	private string WriteObfuscatedFont(Stream decryptedData, Stream binaryData)
	{
		Guid guid = Guid.NewGuid();
		string text = guid.ToString(StringTable.adwg(1990503333)).ToUpperInvariant();
		byte[] array = new byte[16];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = Convert.ToByte(text.Substring(text.Length - (i + 1) * 2, 2), 16);
		}
		byte[] array2 = new byte[32];
		int num = decryptedData.Read(array2, 0, 32);
		for (int j = num; j < 32 && num > 0; j += num)
		{
			num = decryptedData.Read(array2, j, 32 - j);
		}
		for (int k = 0; k < 32; k++)
		{
			int num2 = k % array.Length;
			array2[k] ^= array[num2];
		}
		binaryData.Write(array2, 0, 32);
		FileUtilities.CopyStream(decryptedData, binaryData);
		return guid.ToString().ToUpperInvariant();
	}
}
