using System.Collections;
using System.Reflection;

namespace Pims
{
    /// <summary>
    /// The application: its version and the steps of the database setup.
    /// </summary>
    public static class APP
    {
        private static readonly System.Version _version = typeof(APP).Assembly.GetName().Version;

        /// <summary>Major and minor version, e.g. "1.0".</summary>
        public static string NamedVersion => _version.ToString(2);

        /// <summary>All four parts of the version.</summary>
        public static string FullyNamedVersion => _version.ToString(4);

        /// <summary>
        /// Moves the setup arguments to the install step.
        /// </summary>
        public static string GetNextSetupForm(IDictionary args)
        {
            return SetStep(args, "Install");
        }

        /// <summary>
        /// Moves the setup arguments to the upgrade step.
        /// </summary>
        public static string GetNextUpgradeForm(IDictionary args)
        {
            return SetStep(args, "Upgrade");
        }

        private static string SetStep(IDictionary args, string step)
        {
            args["SetupStep"] = step;
            return step;
        }
    }
}
