/*
 * Handles album-id page properties during mirroring by swapping between a numeric album id and an
 * "exp:"-prefixed album path. On export, SetImageFileName walks from the album up through its
 * parents to build a value such as "exp:Root/Events/Summer". On import, SetNewId walks that path
 * down from the root album, creates any album that is missing, and writes the final album id back.
 * IsExported and IsImported tell the two forms apart by the "exp:" marker, and the file and
 * conversion-format members return null or the property unchanged.
 */
namespace QuasaRo.EPiServer5.Mirroring
{
    using System;
    using ImageStoreNET.Classes.Data;
    using ImageStoreNET.Classes.Util;
    using EPiServer.Core;
    using System.IO;

    /// <summary>
    /// MirroringPropertyAlbum takes care of a specific
    /// EPiServer Datatype (Albums page) for mirroring.
    /// </summary>
    class MirroringPropertyAlbum : IMirroringProperty
    {
        public DataObject GetDataObject(RawProperty rawProperty)
        {
            return null;
        }

        public FileInfo GetExportingFile(RawProperty rawProperty)
        {
            return null;
        }

        public string GetVirtualFilename(RawProperty rawProperty)
        {
            return null;
        }

        public RawProperty SetNewId(RawProperty rawProperty, string newId)
        {
            Album album = DataFactory.Instance.RootAlbum;
            // Removes every "exp:" occurrence, so "exp:Root/Events" becomes "Root/Events" before
            // it is split on "/".
            string path = rawProperty.Value.Replace("exp:", "");
            string[] paths = path.Split('/');

            // The first segment is skipped when it equals the root album's name, compared
            // case-insensitively, because the walk already starts at the root.
            int i = 0;
            // check if RootAlbum is mentioned in the first part of the 
            // path. If it is then skip it.
            if (paths[0].ToLower() == DataFactory.Instance.RootAlbum.Name.ToLower())
            {
                i = 1;
            }

            // step through the album path. If an album dosent exist then create it.
            for (; i < paths.Length; i++)
            {
                bool found = false;
                
                // Child names match case-insensitively, and the first match wins when siblings
                // share a name.
                foreach (Album a in album.ChildAlbums)
                {
                    if (a.Name.ToLower() == paths[i].ToLower())
                    {
                        album = a;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    int parentId = album.Id;
                    // A missing segment becomes a new album under the current one and is saved
                    // before the walk continues. Later segments are then looked up and created
                    // beneath it.
                    album = new Album(paths[i], 0);
                    album.ParentAlbumId = parentId;
                    DataFactory.Instance.UpdateAlbum(album);                    
                }
            }
            // The property ends up holding the id of the last album on the path.
            rawProperty.Value = album.Id.ToString();
            return rawProperty;
        }

        public bool IsImported(RawProperty rawProperty)
        {
            // Any value without "exp:" counts as imported, including an empty string.
            return !rawProperty.Value.Contains("exp:");
        }

        public bool IsExported(RawProperty rawProperty)
        {
            return rawProperty.Value.Contains("exp:");
        }

        public RawProperty SetImageFileName(RawProperty rawProperty, string filename)
        {
            if (String.IsNullOrEmpty(rawProperty.Value))
                return rawProperty;

            // A non-empty value must be a numeric album id, since Int32.Parse throws otherwise.
            int id = Int32.Parse(rawProperty.Value);
            Album album = DataFactory.Instance.GetAlbum(id, DataFactory.Instance.SystemUser, EffectiveAlbumRights.None, false);

            string path = album.Name;
            Album parent = album.ParentAlbum;
            // Prepends each ancestor's name until reaching an album with no parent, so the root
            // album's name becomes the first segment.
            while (parent != null)
            {
                path = parent.Name + "/" + path;
                parent = parent.ParentAlbum;
            }
            rawProperty.Value = "exp:" + path;

            return rawProperty;
        }

        public ImageStorageTypes GetImportImageStorageTypes(RawProperty rawProperty)
        {
            return ImageStorageTypes.Database;
        }
      
        public ConversionFormat GetExportConversionFormat(RawProperty rawProperty)
        {
            return null;
        }

        public RawProperty SetImportConversionFormat(RawProperty rawProperty, int formatId)
        {
            return rawProperty;
        }

        public RawProperty Initialize(object sender, EPiServer.Core.Transfer.TransformPropertyEventArgs e)
        {
            return e.PropertySource;
        }
        
    }
}
