/*
 * Runs as a scheduled task that splits the comma-separated rule selection into ids and passes
 * them, with the detach flag, to ProductAssignmentService to assign products to groups. The same
 * service instance also fills the rule selection box with id-to-name pairs through GetOptions.
 */
using System;
using System.Collections;
using Norrovia.Ecommerce.Products.ProductAssignment;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;


namespace Norrovia.Scheduling.GroupProductRelationAddIn
{
    [AddInName("Norrovia.Scheduling.GroupProductRelationAddIn"), AddInLabel("Assign products to one or more groups, depending on some rules"), 
     AddInDescription("Assign products to one or more groups, depending on some rules"), AddInIgnore(false)]
    public class GroupProductRelationAddIn : BaseScheduledTaskAddIn, IDropDownOptions
    {
        [AddInLabel("Assignment rules"), AddInParameter("AssignmentRules"),
         AddInParameterEditor(typeof(SelectionBoxParameterEditor), "leftheader=All rules;rightheader=Selected rules;translateheaders=true;showsearchbox=true")]
        public string AssignmentRules { get; set; }

        [AddInLabel("Don't detach products"), AddInParameter("DoNotDetachProducts"),
         AddInParameterEditor(typeof(YesNoParameterEditor), "inputClass=inputControl")]
        public bool DoNotDetachProducts { get; set; }
        /// <summary>
        /// One service instance per add-in object serves both the option list and the run.
        /// </summary>
        private readonly ProductAssignmentService RulesService = new ProductAssignmentService();

        public override bool Run()
        {
            // An unset or empty selection reports failure without calling the service.
            if (string.IsNullOrEmpty(AssignmentRules)) return false;
            // RemoveEmptyEntries drops blanks, so "3,,7," yields ["3","7"].
            var ruleId = AssignmentRules.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries);
            RulesService.AssignProductsToGroups(ruleId, DoNotDetachProducts);
            return true;
        }

        public virtual Hashtable GetOptions(string dropdownName)
        {
            Hashtable assignmentRules = new Hashtable();

            // Any other dropdown name gets an empty table.
            if (dropdownName == "AssignmentRules")
            {
                var rules = RulesService.GetRules();
                foreach (ProductAssignmentRule rule in rules)
                {
                    // Hashtable.Add throws on a duplicate key, so two rules sharing an Id would
                    // make building the list fail.
                    assignmentRules.Add(rule.Id, rule.Name);
                }
            }

            return assignmentRules;
        }
    }
}
