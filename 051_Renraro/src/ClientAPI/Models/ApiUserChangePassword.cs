/*
 * Request body for a password change. Validate throws a localized ArgumentNullException when
 * either password is null, so it must run before the values are used.
 */
using System;
using Renraro.Localization;

namespace Renraro.ClientAPI.Models
{
    public class ApiUserChangePassword
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }

        public void Validate()
        {
            // Only null fails; empty strings pass.
            if (NewPassword == null || OldPassword == null)
            {
                throw new ArgumentNullException(LOC.TEXT(LOC.ID._2898877_Missing_parameters));
            }
        }
    }
}
