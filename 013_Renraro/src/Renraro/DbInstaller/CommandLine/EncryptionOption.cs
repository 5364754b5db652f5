/*
 * Modes for --Encrypt, defaulting to Optional; the member name becomes the connection string's
 * Encrypt value.
 */
using System.ComponentModel.DataAnnotations;

namespace Renraro.DbInstaller.CommandLine
{
    internal enum EncryptionOption
    {
        [Display(Name = "Optional")]
        Optional,
        [Display(Name = "Mandatory")]
        Mandatory,        
        [Display(Name = "Strict")]
        Strict,
    }

}
