using System;

namespace Pims.Dal
{
    /// <summary>A stored file's id and the id it is copied or moved to.</summary>
    public class GuidMap
    {
        public readonly Guid Source;
        public readonly Guid Target;

        public GuidMap(Guid source, Guid target)
        {
            Source = source;
            Target = target;
        }
    }
}
