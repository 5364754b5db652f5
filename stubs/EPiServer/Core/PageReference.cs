// Stand-in for the EPiServer CMS 5 host API: reference to a page (id and version).
using System;
using System.Text.RegularExpressions;

namespace EPiServer.Core
{
    [Serializable]
    public class PageReference
    {
        public static readonly PageReference EmptyReference = new PageReference(0);

        public PageReference(int pageId) : this(pageId, 0) { }

        public PageReference(int pageId, int workId)
        {
            ID = pageId;
            WorkID = workId;
        }

        /// <summary>"5" or "5_2" (id, work id).</summary>
        public PageReference(string complexReference)
        {
            if (string.IsNullOrEmpty(complexReference))
                return;
            string[] parts = complexReference.Split('_');
            ID = int.Parse(parts[0]);
            if (parts.Length > 1)
                WorkID = int.Parse(parts[1]);
        }

        public int ID { get; set; }

        public int WorkID { get; set; }

        public bool IsValue()
        {
            return ID > 0;
        }

        /// <summary>Reads the id= (and workid=) query values of a page URL; an empty reference when there are none.</summary>
        public static PageReference ParseUrl(string url)
        {
            if (url == null)
                return EmptyReference;
            Match id = Regex.Match(url, @"[?&]id=(\d+)(?:_(\d+))?", RegexOptions.IgnoreCase);
            if (!id.Success)
                return EmptyReference;
            return new PageReference(int.Parse(id.Groups[1].Value), id.Groups[2].Success ? int.Parse(id.Groups[2].Value) : 0);
        }

        public override string ToString()
        {
            return WorkID > 0 ? ID + "_" + WorkID : ID.ToString();
        }
    }
}
