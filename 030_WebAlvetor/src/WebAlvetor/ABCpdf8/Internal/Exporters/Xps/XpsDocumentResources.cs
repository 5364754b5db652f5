/*
 * Keeps one XPS part for each image, font or color context across the whole document, keyed by a
 * name or by the source file path. The first Add* call for a key creates the part on the current
 * page. Later calls for that key, from any page, only link the existing part to the page through
 * AddResource. A per-page URI list stops a part from being linked twice to the same page.
 * BeginPage must come before any Add* or AddResource call on a page, since that list is null
 * otherwise. Font parts are created empty and filled by WriteFont, and CommitAll commits every
 * stored part at the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Xps {
    internal sealed class XpsDocumentResources
    {
        /// <summary>
        /// Document-wide map from key (name or file path) to the part created for it.
        /// </summary>
        private Dictionary<string, XpsResource> _dictionary = new Dictionary<string, XpsResource>();
        /// <summary>
        /// URIs already linked to the current page; it exists only between BeginPage and EndPage.
        /// </summary>
        private List<string> _urisAddedToPage;

        public Dictionary<string, XpsResource> Dictionary
        {
            get { return _dictionary; }
        }

        public void BeginPage()
        {
            _urisAddedToPage = new List<string>();
        }

        public void EndPage()
        {
            _urisAddedToPage = null;
        }

        public string this[string key]
        {
            get
            {
                XpsResource resource;
                if (_dictionary.TryGetValue(key, out resource)) {
                    // Returns the part URI for a known key, or null when the key has not been
                    // added.
                    return resource.Uri.ToString();
                }

                return null;
            }
        }

        public void AddImage(IXpsFixedPageWriter fixedPageWriter, string name, XpsImageType type, BitmapEncoder encoder)
        {
            if (!_dictionary.ContainsKey(name)) {
                // A new key creates, fills and commits the image part at once, and it counts as
                // linked to this page.
                XpsImage image = fixedPageWriter.AddImage(type);
                encoder.Save(image.GetStream());
                image.Commit();
                _dictionary.Add(name, image);
                _urisAddedToPage.Add(image.Uri.ToString());
            } else
                AddResource(fixedPageWriter, name);
        }

        public void AddImage(IXpsFixedPageWriter fixedPageWriter, string name, XpsImageType type, byte[] data)
        {
            if (!_dictionary.ContainsKey(name)) {
                XpsImage image = fixedPageWriter.AddImage(type);
                image.GetStream().Write(data, 0, data.Length);
                image.Commit();
                _dictionary.Add(name, image);
                _urisAddedToPage.Add(image.Uri.ToString());
            } else
                AddResource(fixedPageWriter, name);
        }

        public void AddImage(IXpsFixedPageWriter fixedPageWriter, string path, XpsImageType type)
        {
            if (!_dictionary.ContainsKey(path)) {
                XpsImage image = fixedPageWriter.AddImage(type);
                WriteToStream(image.GetStream(), path);
                image.Commit();
                _dictionary.Add(path, image);
                _urisAddedToPage.Add(image.Uri.ToString());
            } else
                AddResource(fixedPageWriter, path);
        }

        public void AddFont(IXpsFixedPageWriter fixedPageWriter, string name)
        {
            if (!_dictionary.ContainsKey(name)) {
                // Font parts are created empty and not committed here; the content comes later
                // through WriteFont, and CommitAll commits them.
                XpsFont font = fixedPageWriter.AddFont();
                _dictionary.Add(name, font);
                _urisAddedToPage.Add(font.Uri.ToString());
            } else
                AddResource(fixedPageWriter, name);
        }

        public void WriteFont(string name, string path)
        {
            XpsResource resource;
            if (_dictionary.TryGetValue(name, out resource)) {
                System.IO.Stream destStream = resource.GetStream();
                // Truncates first, so writing a font again replaces its content instead of
                // appending to it.
                destStream.SetLength(0);
                // The part's own URI supplies the GUID used to XOR the font header.
                WriteObfuscatedStream(resource.Uri.ToString(), path, destStream);
            } else
                throw new System.InvalidOperationException("Tried to write non-existing font");
        }

        public void WriteFont(string name, System.IO.Stream inStream)
        {
            XpsResource resource;
            if (_dictionary.TryGetValue(name, out resource)) {
                System.IO.Stream destStream = resource.GetStream();
                destStream.SetLength(0);
                WriteObfuscatedStream(resource.Uri.ToString(), inStream, destStream);
            } else
                throw new System.InvalidOperationException("Tried to write non-existing font");
        }

        public void CommitAll()
        {
            foreach (XpsResource resource in _dictionary.Values)
                resource.Commit();
        }

        public void AddColorContext(IXpsFixedPageWriter fixedPageWriter, string path)
        {
            if (!_dictionary.ContainsKey(path)) {
                XpsColorContext colorContext = fixedPageWriter.AddColorContext();
                WriteToStream(colorContext.GetStream(), path);
                colorContext.Commit();
                _dictionary.Add(path, colorContext);
                _urisAddedToPage.Add(colorContext.Uri.ToString());
            } else
                AddResource(fixedPageWriter, path);
        }

        public void AddColorContext(IXpsFixedPageWriter fixedPageWriter, string name, System.IO.Stream inStream)
        {
            if (!_dictionary.ContainsKey(name)) {
                XpsColorContext colorContext = fixedPageWriter.AddColorContext();
                FileUtils.StreamToStream(inStream, colorContext.GetStream());
                colorContext.Commit();
                _dictionary.Add(name, colorContext);
                _urisAddedToPage.Add(colorContext.Uri.ToString());
            } else
                AddResource(fixedPageWriter, name);
        }

        public void AddResource(IXpsFixedPageWriter fixedPageWriter, string name)
        {
            // The key must already be in the map, or the indexer throws KeyNotFoundException. The
            // part is linked using its runtime type and URI, once per page.
            if (!_urisAddedToPage.Contains(_dictionary[name].Uri.ToString())) {
                fixedPageWriter.AddResource(_dictionary[name].GetType(), _dictionary[name].Uri);
                _urisAddedToPage.Add(_dictionary[name].Uri.ToString());
            }
        }

        private void WriteToStream(System.IO.Stream outStream, string resource)
        {
            // Opens the source file read-only and copies the whole file into the part stream.
            using (System.IO.FileStream fileStream = new System.IO.FileStream(resource, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                FileUtils.StreamToStream(fileStream, outStream);
        }

        private void WriteObfuscatedStream(string resourceName, string resourcePath, System.IO.Stream outStream)
        {
            using (System.IO.FileStream fileStream = new System.IO.FileStream(resourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                WriteObfuscatedStream(resourceName, fileStream, outStream);
        }

        private void WriteObfuscatedStream(string resourceName, System.IO.Stream inStream, System.IO.Stream outStream)
        {
            //cut resourceName up to remove uri.
            int startIndex = resourceName.LastIndexOf('/') + 1;
            int count = resourceName.LastIndexOf('.') - startIndex;
            resourceName = resourceName.Substring(startIndex, count);

            //parse resource name as a guid
            Guid guid = new Guid(resourceName);

            //making resourceName string guid-style
            resourceName = guid.ToString("N");

            //storing guid as bytes
            byte[] guidBytes = new byte[16];
            for (int i = 0; i < guidBytes.Length; i++)
                guidBytes[i] = System.Convert.ToByte(resourceName.Substring(i * 2, 2), 16);

            //get first 32 bytes of stream
            byte[] streamBytes = new byte[32];
            // Reads until 32 bytes arrive or the stream ends. The full 32 are written either way, so
            // a stream shorter than 32 bytes leaves zeros in the header.
            inStream.ReadAtLeast(streamBytes, 32, false);

            //xor these bytes
            for (int i = 0; i < 32; i++) {
                // The GUID bytes are used in reverse: stream byte 0 is XORed with GUID byte 15,
                // byte 15 with GUID byte 0, and bytes 16 to 31 repeat the same pattern.
                int guidIndex = (guidBytes.Length - (i % guidBytes.Length)) - 1;
                streamBytes[i] ^= guidBytes[guidIndex];
            }

            //write them

            outStream.Write(streamBytes, 0, 32);

            //write the rest
            FileUtils.StreamToStream(inStream, outStream);
        }


        private bool StreamsAreIdentical(System.IO.Stream inStream1, System.IO.Stream inStream2)
        {
            bool identical = false;

            if (inStream1.Length != inStream2.Length)
                return identical;

            long inStream1Position = inStream1.Position;
            long inStream2Position = inStream2.Position;

            inStream1.Position = 0;
            inStream2.Position = 0;
            int f0 = 0;
            int f1 = 0;
            do {
                f0 = inStream1.ReadByte();
                f1 = inStream2.ReadByte();
            } while (f0 == f1 && f0 != -1 && f1 != -1);

            if (f0 == f1)
                identical = true;

            inStream1.Position = inStream1Position;
            inStream2.Position = inStream2Position;

            return identical;
        }
    }
}
