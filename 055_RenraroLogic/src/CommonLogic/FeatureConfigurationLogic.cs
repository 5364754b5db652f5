/*
 * Decides whether a configuration choice may be applied to a config node. CanToggle reduces a
 * flag-set ConfigChoice to one ConfigChoiceKind through GetConfigChoiceKind and passes it to
 * CanEdit. CanEdit reads the node's root, node-type, remote and feature facts through
 * setPropertiesFromConfig and applies one rule for each kind.
 */
using System;

using Renraro.Model;
using Pims;
using Pims.Dal;

namespace Renraro.Logic.CommonLogic
{
    public static class FeatureConfigurationLogic
    {
        public static bool CanToggle(ConfigChoice configChoice, ICConfig config)
            => CanEdit(GetConfigChoiceKind(configChoice), config);

        public static bool CanEdit(ConfigChoiceKind configChoiceKind, ICConfig config)
        {
            setPropertiesFromConfig(config, out bool isRoot, out bool isFeature, out bool isRelatedFeature, out bool isRemote, out DataType? dataType, out bool? isExplicit, out bool? isMultiValue);
            // A null dataType differs from every DataType, so nodes without a feature pass those
            // tests, and a null isExplicit or isMultiValue counts as false; an unrecognised kind
            // throws.
            return configChoiceKind switch
            {
                ConfigChoiceKind.Hide => (isFeature || isRelatedFeature) && !isRoot,
                ConfigChoiceKind.SetReadOnly => !isRoot && isFeature && !isRoot && !isRemote,
                ConfigChoiceKind.SetReadOnlyInApiSelection => !isRoot && isFeature && !isRoot && !isRemote && dataType != DataType.Obj && dataType != DataType.Hierarchy,
                ConfigChoiceKind.SetReadOnlyRelation => !isRemote || isRoot,
                ConfigChoiceKind.SetRelationTypeAsReadOnly => !isRoot && isFeature && dataType != DataType.Obj && dataType != DataType.Hierarchy && dataType != DataType.Image && !isRemote && !((isExplicit ?? false) && (isMultiValue ?? false)),
                ConfigChoiceKind.SetAccess => false,// all 4 options now always available, so the contextmenu is always disabled.
                _ => throw new Exception($"Unknown {nameof(ConfigChoiceKind)} '{configChoiceKind}'"),
            };
        }

        /// <summary>
        /// Bits are checked in a fixed priority, so a choice carrying both HideableOnly and
        /// SetReadOnlyOnly bits yields Hide; a choice matching none of the four masks becomes
        /// SetAccess.
        /// </summary>
        public static ConfigChoiceKind GetConfigChoiceKind(ConfigChoice configChoice)
            => (configChoice & ConfigChoice.HideableOnly) != 0
                ? ConfigChoiceKind.Hide
                : ((configChoice & ConfigChoice.SetReadOnlyOnly) != 0
                    ? ConfigChoiceKind.SetReadOnly
                    : ((configChoice & ConfigChoice.SetReadOnlyInApiSelectionOnly) != 0
                        ? ConfigChoiceKind.SetReadOnlyInApiSelection
                        : ((configChoice & ConfigChoice.SetReadOnlyRelationChoices) != 0
                            ? ConfigChoiceKind.SetReadOnlyRelation
                            : ConfigChoiceKind.SetAccess)));

        private static void setPropertiesFromConfig(ICConfig config, out bool isRoot, out bool isFeature, out bool isRelatedFeature, out bool isRemote, out DataType? dataType, out bool? isExplicit, out bool? isMultiValue)
        {
            // A node with ParentID 0 counts as root.
            isRoot = config.ParentID == 0;
            isFeature = config.NodeType == CConfigNodeType.Feature;
            isRelatedFeature = config.NodeType == CConfigNodeType.RelatedFeature;
            isRemote = config.NodeType == CConfigNodeType.Feature && config.RefFeature.RemoteID > 0;

            // The referenced feature is read only for Feature and RelatedFeature nodes; for other
            // nodes the three feature-derived outputs stay null.
            ICFeature? feature = isFeature || isRelatedFeature ? config.RefFeature : null;

            // Explicit means the feature does not use select values.
            isExplicit = !feature?.SelectValues;
            isMultiValue = feature?.MultiValues;
            dataType = feature?.DataType;
        }
    }
}
