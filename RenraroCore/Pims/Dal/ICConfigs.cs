using System.Linq;
using Renraro.Model;
using System.Collections.Generic;

namespace Pims.Dal
{
    /// <summary>The feature configurations.</summary>
    public interface ICConfigs : IEnumerable<ICConfig>
    {
        /// <summary>The features that have a configuration (are the root of one).</summary>
        IEnumerable<ICFeature> GetAllFeaturesWithAConfiguration(ICFeatures features);

        /// <summary>
        /// The features of the configurations of the base features whose root node has all the
        /// choices: every node below such a root (of the feature ids, when given) that the
        /// predicate accepts (all, without one), each feature once.
        /// </summary>
        IEnumerable<ICFeature> GetAllFeaturesMatchingConfigChoices(List<int> baseFeatureIds, List<ConfigChoice> rootChoices, List<int> featureIds, System.Func<ICConfig, bool> predicate)
#if NETFRAMEWORK
            ; // .NET Framework has no default interface members.
#else
        {
            var nodes = this.ToList();
            var roots = nodes.Where(n => n.ParentID == 0 && n.RefFeature != null && baseFeatureIds.Contains(n.RefFeature.ID)
                && (rootChoices ?? new List<ConfigChoice>()).All(c => n.Choices.HasFlag(c))).ToList();
            var result = new List<ICFeature>();
            var pending = new Queue<ICConfig>(roots);
            while (pending.Count > 0)
            {
                ICConfig node = pending.Dequeue();
                foreach (ICConfig child in nodes.Where(n => n.ParentID == node.ID))
                {
                    pending.Enqueue(child);
                    if (child.RefFeature != null && (featureIds == null || featureIds.Contains(child.RefFeature.ID)) && (predicate == null || predicate(child))
                        && !result.Any(f => f.ID == child.RefFeature.ID))
                        result.Add(child.RefFeature);
                }
            }
            return result;
        }
#endif
    }
}
