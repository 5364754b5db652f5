using System;

namespace Pims.Dal
{
    /// <summary>A binary id and the id it is copied or moved to.</summary>
    public class GuidMap
    {
        public GuidMap(Guid source, Guid target)
        {
            Source = source;
            Target = target;
        }

        public Guid Source { get; }
        public Guid Target { get; }
    }
}
