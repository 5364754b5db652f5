using System;
using System.Linq;
using Pims.Api;
using Pims.Dal.Update;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    /// <summary>
    /// Used to keep track of, how many items and selectable specs, that has been inserted, deleted, updated and upsert.
    /// Used for ApplyImportedDataToPTableEntry, CopyAutoAcceptedBinariesEntry. And can be used to give an estimate on how much time, 
    /// should be used for similar imports.
    /// </summary>
    public class ItemsAndSpecsCounters
    {
        public int ItemsInserted { get; private set; }
        public int ItemsUpdated { get; private set; }

        public int SpecsInserted { get; private set; }
        public int SpecsUpdated { get; private set; }
        public int SpecsDeleted { get; private set; }
        public int BinariesUploaded { get; private set; }

        /// <summary>
        /// originalCount is added to SpecsDeleted as given.
        /// </summary>
        public void IncreaseSpecCounterForDelete(int originalCount)
        {
            incSpecCounter(SpecOperation.Delete, originalCount);
        }

        /// <summary>
        /// Must not be used for binary spec, only for selectable and explicitvalues.
        /// Will not take binaries into factor.
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="originalCount"></param>
        /// <param name="modifiedCount"></param>
        public void IncreaseSpecCounterNonBinary(Feature feature, int originalCount, int modifiedCount)
        {
            // for multi values, old ones are always deleted
            if (feature.MultiValues)
            {
                incSpecCounter(SpecOperation.Delete, originalCount);
                incSpecCounter(SpecOperation.Insert, modifiedCount);
            }
            else // single values:
            {
                // A single value with no stored spec is an insert, otherwise an update; never a
                // delete here.
                if (originalCount == 0) // insert new one
                {
                    incSpecCounter(SpecOperation.Insert, 1);
                }
                else // has been updated
                {
                    incSpecCounter(SpecOperation.Update, 1);                    
                }
            }
        }

        /// <summary>
        /// Used for both Imports and Staging Imports.
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="originalCount"></param>
        /// <param name="binaryOperationContainer"></param>
        public void IncreaseStatCountersBinary(Feature feature, int originalCount, BinaryOperationContainer binaryOperationContainer)
        {
            // multivalue
            if (feature.MultiValues) 
            {
                incSpecCounter(SpecOperation.Insert, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Add));
                incSpecCounter(SpecOperation.Update, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Replace));
                incSpecCounter(SpecOperation.Delete, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Delete));
                // Add and Replace both upload a file, so uploads = inserts + updates; Delete
                // uploads nothing.
                incSpecCounter(SpecOperation.BinaryUpload, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Replace || bo.OperationKind == OperationKind.Add));
            }
            else // singlevalue
            {
                if (originalCount == 0)
                    incSpecCounter(SpecOperation.Insert, 1);
                else
                    incSpecCounter(SpecOperation.Update, 1);

                // A single binary value always uploads exactly one file, whether inserted or
                // updated.
                incSpecCounter(SpecOperation.BinaryUpload, 1);
            }
        }

        private void incSpecCounter(SpecOperation specOperation, int count)
        {
            switch (specOperation)
            {
                case SpecOperation.Insert:      SpecsInserted   += count; break;
                case SpecOperation.Update:      SpecsUpdated    += count; break;
                case SpecOperation.Delete:      SpecsDeleted    += count; break;
                case SpecOperation.BinaryUpload:BinariesUploaded+= count; break;
                default: throw new Exception(string.Format("Unknown {0} '{1}'", "SpecOperation", specOperation));
            }
        }

        public override string ToString()
        {
            return string.Format("ItemIns: {0}, ItemsUpd: {1}, SpecIns: {2}, SpecsUpd: {3}, SpecsDel: {4}, Upload: {5}", 
                ItemsInserted, ItemsUpdated, SpecsInserted, SpecsUpdated, SpecsDeleted, BinariesUploaded);
        }

        /// <summary>
        /// Item counts are set, not accumulated, unlike the spec counters.
        /// </summary>
        public void SetItemsCounters(int itemsInserted, int itemsUpdated)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
        }

        public bool AnythingIsDone()
        {
            return ItemsInserted > 0 ||
                ItemsUpdated > 0 ||
                SpecsInserted > 0 ||
                SpecsUpdated > 0 ||
                SpecsDeleted > 0 ||
                BinariesUploaded > 0;
        }
    }
}
