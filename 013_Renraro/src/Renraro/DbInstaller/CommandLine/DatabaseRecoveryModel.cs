/*
 * Recovery models for --RecoveryModel, defaulting to Full; Run stores the member name as a string.
 */
using System.ComponentModel.DataAnnotations;

namespace Renraro.DbInstaller.CommandLine
{
    internal enum DatabaseRecoveryModel
    {
        [Display(Name = "Full")]
        Full,
        [Display(Name = "Simple")]
        Simple,        
        [Display(Name = "BulkLogged")]
        BulkLogged,
    }
}
