/*
 * Declares the storage contract that publication code works through. Chapters are saved and read
 * back by integer chapter ID as DevExpress printing-system pages, along with page counts, page
 * item IDs, bookmark trees and inserted optional pages. Report data comes back as DataSets.
 */
using DevExpress.XtraPrinting;
using Renraro.API;
using Renraro.Queries.Xml;
using Pims.Api.Queries;
using System.Collections.Generic;
using System.Data;

namespace Pims.Api.Reporting.Publications {
  public interface IPublicationRepo {
    void SaveChapter(PublicationChapter chapter, int chapterID);
    IEnumerable<PrintingSystem> ChapterPagesFor(int chapterID);
    IEnumerable<PageItemIDs> FindPageItemIDsFor(int chapterID);
    int PageCountFor(int chapterID);
    DataSet GetMergedReportDataFor(IEnumerable<int> contentIDs);
    void Clean();
    void CopyToLastRunPath();
    /// <summary>
    /// Receives an informer for long-running work alongside the query inputs.
    /// </summary>
    DataSet PopulateStructured(DataTable structureTable, int rhsTypeID, int lhsTypeID, PXmlSuperQuery superQuery, PXmlOutputParamsContainerList outputParamsContainerList, ILongJobInformer informer);
    void InsertOptionalPagesIntoChapter(int chapterID, IEnumerable<PrintingSystem> pages);
    PublicationBookmarkTree LoadBookmarks(int chapterID);
    void SaveBookmarks(int chapterID, PublicationBookmarkTree bookmarks);
  }
}
