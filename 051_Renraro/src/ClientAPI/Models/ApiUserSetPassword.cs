/*
 * Request body holding only a new password. Validate throws a localized ArgumentNullException when
 * NewPassword is null, and an empty string still passes.
 */
using System;
using FR = Renraro.Localization.LOC;
using Renraro.Localization;

namespace Renraro.ClientAPI.Models
{
    public class ApiUserSetPassword
    {
        public string NewPassword { get; set; }

        public void Validate()
        {
            if (NewPassword == null)
            {
                throw new ArgumentNullException(FR.TEXT(FR.ID._2898877_Missing_parameters));
            }
        }
    }
}
