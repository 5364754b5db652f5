using System.Globalization;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal static class BookmarkBuilder
    {
        public static int MakeAndAddBookmark(Doc doc, string rect, string title, int pageId)
        {
            Bookmark b = Bookmark.Create();
            doc.Bookmark.Add(b);
            int bookmarkId = b.ID;

            double[] rectv = ConversionUtils.RectToDoubles(rect);
            doc.SetInfo(bookmarkId, "/Title:Text", title);
            // Destination x is the left edge and y is the top, so rect "10 20 110 220" gives "[
            // 0 /XYZ 10 220 0 ]". An unreadable rect gives null coordinates.
            doc.SetInfo(bookmarkId, "/Dest", string.Format(CultureInfo.InvariantCulture, "[ 0 /XYZ {0} {1} 0 ]", rectv == null ? "null" : (object)rectv[0], rectv == null ? "null" : (object)rectv[3]));
            // The page reference replaces the placeholder first element of the destination array.
            doc.SetInfo(bookmarkId, "/Dest[0]:Ref", pageId);

            return bookmarkId;
        }
    }
}
