using System.Collections.Generic;

namespace ImageStoreNET.CMS
{
    /// <summary>
    /// A property whose value refers to store files; UsedFileURLList lists their URLs.
    /// </summary>
    public interface IQuasaRoTraceableContent
    {
        List<string> UsedFileURLList { get; }
    }
}
