/*
 * Parameters for importing actions, holding how existing actions are handled. Validate throws
 * ImportActionParamsValidationException when that value is not a defined ActionHandling member,
 * for example a value cast from an out-of-range integer.
 */
using System;
using Renraro.Localization;
using Renraro.Model;

namespace Renraro.Model
{
    public class ImportActionParams
    {
        public ActionHandling ExistingActionHandling { get; set; }
                
        public ImportActionParams(){}

        public ImportActionParams(ActionHandling existingActionHandling)
        {
            ExistingActionHandling = existingActionHandling;
        }

        public void Validate()
        {
            if (!Enum.IsDefined(typeof(ActionHandling), ExistingActionHandling)) throw new ImportActionParamsValidationException(LOC.TEXT(LOC.ID.IMPORT_ACTIONS_INVALD_ACTION_HANDLING_ERR_MSG, ExistingActionHandling));
        }
    }
}
