using System.Collections.Generic;

namespace Pims.Api.Reporting.Publications {
  /// <summary>The items shown on one page of a chapter.</summary>
  public class PageItemIDs {
    public PageItemIDs(int pageNo, IEnumerable<int> itemIDs) {
      PageNo = pageNo;
      ItemIDs = new List<int>(itemIDs);
    }

    public int PageNo { get; }
    public List<int> ItemIDs { get; }
  }
}
