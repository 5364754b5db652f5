/*
 * Data contract carrying the numeric sign-in code for multi-factor authentication.
 */
using System.Runtime.Serialization;

namespace Renraro.ClientAPI.Models.Users
{
    [DataContract]
    public class MultiFactorAuthenticationContract
    {
        [DataMember]
        public int SignInCode { get; set; }
    }
}
