/*
 * Adds up how many items and specification values an import inserted, updated or deleted. The spec
 * methods turn one feature's old and new value counts into insert, update and delete increments
 * through one private dispatcher. Item counts are set in a single call instead of being added up.
 * AnythingIsDone reports whether any counter moved.
 */
using System;
using System.Linq;
using Pims.Api;

namespace Renraro.ImporterCommon.Statistics
{
    public class ItemsAndSpecsCounters
    {
        public int ItemsInserted { get; private set; }
        public int ItemsUpdated { get; private set; }

        public int SpecsInserted { get; private set; }
        public int SpecsUpdated { get; private set; }
        public int SpecsDeleted { get; private set; }
        
        public void IncreaseSpecCounterForDelete(int originalCount)
        {
            // Counts every original value of the feature as deleted.
            incSpecCounter(SpecOperation.Delete, originalCount);
        }

        public void IncreaseSpecCounterNonBinary(IFeature feature, int originalCount, int modifiedCount)
        {
            // A multi-valued feature counts as a full replace. For example, 3 original and 2 new
            // values add 3 deletes and 2 inserts, however many values the two sets share.
            if (feature.MultiValues)
            {
                incSpecCounter(SpecOperation.Delete, originalCount);
                incSpecCounter(SpecOperation.Insert, modifiedCount);
            }
            else
            {
                // A single-valued feature adds one insert if there was no value before and one
                // update otherwise; modifiedCount is not used.
                if (originalCount == 0)
                {
                    incSpecCounter(SpecOperation.Insert, 1);
                }
                else
                {
                    incSpecCounter(SpecOperation.Update, 1);
                }
            }
        }

        public void IncreaseStatCountersBinary(IFeature feature, int originalCount, BinaryOperationContainer binaryOperationContainer)
        {
            // The counts come from the queued binary operations: each Add is an insert, each
            // Replace an update and each Delete a delete. originalCount matters only in the
            // single-valued branch.
            if (feature.MultiValues)
            {
                incSpecCounter(SpecOperation.Insert, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Add));
                incSpecCounter(SpecOperation.Update, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Replace));
                incSpecCounter(SpecOperation.Delete, binaryOperationContainer.Count(bo => bo.OperationKind == OperationKind.Delete));
            }
            else
            {
                if (originalCount == 0)
                {
                    incSpecCounter(SpecOperation.Insert, 1);
                }
                else
                {
                    incSpecCounter(SpecOperation.Update, 1);
                }
            }
        }

        /// <summary>
        /// Any SpecOperation value other than the three handled here throws.
        /// </summary>
        private void incSpecCounter(SpecOperation specOperation, int count)
        {
            switch (specOperation)
            {
                case SpecOperation.Insert: SpecsInserted += count; break;
                case SpecOperation.Update: SpecsUpdated += count; break;
                case SpecOperation.Delete: SpecsDeleted += count; break;
                default: throw new Exception(string.Format("Unknown {0} '{1}'", nameof(SpecOperation), specOperation));
            }
        }

        public override string ToString()
        {
            return String.Format("ItemIns: {0}, ItemsUpd: {1}, SpecIns: {2}, SpecsUpd: {3}, SpecsDel: {4}",
                                    ItemsInserted, ItemsUpdated, SpecsInserted, SpecsUpdated, SpecsDeleted);
        }

        /// <summary>
        /// Overwrites instead of adding, so a second call replaces the earlier item counts.
        /// </summary>
        public void SetItemsCounters(int itemsInserted, int itemsUpdated)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
        }

        /// <summary>
        /// True when any of the five counters is above zero.
        /// </summary>
        public bool AnythingIsDone()
        {
            return (ItemsInserted > 0) || (ItemsUpdated > 0) || (SpecsInserted > 0) || (SpecsUpdated > 0) || (SpecsDeleted > 0);
        }

        #region Ceremony create spec constructor

        public ItemsAndSpecsCounters() { }

        #endregion
    }
}
