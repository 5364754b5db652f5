using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class AlbumList : List<Album>
    {
    }
}
