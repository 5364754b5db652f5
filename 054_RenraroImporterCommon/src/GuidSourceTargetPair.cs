/*
 * Immutable holder that pairs a source Guid and its binary variant state with a target Guid; all
 * three fields are set once in the constructor.
 */
using System;
using Renraro.Model;

namespace Renraro.ImporterCommon
{
    public class GuidSourceTargetPair
    {
        public readonly Guid Source;
        public readonly BinaryVariantState SourceBinaryVariantState;
        public readonly Guid Target;

        public GuidSourceTargetPair(Guid source, BinaryVariantState sourceBinaryVariantState, Guid target)
        {
            Source = source;
            Target = target;
            SourceBinaryVariantState = sourceBinaryVariantState;
        }
    }
}
