/*
 * Two validation outcomes; an unset value defaults to Succes, value zero.
 */
using Renraro.Model;
using System.ComponentModel.DataAnnotations;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
    public enum ValidationStatus
    {
        Succes,
        Failed
    }	
}
