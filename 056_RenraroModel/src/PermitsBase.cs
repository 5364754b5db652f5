/*
 * Checks that a Permits flag set is an allowed combination, and throws
 * UserInformationGroupPermitValidationException with a localized message for the first rule it
 * breaks. Read access is required. Create, delete and type-variant change each need edit, and
 * editing feature values needs reading them. The permit classes that derive from this type share
 * the check.
 */
using Renraro.Localization;

namespace Renraro.Model
{
    public abstract class PermitsBase
    {
        public Permits Permits { get; set; }

        public void Validate()
        {
            // A flag is absent when masking leaves zero. For example, Permits holding only CanEdit
            // fails here because the CanRead bit is clear.
            if ((Permits & Permits.CanRead) == 0)
            {
                throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTREAD));
            }

            if (((Permits & Permits.CanCreate) > 0 && (Permits & Permits.CanEdit) == 0)) //can't have sub-permit without edit
            {
                throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTCREATE));
            }

            if (((Permits & Permits.CanDelete) > 0 && (Permits & Permits.CanEdit) == 0)) //can't have sub-permit without edit
            {
                throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTDELETE));
            }

            if (((Permits & Permits.CanChangeTypeVariant) > 0 && (Permits & Permits.CanEdit) == 0)) //can't have sub-permit without edit
            {
                throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTCHANGETYPEVARIANT));
            }

            if (((Permits & Permits.CanReadFeatureValues) > 0 && (Permits & Permits.CanReadFeatureValues) == 0)) //can't have sub-permit without read
            {
                throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTREADFEATUREVALUE));
            }

            // Applies only when the edit-feature-values bit is set; the read-feature-values bit
            // must then be set too, or the method throws.
            if ((Permits & Permits.CanEditFeatureValues) > 0)
            {

                if ((Permits & Permits.CanReadFeatureValues) == 0 || (Permits & Permits.CanEditFeatureValues) == 0)
                {
                    throw new UserInformationGroupPermitValidationException(LOC.TEXT(LOC.ID.ERR_USERINFORMATIONGROUPPERMIT_CANTEDITFEATUREVALUE));
                }
            }
        }
    }
}
