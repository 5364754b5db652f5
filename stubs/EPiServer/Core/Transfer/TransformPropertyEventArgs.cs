// Stand-in for the EPiServer CMS 5 host API: arguments of the export/import property events.
using System;

namespace EPiServer.Core.Transfer
{
    public class TransformPropertyEventArgs : EventArgs
    {
        public TransformPropertyEventArgs(RawProperty source, PropertyData destination)
        {
            PropertySource = source;
            PropertyDestination = destination;
        }

        public RawProperty PropertySource { get; set; }

        public PropertyData PropertyDestination { get; set; }

        public bool IsHandled { get; set; }
    }
}
