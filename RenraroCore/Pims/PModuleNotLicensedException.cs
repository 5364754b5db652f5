namespace Pims
{
    /// <summary>The installed licence does not hold the module asked for.</summary>
    public class PModuleNotLicensedException : PLicenseException
    {
        public PModuleNotLicensedException(string moduleName) : base($"The module '{moduleName}' is not licensed.")
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
