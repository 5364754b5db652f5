/*
 * Sorts binaries by where they came from once uploading is done, and tracks the fresh ids handed
 * out for each binary data id. BinaryProviderStats checks each IBinaryData item and then files its
 * id into one of three lists by origin: uploaded now, already present, or found through an
 * original binary variant. BinaryUsageContainer maps each binary data id to every Guid generated
 * for it, so those ids can later be looked up or turned into GuidMap pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;
using Renraro.Model;

namespace Renraro.ImporterCommon
{
    /// <summary>
    /// Origin counts for a finished upload run, filled once in the constructor; the public lists
    /// stay open to callers to change.
    /// </summary>
    public class BinaryProviderStats
    {
        public readonly List<Guid> UploadedBinaryIds;
        public readonly List<Guid> PreviouslyUploadedBinaryIds;
        public readonly List<GuidSourceTargetPair> SourceTargetBinaryIdPairs;

        /// <summary>
        /// Each item is validated before it is added, so the first bad item throws out of the
        /// constructor and no object is returned.
        /// </summary>
        public BinaryProviderStats(List<IBinaryData> binaryDataAfterUploading)
        {
            UploadedBinaryIds = new List<Guid>();
            PreviouslyUploadedBinaryIds = new List<Guid>();
            SourceTargetBinaryIdPairs = new List<GuidSourceTargetPair>();

            foreach (IBinaryData binaryData in binaryDataAfterUploading)
            {
                validateBinaryData(binaryData);
                addBinaryData(binaryData);
            }
        }

        /// <summary>
        /// Labels line up with the lists: Found in Renraro is the source/target pair count.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Uploaded: {0} - Prev. uploaded: {1} - Found in Renraro: {2}", UploadedBinaryIds.Count, PreviouslyUploadedBinaryIds.Count, SourceTargetBinaryIdPairs.Count);
        }

        public int TotalCount
        {
            get
            {
                return UploadedBinaryIds.Count + PreviouslyUploadedBinaryIds.Count + SourceTargetBinaryIdPairs.Count;
            }
        }

        public int UploadedCount
        {
            get
            {
                return UploadedBinaryIds.Count;
            }
        }

        /// <summary>
        /// Rejects origins that point at a location (URI or file path), because by this stage every
        /// binary should have a resolved id. For the other origins it checks that each nullable
        /// field later read with .Value has a value.
        /// </summary>
        private void validateBinaryData(IBinaryData binaryData)
        {
            switch (binaryData.Origin)
            {
                case BinaryOrigin.UriLocation:
                case BinaryOrigin.FilePath:
                    throw new Exception(string.Format("After uploaded all binaries the {0} may not be '{1}'", nameof(BinaryOrigin), binaryData.Origin));

                case BinaryOrigin.InOriginalBinaryVariantIndex:
                    if (!binaryData.OriginalBinaryId.HasValue)
                    {
                        throw new Exception(string.Format("{0} must have a value when {1} is '{2}'", nameof(IBinaryData.OriginalBinaryId), nameof(BinaryOrigin), binaryData.Origin));
                    }

                    if (!binaryData.OriginalBinaryVariantState.HasValue)
                    {
                        throw new Exception(string.Format("{0} must have a value when {1} is '{2}'", nameof(IBinaryData.OriginalBinaryVariantState), nameof(BinaryOrigin), binaryData.Origin));
                    }

                    if (!binaryData.BinaryId.HasValue)
                    {
                        throw new Exception(string.Format("{0} must have a value when {1} is '{2}'", nameof(IBinaryData.BinaryId), nameof(BinaryOrigin), binaryData.Origin));
                    }

                    break;

                case BinaryOrigin.InRenraro:
                    if (!binaryData.BinaryId.HasValue)
                    {
                        throw new Exception(string.Format("{0} must have a value when {1} is '{2}'", nameof(IBinaryData.BinaryId), nameof(BinaryOrigin), binaryData.Origin));
                    }

                    break;

                case BinaryOrigin.UploadedBinary:
                    if (!binaryData.BinaryId.HasValue)
                    {
                        throw new Exception(string.Format("{0} must have a value when {1} is '{2}'", nameof(IBinaryData.BinaryId), nameof(BinaryOrigin), binaryData.Origin));
                    }

                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(BinaryOrigin), binaryData.Origin));
            }
        }

        /// <summary>
        /// Because validateBinaryData has run first, the .Value reads below cannot hit an empty
        /// nullable, and the default branch is reached only by origins that validation would
        /// already have rejected.
        /// </summary>
        private void addBinaryData(IBinaryData binaryData)
        {
            switch (binaryData.Origin)
            {
                case BinaryOrigin.InOriginalBinaryVariantIndex:
                    SourceTargetBinaryIdPairs.Add(new GuidSourceTargetPair(binaryData.OriginalBinaryId.Value, binaryData.OriginalBinaryVariantState.Value, binaryData.BinaryId.Value));
                    break;

                case BinaryOrigin.InRenraro:
                    PreviouslyUploadedBinaryIds.Add(binaryData.BinaryId.Value);
                    break;

                case BinaryOrigin.UploadedBinary:
                    UploadedBinaryIds.Add(binaryData.BinaryId.Value);
                    break;

                default:
                    throw new Exception(string.Format("Unknown or Illegal {0} '{1}'", nameof(BinaryOrigin), binaryData.Origin));
            }
        }
    }

    /// <summary>
    /// Links one binary data id to every new binary Guid generated for it; one source can be used
    /// several times.
    /// </summary>
    public class BinaryUsageContainer
    {
        Dictionary<Guid, List<Guid>> dictionary = new Dictionary<Guid, List<Guid>>();

        /// <summary>
        /// Each call creates a new list for an unseen key and always appends a fresh Guid, so three
        /// calls with the same id leave three distinct Guids under that key.
        /// </summary>
        public Guid GetNewGuid(Guid binaryDataId)
        {
            if (!dictionary.ContainsKey(binaryDataId))
            {
                dictionary.Add(binaryDataId, new List<Guid>());
            }

            var relatedBinaryIds = dictionary[binaryDataId];
            Guid result = Guid.NewGuid();
            relatedBinaryIds.Add(result);
            return result;
        }

        public bool IsBinaryDataIdUsed(Guid binaryDataId)
        {
            return dictionary.ContainsKey(binaryDataId);
        }

        /// <summary>
        /// Returns the dictionary's own list, not a copy, so later GetNewGuid calls for the same id
        /// show up in it.
        /// </summary>
        public List<Guid> GetNewBinaryIdsFromBinaryDataId(Guid binaryDataId)
        {
            if (!dictionary.ContainsKey(binaryDataId))
            {
                throw new Exception("BinaryId never registered in BinaryUsageContainer");
            }

            return dictionary[binaryDataId];
        }

        /// <summary>
        /// Flattens the matching entries into one GuidMap per generated id: a key with two
        /// generated ids gives two maps, both with that key first. Ids in binaryDataIds that were
        /// never registered add nothing.
        /// </summary>
        public List<Pims.Dal.GuidMap> GetBinaryIdPairsToMove(DistinctList<Guid> binaryDataIds)
        {
            return dictionary.Where(kvp => binaryDataIds.Contains(kvp.Key)).SelectMany(kvp => kvp.Value.Select(binariesId => new Pims.Dal.GuidMap(kvp.Key, binariesId))).ToList();
        }

        /// <summary>
        /// Lists at most five keys and adds ", ..." when there are more, e.g. seven keys give the
        /// count 7, five ids and a trailing ellipsis.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Binaries used [{0}]: {1} {2}", dictionary.Count, string.Join(", ", dictionary.Keys.Take(5)), dictionary.Keys.Count() > 5 ? ", ..." : "");
        }
    }   
}
