/*
 * Holds per-feature grid settings in a list that is created on the first add; a null list counts
 * as empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    public class SRDGridsClientSettings
    {
        public List<SSRDFeatureClientSettings> SRDFeatureList { get; set; }

        public bool IsEmpty() => SRDFeatureList == null || SRDFeatureList.Count == 0;

        /// <summary>
        /// Returns null when the list is null or no id matches; with duplicate ids the earliest
        /// entry wins.
        /// </summary>
        public SSRDFeatureClientSettings SRDFeatureByID(int featureID) => SRDFeatureList?.FirstOrDefault(s => s.FeatureID.Equals(featureID));

        public void AddSRDFeature(SSRDFeatureClientSettings sSRDFeature)
        {
            if (SRDFeatureList == null)
            {
                SRDFeatureList = new List<SSRDFeatureClientSettings>();
            }

            SRDFeatureList.Add(sSRDFeature);
        }
    }
}
