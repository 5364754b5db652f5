// Stand-in for the Norrovia host API: base of the data-integration providers a job file names.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Norrovia.DataIntegration.Integration.Interfaces;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Integration
{
    public abstract class BaseProvider : ISource, IDestination
    {
        public string WorkingDirectory { get; set; }

        public string FilesFolderName { get; set; }

        /// <summary>Reads the provider's settings (child elements of its source/destination element).</summary>
        public abstract void Load(XElement settings);

        public virtual IEnumerable<Dictionary<string, string>> ReadRows()
        {
            throw new NotSupportedException(GetType().Name + " cannot be a source.");
        }

        public virtual bool Write(IEnumerable<Dictionary<string, string>> rows, ILogger logger)
        {
            throw new NotSupportedException(GetType().Name + " cannot be a destination.");
        }
    }
}
