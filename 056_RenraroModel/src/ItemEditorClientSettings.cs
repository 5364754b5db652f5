/*
 * Tracks which view groups are collapsed in each tab and the remembered control height for each
 * feature name. Collapse state is stored only as membership: a view group listed under its tab id
 * is collapsed, and any group not listed is expanded. The dictionary therefore holds only
 * exceptions to the expanded default. NoViewGroupId is always reported as expanded and is never
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// No rehydrate, because the settings are client side, and therefore floats from OFFSET to OFFSET, therefore there are
    /// variables instead of methodds!
    /// </summary>
    public class ItemEditorClientSettings
    {
        public Dictionary<Guid, DistinctList<Guid>> collapsedDictionary { get; set; } = new Dictionary<Guid, DistinctList<Guid>>();

        public CollapseState ViewGroupCollapseState(Guid tabId, Guid viewGroupId)
        {
            // An unknown tab, an unlisted group or the NoViewGroupId sentinel all read as
            // Expanded.
            if (viewGroupId == ClientSettingsStatic.NoViewGroupId ||
                !isInDictionary(tabId, viewGroupId))
            {
                return CollapseState.Expanded;
            }

            return CollapseState.Collapsed;
        }

        public void SetViewGroupCollapseState(Guid tabId, Guid viewGroupId, CollapseState collapseState)
        {
            // Requests for the sentinel are ignored, so it can never appear in the dictionary.
            if (viewGroupId == ClientSettingsStatic.NoViewGroupId)
            {
                return;
            }

            // Expanding a listed group removes it, and collapsing an unlisted group adds it. A
            // request that matches the current state changes nothing. Removing the last group
            // leaves an empty list under the tab, which still counts against IsEmpty.
            if (collapseState == CollapseState.Expanded && isInDictionary(tabId, viewGroupId))
            {
                collapsedDictionary[tabId].Remove(viewGroupId);
            }
            else if (collapseState == CollapseState.Collapsed && !isInDictionary(tabId, viewGroupId))
            {
                // Make sure there are a dictionary for tab
                if (!collapsedDictionary.ContainsKey(tabId))
                {
                    // The tab's list is created only on the first collapse within that tab.
                    collapsedDictionary.Add(tabId, new DistinctList<Guid>());
                }

                // Add the viewgroup to the collapsedList for the tab
                collapsedDictionary[tabId].Add(viewGroupId);
            }
        }

        // Check that the tab is even there, otherwise dont bother..
        private bool isInDictionary(Guid tabId, Guid viewGroupId)
        {
            return collapsedDictionary.ContainsKey(tabId) && collapsedDictionary[tabId].Contains(viewGroupId);
        }

        /// <summary>
        /// Null means no height was ever set for this feature name.
        /// </summary>
        public int? GetControlHeightForFeature(string featureName)
        {
            if (!controlHeights.ContainsKey(featureName))
            {
                return null;
            }

            return controlHeights[featureName];
        }

        /// <summary>
        /// Overwrites an existing height or adds a new one, so each feature keeps one value.
        /// </summary>
        public void SetControlHeightForFeature(string featureName, int controlHeight)
        {
            if (controlHeights.ContainsKey(featureName))
            {
                controlHeights[featureName] = controlHeight; 
            }
            else
            {
                controlHeights.Add(featureName, controlHeight);
            }
        }

        public Dictionary<string, int> controlHeights { get; set; } = new Dictionary<string, int>();

        public ItemEditorClientSettings()
        {
        }

        public bool IsEmpty()
        {
            // A tab whose list was emptied by expanding its groups still leaves this false.
            return collapsedDictionary.Count == 0 && controlHeights.Count == 0;
        }
    }
}
