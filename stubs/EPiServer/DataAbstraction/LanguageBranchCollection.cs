// Stand-in for the EPiServer CMS 5 host API: a list of language branches.
using System.Collections.Generic;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranchCollection : List<LanguageBranch>
    {
    }
}
