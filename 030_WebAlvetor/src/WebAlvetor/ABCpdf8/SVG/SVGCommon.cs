using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf8.SVG
{
	/// <summary>
	/// An XmlReader that wraps an XmlTextReader.
	/// </summary>
	internal class SVGXmlReader : XmlValidatingReader {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="reader">An XmlReader.</param>
		public SVGXmlReader(XmlReader reader) : base(reader) {
			// Every reader of this class resolves external references through SimpleUrlResolver.
			// That resolver returns an empty stream for any resolved URI, so external DTDs and
			// entities contribute no content and are not fetched.
			XmlResolver = new SimpleUrlResolver();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="stream">An open stream.</param>
		/// <param name="context">An XmlParserContext.</param>
		public SVGXmlReader(Stream stream, XmlParserContext context) : base(stream, XmlNodeType.Document, context) {
			// Same resolver as the other constructor, so both creation paths treat external links
			// alike.
			XmlResolver = new SimpleUrlResolver();
		}
		/// <summary>
		/// Creates an SVGXmlReader from a stream and a collection of namespaces.
		/// </summary>
		/// <param name="stream">An open stream.</param>
		/// <param name="namespaces">A collection of namespace/URI pairs.</param>
		public static SVGXmlReader createReader(Stream stream, Dictionary<string, string> namespaces) {
			// With a namespace map, its prefixes are predeclared in the parser context, so the
			// document can use them without declaring them itself. An empty map still takes this
			// path; only null skips it.
			if (namespaces != null) {
				XmlNamespaceManager mgr = new XmlNamespaceManager(new NameTable());
				IEnumerator<KeyValuePair<string, string>> item = namespaces.GetEnumerator();
				while (item.MoveNext())
					mgr.AddNamespace(item.Current.Key, item.Current.Value);
				XmlParserContext ctx = new XmlParserContext(null, mgr, null, XmlSpace.None);
				return new SVGXmlReader(stream, ctx);
			}
			// Without a map, no prefixes are predeclared.
			return new SVGXmlReader(new XmlTextReader(stream));
		}
		/// <summary>
		/// Creates an SVGXmlReader from a file or URL and a collection of namespaces.
		/// </summary>
		/// <param name="fileName">The name of a file or URL.</param>
		/// <param name="namespaces">A collection of namespace/URI pairs.</param>
		public static SVGXmlReader Open(string fileName, Dictionary<string, string> namespaces) {
			// .svgz files always go through Open2, which decompresses them, and on runtimes older
			// than 2.0 every file does. The extension match ignores case, so ".SVGZ" also counts.
			if (Environment.Version.Major < 2 
				|| fileName.EndsWith(".svgz", StringComparison.OrdinalIgnoreCase))
				return Open2(fileName, namespaces);
			return createReader(new FileStream(fileName, FileMode.Open, FileAccess.Read), namespaces);
		}
		/// <summary>
		/// XML 1.0 support for ASP.NET 1.0/1.1 support.
		/// </summary>
		/// <param name="fileName">The name of a file.</param>
		/// <param name="namespaces">A collection of namespace/URI pairs.</param>
		protected static SVGXmlReader Open2(string fileName, Dictionary<string, string> namespaces) {
			// Content is decoded and re-encoded with UTF-8, so the parser always receives UTF-8
			// bytes.
			UTF8Encoding enc = new UTF8Encoding();
			if (fileName.EndsWith(".svgz", StringComparison.OrdinalIgnoreCase)) {
				byte[] data = ZipUtility.UnZip(fileName);
				string doc = enc.GetString(data, 0, data.Length);

				// Parse out xmlns:xml
				if (Environment.Version.Major < 2) {
					// Runs only on runtimes before 2.0; elsewhere the text is parsed unchanged.
					// The pattern accepts either quote style and whitespace around the equals
					// sign.
					Regex rx = new Regex("xmlns:xml\\s*=\\s*[\"']http://www.w3.org/XML/1998/namespace[\"']");
					doc = rx.Replace(doc, "");
					return createReader(new MemoryStream(enc.GetBytes(doc)), namespaces);
				}
				return createReader(new MemoryStream(enc.GetBytes(doc)), namespaces);
			}

			// The whole file is read into memory before parsing, and the file is closed before the
			// reader is created.
			StreamReader reader = new StreamReader(fileName, enc);
			string buf = reader.ReadToEnd();
			reader.Close();

			// Parse out xmlns:xml
			if (Environment.Version.Major < 2) {
				Regex rx = new Regex("xmlns:xml\\s*=\\s*[\"']http://www.w3.org/XML/1998/namespace[\"']");
				buf = rx.Replace(buf, "");
				return createReader(new MemoryStream(enc.GetBytes(buf)), namespaces);
			}

			return createReader(new MemoryStream(enc.GetBytes(buf)), namespaces);
		}
	}
	/// <summary>
	/// An XmlUrlResolver that gives empty content for SVG external links.
	/// </summary>
	internal class SimpleUrlResolver : XmlUrlResolver {
		/// <summary>
		/// Constructor.
		/// </summary>
		public SimpleUrlResolver() {
		}
		/// <summary>
		/// Performs the conversion of a URI to an object.
		/// </summary>
		/// <param name="absoluteUri">The URI returned from ResolveUri</param>
		/// <param name="role">Unused.</param>
		/// <param name="ofObjectToReturn">Unused.</param>
		/// <returns>An object.</returns>
		public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
			// Any URI whose AbsoluteUri is non-null yields a new, empty stream, and role and
			// ofObjectToReturn are ignored. The base resolver is reached only when absoluteUri is
			// null.
			if (absoluteUri != null && absoluteUri.AbsoluteUri != null) {
				MemoryStream ms = new MemoryStream();
				return ms;
			}
			// fall back to default impl
			return base.GetEntity(absoluteUri, role, ofObjectToReturn);
		}
	}
}
