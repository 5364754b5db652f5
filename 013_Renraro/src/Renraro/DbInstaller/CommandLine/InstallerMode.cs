/*
 * Mode for --Mode, defaulting to Upgrade; any value other than Install runs an upgrade.
 */
using System.ComponentModel.DataAnnotations;

namespace Renraro.DbInstaller.CommandLine
{
    internal enum InstallerMode
    {
        [Display(Name = "Upgrade")]
        Upgrade,
        [Display(Name = "Install")]
        Install,
    }
}
