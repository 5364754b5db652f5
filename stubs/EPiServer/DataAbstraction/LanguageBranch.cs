// Stand-in for the EPiServer CMS 5 host API: a content language of the site.
using System.Globalization;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch
    {
        private static readonly LanguageBranchCollection _branches = new LanguageBranchCollection();

        public LanguageBranch(string languageId, bool enabled)
        {
            Culture = CultureInfo.GetCultureInfo(languageId);
            Enabled = enabled;
        }

        public CultureInfo Culture { get; private set; }

        public bool Enabled { get; set; }

        /// <summary>The site's language branches; the host fills it.</summary>
        public static LanguageBranchCollection All
        {
            get { return _branches; }
        }

        public static LanguageBranchCollection ListEnabled()
        {
            LanguageBranchCollection enabled = new LanguageBranchCollection();
            enabled.AddRange(_branches.FindAll(b => b.Enabled));
            return enabled;
        }
    }
}
