using System.Collections.Generic;

namespace Pims.Api.Reporting.Publications {
  /// <summary>The bookmarks of a chapter: a tree of titled page links.</summary>
  public class PublicationBookmarkTree {
    public string Title { get; set; }
    public int PageNo { get; set; }
    public List<PublicationBookmarkTree> Children { get; } = new List<PublicationBookmarkTree>();
  }
}
