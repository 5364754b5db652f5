// Stand-in for the EPiServer CMS 5 host API: handler of the page save/create events.
namespace EPiServer.Core
{
    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
