// Stand-in for the EPiServer CMS 5 host API: a unified file kept in versions.
namespace EPiServer.Web.Hosting
{
    public interface IVersioningFile
    {
        void CheckOut();

        void CheckIn(string comment);
    }
}
