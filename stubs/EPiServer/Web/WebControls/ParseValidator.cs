// Stand-in for the EPiServer CMS 5 host API: validator checking that a property's edit value parses.
using System.Web.UI.WebControls;

namespace EPiServer.Web.WebControls
{
    public class ParseValidator : BaseValidator
    {
        protected override bool EvaluateIsValid()
        {
            return true;
        }
    }
}
