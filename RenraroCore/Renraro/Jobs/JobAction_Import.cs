using System;
using System.Xml.Linq;
using Renraro.Api.Import;

namespace Renraro.Jobs
{
    public class JobAction_Import : JobAction_Base
    {
        public JobAction_Import() : base(JobActionType.Import)
        {
        }

        /// <summary>The name of an ImportType.</summary>
        public string ImportType { get; set; }
        public string Context { get; set; }
        public Guid? BinaryId { get; set; }
        public string Filename { get; set; }

        /// <summary>True when the stored binary is a zip holding the file.</summary>
        public bool IsZipped { get; set; }

        public XDocument Parameters { get; set; }

        public BinaryStorageKind GetBinaryStoragerKind()
        {
            return IsZipped ? BinaryStorageKind.Zipped : BinaryStorageKind.None;
        }
    }
}
