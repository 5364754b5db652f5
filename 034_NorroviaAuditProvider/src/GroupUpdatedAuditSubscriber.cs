/*
 * Writes audit entries when product groups are saved or deleted and when their parent–child
 * relations are updated or removed. OnNotify returns at once while auditing is disabled; otherwise
 * it matches the notification name case-insensitively and casts the args to the type that handler
 * expects. Save events compare the group before and after through an AuditObjectChangeReader,
 * covering plain properties, meta data, category field values and group field values. Deletions
 * write one entry per deleted group. Relation events write an attach or detach entry whose parent
 * is the relation's parent id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovia.Auditing;
using Norrovia.Ecommerce.Notifications.Ecommerce.Group;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Products.Categories;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.AuditProvider
{
    /// <summary>
    /// These four subscriptions are the only notifications routed to OnNotify, and each one has a
    /// matching branch below.
    /// </summary>
    [Subscribe(NotificationsConstants.NotificationName.Ecommerce.Group.AfterSave)]
    [Subscribe(NotificationsConstants.NotificationName.Ecommerce.Group.Deleted)]
    [Subscribe(NotificationsConstants.NotificationName.Ecommerce.Group.GroupRelationUpdated)]
    [Subscribe(NotificationsConstants.NotificationName.Ecommerce.Group.GroupRelationDeleted)]
    public class GroupUpdatedAuditSubscriber : NotificationSubscriber
    {
        public override void OnNotify(string notification, NotificationArgs args)
        {
            // When auditing is disabled nothing is read or cast, so no audit work happens at all.
            if (Services.Audit.Disabled)
            {
                return;
            }

            // Each name is tested in its own if rather than an else-if chain. The casts are
            // direct, so args of any other type throw InvalidCastException instead of being
            // skipped.
            if (NotificationsConstants.NotificationName.Ecommerce.Group.GroupRelationUpdated.Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (GroupRelationModifiedEventArgs)args;
                GroupRelationModified(notificationInfo);
            }

            // A relation removal carries the same args type as a relation update but goes to the
            // detach handler.
            if (NotificationsConstants.NotificationName.Ecommerce.Group.GroupRelationDeleted.Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (GroupRelationModifiedEventArgs)args;
                GroupRelationDeleted(notificationInfo);
            }

            if (NotificationsConstants.NotificationName.Ecommerce.Group.AfterSave.Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (AfterSaveArgs)args;
                GroupSaved(notificationInfo);
            }

            if (NotificationsConstants.NotificationName.Ecommerce.Group.Deleted.Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (DeletedArgs)args;
                GroupDeleted(notificationInfo);
            }
        }

        private void GroupDeleted(DeletedArgs notificationInfo)
        {
            // The args may carry a single group, a collection, or both. Each is audited on its
            // own, so a group present in both places gets two entries.
            var group = notificationInfo.Group;
            if (group != null)
            {
                // The entry's parent is the group's shop, and its info text is built from the
                // deleted group's number and name.
                var audit = new Audit("Group", group.Id, null, group.LanguageId)
                {
                    Action = "Group delete",
                    Parent = group.ShopId
                };
                var info = GetDeletedInfo(group);
                Services.Audit.Save(audit, info);
            }

            if (notificationInfo.GroupCollection != null)
            {
                foreach (var group1 in notificationInfo.GroupCollection)
                {
                    var audit = new Audit("Group", group1.Id, null, group1.LanguageId)
                    {
                        Action = "Group delete",
                        Parent = group1.ShopId
                    };
                    var info = GetDeletedInfo(group1);
                    Services.Audit.Save(audit, info);
                }
            }
        }

        /// <summary>
        /// Builds the text stored with a delete entry. Example: Name "Shoes" with Number "G12"
        /// gives "[G12] Shoes"; a null or empty Number leaves just "Shoes".
        /// </summary>
        private string GetDeletedInfo(Group group)
        {
            var info = group.Name;
            if (!string.IsNullOrEmpty(group.Number))
            {
                info = $"[{group.Number}] {info}";
            }

            return info;
        }

        /// <summary>
        /// beforeChanges is null for a new group, so every old value passed to TrackChange is null.
        /// The group itself and its Meta are dereferenced without null checks, so both must be
        /// non-null.
        /// </summary>
        private static IEnumerable<AuditDetail> GetGroupChanges(Group beforeChanges, Group group)
        {
            var changesTracker = new AuditObjectChangeReader();
            changesTracker.TrackChange(nameof(Group.Name), beforeChanges?.Name, group.Name);
            changesTracker.TrackChange(nameof(Group.Number), beforeChanges?.Number, group.Number);
            changesTracker.TrackChange(nameof(Group.PageIdRelation), beforeChanges?.PageIdRelation, group.PageIdRelation);
            changesTracker.TrackChange(nameof(Group.LargeImage), beforeChanges?.LargeImage, group.LargeImage);
            changesTracker.TrackChange(nameof(Group.SmallImage), beforeChanges?.SmallImage, group.SmallImage);
            changesTracker.TrackChange(nameof(Group.Description), beforeChanges?.Description, group.Description);
            changesTracker.TrackChange(nameof(Group.Assortment), beforeChanges?.Assortment, group.Assortment);
            changesTracker.TrackChange(nameof(Group.Icon), beforeChanges?.Icon, group.Icon);
            changesTracker.TrackChange(nameof(Group.ShopId), beforeChanges?.ShopId, group.ShopId);
            changesTracker.TrackChange(nameof(Group.RelatedGroupIds), beforeChanges?.RelatedGroupIds, group.RelatedGroupIds);
            changesTracker.TrackChange(nameof(Group.ManufacturerId), beforeChanges?.ManufacturerId, group.ManufacturerId);
            changesTracker.TrackChange(nameof(Group.VatGroupId), beforeChanges?.VatGroupId, group.VatGroupId);
            changesTracker.TrackChange(nameof(Group.ProductType), beforeChanges?.ProductType, group.ProductType);
            changesTracker.TrackChange(nameof(Group.StockGroupId), beforeChanges?.StockGroupId, group.StockGroupId);
            changesTracker.TrackChange(nameof(Group.InheritOrderLineFields), beforeChanges?.InheritOrderLineFields, group.InheritOrderLineFields);
            changesTracker.TrackChange(nameof(Group.NavigationShowInMenu), beforeChanges?.NavigationShowInMenu, group.NavigationShowInMenu);
            changesTracker.TrackChange(nameof(Group.NavigationShowInSiteMap), beforeChanges?.NavigationShowInSiteMap, group.NavigationShowInSiteMap);
            changesTracker.TrackChange(nameof(Group.NavigationClickable), beforeChanges?.NavigationClickable, group.NavigationClickable);
            changesTracker.TrackChange(nameof(Group.InheritCategoryFieldsFromParent), beforeChanges?.InheritCategoryFieldsFromParent, group.InheritCategoryFieldsFromParent);
            changesTracker.TrackChange(nameof(Group.WorkflowId), beforeChanges?.WorkflowId, group.WorkflowId);
            // Meta properties are tracked under dotted names such as "Meta.Title", keeping them
            // apart from the group's own Description and other properties.
            changesTracker.TrackChange($"{nameof(Group.Meta)}.Title", beforeChanges?.Meta?.Title, group.Meta.Title);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.Keywords", beforeChanges?.Meta?.Keywords, group.Meta.Keywords);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.Description", beforeChanges?.Meta?.Description, group.Meta.Description);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.Url", beforeChanges?.Meta?.Url, group.Meta.Url);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.UrlIgnoreParent", beforeChanges?.Meta?.UrlIgnoreParent, group.Meta.UrlIgnoreParent);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.Canonical", beforeChanges?.Meta?.Canonical, group.Meta.Canonical);
            changesTracker.TrackChange($"{nameof(Group.Meta)}.PrimaryPage", beforeChanges?.Meta?.PrimaryPage, group.Meta.PrimaryPage);

            // Category and group field changes go into the same tracker, so the single GetChanges
            // call below returns them together with the property changes.
            TrackCategoriesFieldsChanges(changesTracker, beforeChanges, group);
            TrackGroupFieldsChanges(changesTracker, beforeChanges, group);

            return changesTracker.GetChanges(false);
        }

        private static void TrackCategoriesFieldsChanges(AuditObjectChangeReader changesTracker, Group groupBeforeChanges, Group group)
        {
            // The category id is tracked under the key "ProductCategory.Id". Null-conditional
            // access on both sides means a missing category compares as null.
            changesTracker.TrackChange($"{nameof(ProductCategory)}.Id", groupBeforeChanges?.Category?.Id, group?.Category?.Id);
            if (group?.CategoryFieldValues != null)
            {
                foreach (var categoryFieldsForTrack in group.CategoryFieldValues)
                {
                    var groupName = categoryFieldsForTrack.Key;
                    var fieldValues = categoryFieldsForTrack.Value;
                    FieldValueCollection beforeChangesFieldValues = null;
                    // If the earlier group or its dictionary is null, or has no entry for this
                    // key, beforeChangesFieldValues stays null. The shared product helper then
                    // sees every field in that collection as new.
                    groupBeforeChanges?.CategoryFieldValues?.TryGetValue(groupName, out beforeChangesFieldValues);
                    ProductUpdatedAuditSubscriber.TrackCategoryFieldsChanges(changesTracker, groupName, beforeChangesFieldValues, fieldValues);
                }
            }
        }

        private static void TrackGroupFieldsChanges(AuditObjectChangeReader changesTracker, Group groupBeforeChanges, Group group)
        {
            // Earlier values are indexed by field id, and values without a field are dropped. Ids
            // must be unique, because ToDictionary throws on a repeated key. An empty dictionary
            // stands in when the earlier group or its list is null.
            var productGroupValuesBeforeChanged = groupBeforeChanges?.ProductGroupFieldValues?
                                        .Where(fv => fv.ProductGroupField != null)
                                        .ToDictionary(fv => fv.ProductGroupField.Id) ?? new Dictionary<string, ProductGroupFieldValue>();
            // The current group's field value list is enumerated without a null check, so it must
            // be non-null.
            foreach (var productGroupField in group.ProductGroupFieldValues)
            {
                if (productGroupField.ProductGroupField != null)
                {
                    ProductGroupFieldValue productGroupBeforeValue = null;
                    // A missing entry, or one stored as null, is replaced by a value built with a
                    // null Value, so the old side is recorded as null.
                    if (!productGroupValuesBeforeChanged.TryGetValue(productGroupField.ProductGroupField.Id, out productGroupBeforeValue) || productGroupBeforeValue == null)
                    {
                        productGroupBeforeValue = new ProductGroupFieldValue(productGroupField.ProductGroupField, null);
                    }
                    // The change is keyed by the field's system name, and both values are compared
                    // as their ToString text.
                    var trackValueType = productGroupField.ProductGroupField.SystemName;
                    changesTracker.TrackChange(trackValueType, productGroupBeforeValue.Value?.ToString(), productGroupField.Value?.ToString(), "The group field value changed");
                }
            }
        }

        private void GroupSaved(AfterSaveArgs notificationInfo)
        {
            var group = notificationInfo.Group;
            var groupBeforeChanges = notificationInfo.GroupBeforeChanges;
            var isNewGroup = groupBeforeChanges == null;
            // Top groups use the shop as parent, and other groups use their primary parent group.
            // The initializers below fall back to the shop id when that id is null.
            var primaryParent = group.IsTopGroup ? group.ShopId : group.PrimaryParentGroupId;
            // A new group is always audited, even when no property differs. An existing group is
            // audited only when at least one change was found.
            if (isNewGroup)
            {
                var changes = GetGroupChanges(groupBeforeChanges, group);
                var audit = new Audit("Group", group.Id, null, group.LanguageId)
                {
                    Action = "Group created",
                    Parent = primaryParent ?? group.ShopId
                };
                Services.Audit.Save(audit, changes);
            }
            else
            {
                var changes = GetGroupChanges(groupBeforeChanges, group);
                if (changes.Any())
                {
                    var audit = new Audit("Group", group.Id, null, group.LanguageId)
                    {
                        Action = "Group changed",
                        Parent = primaryParent ?? group.ShopId
                    };
                    Services.Audit.Save(audit, changes);
                }
            }
        }
        /// <summary>
        /// Writes a detach entry only when the child or parent id differs from the old one,
        /// ignoring case. Example: ChildId "G1" with OldChildId "g1" and equal parents writes
        /// nothing. ChildId and ParentId must be non-null, because Equals is called on them.
        /// </summary>
        private void GroupRelationDeleted(GroupRelationModifiedEventArgs notificationInfo)
        {
            var childId = notificationInfo.ChildId;
            var parentId = notificationInfo.ParentId;
            var oldChildId = notificationInfo.OldChildId;
            var oldParentId = notificationInfo.OldParentId;

            bool isChanged =
                !childId.Equals(oldChildId, StringComparison.OrdinalIgnoreCase) ||
                !parentId.Equals(oldParentId, StringComparison.OrdinalIgnoreCase);

            if (isChanged)
            {
                // This entry uses the two-argument constructor and is saved without detail text.
                var audit = new Audit("Group", childId)
                {
                    Action = "Group detach",
                    Parent = parentId
                };

                Services.Audit.Save(audit);
            }
        }
        /// <summary>
        /// Writes an attach entry keyed by the child id, with the parent id as its parent, when the
        /// tracker reports any difference between the current and old ids.
        /// </summary>
        private void GroupRelationModified(GroupRelationModifiedEventArgs notificationInfo)
        {
            var changesTracker = new AuditObjectChangeReader();
            changesTracker.TrackChange(nameof(GroupRelationModifiedEventArgs.ChildId), notificationInfo.ChildId, notificationInfo.OldChildId);
            changesTracker.TrackChange(nameof(GroupRelationModifiedEventArgs.ParentId), notificationInfo.ParentId, notificationInfo.OldParentId);
            var innerObjectId = notificationInfo.ChildId;
            var parentId = notificationInfo.ParentId;
            // The changes only decide whether an entry is written; Save receives the entry alone.
            var changes = changesTracker.GetChanges();
            if (changes.Any())
            {
                var audit = new Audit("Group", innerObjectId)
                {
                    Action = "Group attach",
                    Parent = parentId
                };

                Services.Audit.Save(audit);
            }
        }
    }
}
