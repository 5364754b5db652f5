/*
 * Chooses the managed wrapper class for a native indirect object by switching on its numeric Type
 * code. Many codes share StreamObject, and any unlisted code gets a plain IndirectObject, so
 * Create never returns null for a valid input. Copy clones the native object and wraps the clone
 * through the same dispatch, but with no ObjectSoup attached.
 */
using System;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf8.Objects
{
    internal static class IndirectObjectFactory
    {
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			// Each case passes the native object and the soup straight to the wrapper's internal
			// constructor; only the chosen class decides which typed properties are available.
			switch ( inIndirectObject.Type ) {
				case 1667331169:
                    return new Catalog(inIndirectObject, inObjects);
                case 1885431667:
                    return new Pages(inIndirectObject, inObjects);
                case 1885431653:
                    return new Page(inIndirectObject, inObjects);
                case 1634627183:
                    return new Annotation(inIndirectObject, inObjects);
                // Several distinct codes map to StreamObject rather than to dedicated classes, so
                // their wrappers expose only stream-level members.
                case 1937011309:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1869968492:
                    return new Outline(inIndirectObject, inObjects);
                case 1718578804:
                    return new FontObject(inIndirectObject, inObjects);
                case 1651470187:
                    return new Bookmark(inIndirectObject, inObjects);
                case 1768776039:
                    return new ImageLayer(inIndirectObject, inObjects);
                case 1785750887:
                    return new PixMap(inIndirectObject, inObjects);
                case 1952807028:
                    return new TextLayer(inIndirectObject, inObjects);
                case 1818848869:
                    return new GraphicLayer(inIndirectObject, inObjects);
                case 2003135846:
                    return new ViewLayer(inIndirectObject, inObjects);
                case 1667326836:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1735551332:
                    return new StreamObject(inIndirectObject, inObjects);
                case 2003136627:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1668246643:
                    return new ColorSpace(inIndirectObject, inObjects);
                case 1768121200:
                    return new IccProfile(inIndirectObject, inObjects);
                case 2020762982:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1735553908:
                    return new GraphicsState(inIndirectObject, inObjects);
                case 1868723060:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1719168866:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1953067105:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1936943201:
                    return new StreamObject(inIndirectObject, inObjects);
                case 1936094574:
                    return new StreamObject(inIndirectObject, inObjects);
                // Unrecognised codes still get a wrapper, but only with the members of the
                // IndirectObject base class.
                default:
                    return new IndirectObject(inIndirectObject, inObjects);
			}
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			NIndirectObject lNextObject = inIndirectObject.Clone();
			// The null soup leaves the copy unattached. For a ColorSpace copy, IccProfile returns
			// null and its setter throws, because both depend on the soup.
			return Create(lNextObject, null);
		}
    }
}
