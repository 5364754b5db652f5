using System.Collections.Generic;

namespace Pims.Api.Reporting.Publications {
  /// <summary>A chapter of a publication: its title, report and the items it shows.</summary>
  public class PublicationChapter {
    public string Title { get; set; }
    public string ReportName { get; set; }
    public List<int> ItemIDs { get; } = new List<int>();
  }
}
