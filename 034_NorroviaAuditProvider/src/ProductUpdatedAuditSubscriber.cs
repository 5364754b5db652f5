/*
 * Writes audit entries for changes to products in the e-commerce layer. It covers products,
 * product assets, property fields, group relations and related products. OnNotify checks the
 * global audit switch, matches the notification name, casts the arguments to that event's type and
 * hands them to a single handler. Most handlers fill an AuditObjectChangeReader with old and new
 * values for each tracked field and save an Audit row with the details it returns. Creation,
 * deletion and group-relation events save a row without comparing values. The default language id
 * is read once, lazily, and decides whether an action is labelled as a language change or a
 * variant change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using Norrovia.Auditing;
using Norrovia.Core;
using Norrovia.Ecommerce;
using Norrovia.Extensibility.Notifications;
using Norrovia.Ecommerce.Notifications.Ecommerce.Product;
using Norrovia.Ecommerce.Notifications.Ecommerce.ProductDetail;
using Norrovia.Ecommerce.Notifications.Ecommerce.ProductRelated;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Products.Categories;
using Norrovia.Ecommerce.Shops;
using Norrovia.Security.Workflows;
using ProductNotification = Norrovia.Ecommerce.Notifications.Ecommerce.Product;
using ProductDetailNotification = Norrovia.Ecommerce.Notifications.Ecommerce.ProductDetail;
using ProductRelatedNotification = Norrovia.Ecommerce.Notifications.Ecommerce.ProductRelated;

namespace Norrovia.AuditProvider
{
    /// <summary>
    /// Each Subscribe attribute registers the class for one notification name. OnNotify needs a
    /// matching branch for every name listed here, or that event is received and nothing is
    /// written. The class keeps no per-event state, so each notification is handled on its own.
    /// </summary>
    [Subscribe("DWN_ECOM_PRODUCT_AFTER_SAVE")]    
    [Subscribe("DWN_ECOM_PRODUCT_AFTER_DELETE")]
    [Subscribe("DWN_ECOM_PRODUCT_DETAIL_AFTER_SAVE")]
    [Subscribe("DWN_ECOM_PRODUCT_DETAIL_AFTER_ASSIGN_TO_GROUP")]
    [Subscribe("DWN_ECOM_PRODUCT_DETAIL_AFTER_DELETE")]
    [Subscribe("DWN_ECOM_PRODUCT_DETAIL_AFTER_SET_DEFAULT")]
    [Subscribe("DWN_ECOM_PRODUCT_PROPERTY_FIELDS_CHANGED")]
    [Subscribe("DWN_ECOM_PRODUCT_GROUP_RELATION_AFTER_SAVE")]
    [Subscribe("DWN_ECOM_PRODUCT_RELATION_DELETED")]
    [Subscribe("DWN_ECOM_PRODUCT_RELATED_AFTER_SAVE")]
    [Subscribe("DWN_ECOM_PRODUCT_RELATED_AFTER_DELETE")]
    public class ProductUpdatedAuditSubscriber : NotificationSubscriber
    {
        /// <summary>
        /// Shared by every call to GetWorkflowStateName, which uses it to turn a workflow state id
        /// into its display name. It is created once per subscriber instance.
        /// </summary>
        private readonly WorkflowStateService workflowStateService = new WorkflowStateService();

        /// <summary>
        /// Reads the lazily computed default language id. The first access runs the lookup, and
        /// later accesses reuse the cached value for the life of this instance.
        /// </summary>
        private string DefaultLanguageId => _defaultLanguageId.Value;
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safety mode runs the factory at most once, even
        /// when notifications arrive on several threads at the same time.
        /// </summary>
        private readonly Lazy<string> _defaultLanguageId = new Lazy<string>(() => Norrovia.Ecommerce.Services.Languages.GetDefaultLanguageId());


        /// <summary>
        /// Dispatches by name. Each comparison ignores case, and the first matching branch casts
        /// args to that event's argument type and returns. An explicit cast throws
        /// InvalidCastException if the object is of another type, so each name must always come
        /// with its own argument class. A name that matches no branch falls through, and nothing is
        /// written.
        /// </summary>
        public override void OnNotify(string notification, NotificationArgs args)
        {

            // Global switch checked before any work. When auditing is disabled, no lookup,
            // comparison or save happens for any of the subscribed events.
            if (Norrovia.AuditProvider.Services.Audit.Disabled)
            {
                return;
            }

            if ("DWN_ECOM_PRODUCT_AFTER_SAVE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductNotification.AfterSaveArgs)args;
                ProductSave(notificationInfo);
                return;
            }

            // A deletion may carry a single product or a collection, and its handler tells the two
            // apart by the executing context.
            if ("DWN_ECOM_PRODUCT_AFTER_DELETE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductNotification.AfterDeleteArgs)args;
                ProductDeleted(notificationInfo);
                return;
            }

            // Group relations and related products each have an after-save branch that later
            // splits into created and edited handling.
            if ("DWN_ECOM_PRODUCT_GROUP_RELATION_AFTER_SAVE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductGroupRelationAfterSaveArgs)args;
                ProductGroupRelationAfterSave(notificationInfo);
                return;
            }

            if ("DWN_ECOM_PRODUCT_RELATION_DELETED".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductGroupRelationDeletedArgs)args;
                ProductGroupRelationDeleted(notificationInfo);
                return;
            }

            if ("DWN_ECOM_PRODUCT_RELATED_AFTER_SAVE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductRelatedNotification.AfterSaveArgs)args;
                ProductRelatedAfterSave(notificationInfo);
                return;
            }

            if ("DWN_ECOM_PRODUCT_RELATED_AFTER_DELETE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductRelatedNotification.AfterDeleteArgs)args;
                ProductRelatedDeleted(notificationInfo);
                return;
            }

            // Property field changes arrive as one batch of rows for a product, and their handler
            // groups them per variant and language.
            if ("DWN_ECOM_PRODUCT_PROPERTY_FIELDS_CHANGED".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (PropertyFieldsChangedArgs)args;
                ProductPropertyFieldsChanged(notificationInfo);
                return;
            }

            // Detail notifications concern product assets. The after-save handler can itself call
            // the assign-to-group handler when the asset's group changed.
            if ("DWN_ECOM_PRODUCT_DETAIL_AFTER_SAVE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductDetailNotification.AfterSaveArgs)args;
                ProductDetailSave(notificationInfo);
                return;
            }
            if ("DWN_ECOM_PRODUCT_DETAIL_AFTER_ASSIGN_TO_GROUP".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (AfterAssignDetailToGroupArgs)args;
                ProductDetailAssignToGroup(notificationInfo);
                return;
            }
            if ("DWN_ECOM_PRODUCT_DETAIL_AFTER_DELETE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (ProductDetailNotification.AfterDeleteArgs)args;
                ProductDetailDelete(notificationInfo);
                return;
            }
            if ("DWN_ECOM_PRODUCT_DETAIL_AFTER_SET_DEFAULT".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var notificationInfo = (AfterSetDefaultDetailForProductArgs)args;
                ProductDetailSetAsDefault(notificationInfo);
                return;
            }
        }

        /// <summary>
        /// Audits an asset save. A missing BeforeChanges marks the asset as new, and then each old
        /// value is taken from null. For existing assets, a group change is logged as a separate
        /// move entry after the change entry.
        /// </summary>
        private void ProductDetailSave(ProductDetailNotification.AfterSaveArgs notificationInfo)
        {
            var changedDetail = notificationInfo.Detail;
            var beforeChanges = notificationInfo.BeforeChanges;
            var isNewDetail = beforeChanges == null;

            var changesTracker = new AuditObjectChangeReader();

            // Both sort orders go through Converter.ToString, so the tracker compares strings. For
            // a new asset the old side is built from null.
            changesTracker.TrackChange(nameof(Detail.SortOrder), Converter.ToString(beforeChanges?.SortOrder), Converter.ToString(changedDetail.SortOrder));
                        
            if (isNewDetail)
            {
                // The group is logged here only for new assets. For existing assets, a group
                // change is reported by the move entry further down.
                changesTracker.TrackChange("Group", string.Empty, GetAssetGroupName(changedDetail.GroupId));
            }
            // IsDefault and Value are passed as they are. On a new asset the old side is null for
            // both.
            changesTracker.TrackChange(nameof(Detail.IsDefault), beforeChanges?.IsDefault, changedDetail.IsDefault);
            changesTracker.TrackChange(nameof(Detail.Value), beforeChanges?.Value, changedDetail.Value);

            // Details are saved only when the tracker returns at least one change, so a save that
            // alters nothing tracked writes no entry.
            var detailChanges = changesTracker.GetChanges(false);
            if (detailChanges.Any())
            {
                // The row is keyed by the asset's product, variant and language, and Parent holds
                // the asset id.
                var item = new Audit("Product", changedDetail.ProductId, changedDetail.VariantId, changedDetail.LanguageId)
                {
                    Action = isNewDetail ? "Asset added" : "Asset changed",
                    Parent = changedDetail.Id
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, detailChanges);
            }

            // Runs only for existing assets, so short-circuit evaluation guarantees beforeChanges
            // is non-null here. Example: an asset moved from group 3 to group 5 produces the
            // change entry above, then a move entry with group 3's name as old and group 5's name
            // as new.
            if (!isNewDetail && changedDetail.GroupId != beforeChanges.GroupId)
            {
                // The args pair the pre-save detail, whose GroupId is still the old group, with
                // the new group id. ProductDetailAssignToGroup reads exactly these two values.
                var afterMoveArgs = new AfterAssignDetailToGroupArgs(beforeChanges, changedDetail.GroupId);

                ProductDetailAssignToGroup(afterMoveArgs);

                changesTracker.TrackChange("Group", string.Empty, GetAssetGroupName(changedDetail.GroupId));
            }
        }

        /// <summary>
        /// Resolves a details-group id to its name in the default language. A null id, or an id
        /// with no matching group, yields an empty string, so an unassigned group and a missing
        /// group both give the same value.
        /// </summary>
        private string GetAssetGroupName(int? groupId)
        {
            if (groupId.HasValue && Ecommerce.Services.DetailsGroups.GetById(groupId.Value) is {} detailsGroup)
            {
                return detailsGroup.GetLocalizedName(DefaultLanguageId);
            }

            return string.Empty;
        }

        /// <summary>
        /// Records the removed asset's last state. Each value is tracked against an empty string,
        /// or against false for the default flag, and the entry is saved only when the tracker
        /// returns changes.
        /// </summary>
        private void ProductDetailDelete(ProductDetailNotification.AfterDeleteArgs notificationInfo)
        {
            var detail = notificationInfo.Detail;
            var changesTracker = new AuditObjectChangeReader();

            // The sort order is turned into a string on the old side to match the empty-string new
            // side.
            changesTracker.TrackChange(nameof(Detail.SortOrder), Converter.ToString(detail.SortOrder), string.Empty);
            changesTracker.TrackChange("Group", GetAssetGroupName(detail?.GroupId), string.Empty);
            changesTracker.TrackChange(nameof(Detail.IsDefault), detail.IsDefault, false);
            changesTracker.TrackChange(nameof(Detail.Value), detail.Value, string.Empty);

            var productChanges = changesTracker.GetChanges(false);
            if (productChanges.Any())
            {
                var item = new Audit("Product", detail.ProductId, detail.VariantId, detail.LanguageId)
                {
                    Action = "Asset deleted",
                    Parent = detail.Id
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, productChanges);
            }
        }

        /// <summary>
        /// Audits a change of the default asset. The previous default may be null, in which case
        /// its group name becomes empty and its value null. The old IsDefault is always passed as
        /// false, and the new one is read from the current asset.
        /// </summary>
        private void ProductDetailSetAsDefault(AfterSetDefaultDetailForProductArgs notificationInfo)
        {
            var currentDetail = notificationInfo.CurrentDefaultDetail;
            var previouseDefaultDetail = notificationInfo.PreviouseDefaultDetail;

            var changesTracker = new AuditObjectChangeReader();

            changesTracker.TrackChange("Group", GetAssetGroupName(previouseDefaultDetail?.GroupId), GetAssetGroupName(currentDetail.GroupId));
            changesTracker.TrackChange(nameof(Detail.IsDefault), false, currentDetail.IsDefault);
            changesTracker.TrackChange(nameof(Detail.Value), previouseDefaultDetail?.Value, currentDetail.Value);

            var productChanges = changesTracker.GetChanges(false);
            if (productChanges.Any())
            {
                var item = new Audit("Product", currentDetail.ProductId, currentDetail.VariantId, currentDetail.LanguageId)
                {
                    Action = "Default asset changed",
                    Parent = currentDetail.Id
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, productChanges);
            }
        }

        /// <summary>
        /// Audits moving an asset to another group. Detail.GroupId is read as the old group and
        /// notificationInfo.GroupId as the target. A caller building these args must therefore pass
        /// the detail as it was before the move, as ProductDetailSave does.
        /// </summary>
        private void ProductDetailAssignToGroup(AfterAssignDetailToGroupArgs notificationInfo)
        {
            var changedDetail = notificationInfo.Detail;
            var groupId = notificationInfo.GroupId;

            var changesTracker = new AuditObjectChangeReader();

            changesTracker.TrackChange("Group", GetAssetGroupName(changedDetail.GroupId), GetAssetGroupName(groupId));
            changesTracker.TrackChange(nameof(Detail.Value), changedDetail.Value, changedDetail.Value);
            
            var detailChanges = changesTracker.GetChanges(false);
            if (detailChanges.Any())
            {
                var item = new Audit("Product", changedDetail.ProductId, changedDetail.VariantId, changedDetail.LanguageId)
                {
                    Action = "The asset moved to another group",
                    Parent = changedDetail.Id
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, detailChanges);
            }
        }

        /// <summary>
        /// Audits edits to a product's property fields. Rows whose DataRowState is Unchanged are
        /// dropped, and the rest are grouped per product, language and variant. One audit entry is
        /// written per group, with details for each added, deleted or modified field.
        /// </summary>
        private void ProductPropertyFieldsChanged(PropertyFieldsChangedArgs notificationInfo)
        {
            var product = notificationInfo.Product;
            var actualChanges = notificationInfo.Properties.Where(prop => prop.State != DataRowState.Unchanged).ToList();

            if (actualChanges.Any())
            {
                // The lookup key joins the three ids with underscores. For example, product PROD1,
                // language LANG1 and a null variant give PROD1_LANG1_, so rows for the master
                // product and for each variant end up in separate entries.
                var modifiedVariants = actualChanges.ToLookup(prop => prop.ProductId + "_" + prop.LanguageId + "_" + prop.VariantId);
                foreach (var variant in modifiedVariants)
                {
                    // All rows in a group share product, variant and language, so the first row
                    // supplies those ids. Parent is the product's primary group, not a value from
                    // the row.
                    var firstVariant = variant.First();

                    var eventDetail = new Audit("Product", firstVariant.ProductId, firstVariant.VariantId, firstVariant.LanguageId)
                    {
                        Action = "Product properties list changed",
                        Parent = product.PrimaryGroupId
                    };

                    var details = new List<AuditDetail>(variant.Count());

                    // Rows are processed in ascending SortOrder, with a missing sort order treated
                    // as 0. OrderBy is stable, so rows with equal order keep their original order.
                    foreach (var property in variant.OrderBy(p => p.SortOrder ?? 0))
                    {
                        // A deleted row is described by its old sort order and old value, under
                        // the key CategoryId.FieldId.
                        if (property.State == DataRowState.Deleted)
                        {
                            var detail = new AuditDetail(property.CategoryId + "." + property.FieldId, property.OldSortOrder.GetValueOrDefault().ToString(), property.OldValue?.ToString(), "The property field deleted");

                            details.Add(detail);
                        }
                        else if (property.State == DataRowState.Added)
                        {
                            // An added row records an empty old side and its new sort order. Its
                            // value is not part of this detail.
                            var detail = new AuditDetail(property.CategoryId + "." + property.FieldId, string.Empty, property.SortOrder.GetValueOrDefault().ToString(), "New property field added");

                            details.Add(detail);
                        }
                        else if (property.State == DataRowState.Modified)
                        {
                            // Both sort orders become strings with null read as 0, so a change
                            // from null to 0 counts as no change.
                            var oldOrder = property.OldSortOrder.GetValueOrDefault().ToString();
                            var newOrder = property.SortOrder.GetValueOrDefault().ToString();

                            if (!string.Equals(oldOrder, newOrder))
                            {
                                var detailSortOrder = new AuditDetail(property.CategoryId + "." + property.FieldId, oldOrder, newOrder, "Property order changed");

                                details.Add(detailSortOrder);
                            }

                            // Values are compared ordinally on their ToString forms. Null on both
                            // sides is equal, while null against an empty string is a change.
                            string oldValue = property.OldValue?.ToString();
                            string newValue = property.Value?.ToString();

                            if (!string.Equals(oldValue, newValue))
                            {
                                var detailValue = new AuditDetail(property.CategoryId + "." + property.FieldId, oldValue, newValue, "Property value changed");

                                details.Add(detailValue);
                            }
                        }
                    }

                    // Save is called for every group, including one whose modified rows produced
                    // no details because neither order nor value differed as strings.
                    Norrovia.AuditProvider.Services.Audit.Save(eventDetail, details);
                }
            }
        }

        /// <summary>
        /// Writes a deletion entry only for a single relation identified by ProductId. When the
        /// args carry a Products collection, or ProductId is empty, nothing is written.
        /// </summary>
        private void ProductRelatedDeleted(ProductRelatedNotification.AfterDeleteArgs notificationInfo)
        {
            if (notificationInfo.Products == null && !string.IsNullOrEmpty(notificationInfo.ProductId))
            {
                var item = new Audit("Product", notificationInfo.ProductId, notificationInfo.RelatedProductId, notificationInfo.RelatedProductVariantId)
                {
                    Action = "Product relation deleted",
                    Parent = notificationInfo.RelatedProductGroupId
                };

                Norrovia.AuditProvider.Services.Audit.Save(item);
            }
        }

        /// <summary>
        /// A null BeforeChanges marks a newly created relation. Otherwise the old and new relation
        /// are compared.
        /// </summary>
        private void ProductRelatedAfterSave(ProductRelatedNotification.AfterSaveArgs notificationInfo)
        {
            if (notificationInfo.BeforeChanges == null)
            {
                ProductRelationCreated(notificationInfo);
            }
            else
            {
                ProductRelationEdited(notificationInfo);
            }
        }

        /// <summary>
        /// Compares the relation before and after the save and writes an entry only if GetChanges
        /// returns any detail. Parent is the related group id.
        /// </summary>
        private void ProductRelationEdited(ProductRelatedNotification.AfterSaveArgs notificationInfo)
        {
            var productRelatedChanged = notificationInfo.ProductRelated;
            var beforeChanges = notificationInfo.BeforeChanges;

            var detailChanges = GetRelatedProductChanges(beforeChanges, productRelatedChanged);
            if (detailChanges.Any())
            {
                var item = new Audit("Product", productRelatedChanged.ProductId, productRelatedChanged.RelatedProductId, productRelatedChanged.RelatedProductVariantId)
                {
                    Action = "Product relation changed",
                    Parent = productRelatedChanged.RelatedGroupId
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, detailChanges);
            }
        }

        /// <summary>
        /// Sort order is compared directly, while list values are first flattened to comma-joined
        /// strings. A reordered list therefore counts as a change: [DK, SE] becomes DK,SE, and [SE,
        /// DK] becomes SE,DK.
        /// </summary>
        private IEnumerable<AuditDetail> GetRelatedProductChanges(ProductRelated beforeChanges, ProductRelated currentRelation)
        {
            var changesTracker = new AuditObjectChangeReader();

            changesTracker.TrackChange(nameof(ProductRelated.SortOrder), beforeChanges.SortOrder, currentRelation.SortOrder);
            changesTracker.TrackChange(nameof(ProductRelated.Countries), GetCsvString(beforeChanges.Countries), GetCsvString(currentRelation.Countries));
            changesTracker.TrackChange(nameof(ProductRelated.Languages), GetCsvString(beforeChanges.Languages), GetCsvString(currentRelation.Languages));
            changesTracker.TrackChange(nameof(ProductRelated.VariantOptions), GetCsvString(beforeChanges.VariantOptions), GetCsvString(currentRelation.VariantOptions));
            changesTracker.TrackChange(nameof(ProductRelated.Shops), GetCsvString(beforeChanges.Shops), GetCsvString(currentRelation.Shops));

            return changesTracker.GetChanges(false);
        }

        /// <summary>
        /// Keeps null apart from an empty list: a null list returns null, while an empty list
        /// returns an empty string.
        /// </summary>
        private static string GetCsvString(IEnumerable<string> arr)
        {   
            return arr != null ? string.Join(",", arr) : null;
        }

        /// <summary>
        /// Creation entries are saved without a detail list, since there is no earlier relation to
        /// compare against.
        /// </summary>
        private void ProductRelationCreated(ProductRelatedNotification.AfterSaveArgs notificationInfo)
        {
            var productRelatedChanged = notificationInfo.ProductRelated;

            var item = new Audit("Product", productRelatedChanged.ProductId, productRelatedChanged.RelatedProductId, productRelatedChanged.RelatedProductVariantId)
            {
                Action = "Product relation created",
                Parent = productRelatedChanged.RelatedGroupId
            };
            Norrovia.AuditProvider.Services.Audit.Save(item);
        }

        /// <summary>
        /// A group relation deletion is logged against the product id alone, with the group id as
        /// Parent and no details.
        /// </summary>
        private void ProductGroupRelationDeleted(ProductGroupRelationDeletedArgs notificationInfo)
        {
            var item = new Audit("Product", notificationInfo.ProductId)
            {
                Action = "Product group relation deleted",
                Parent = notificationInfo.GroupId
            };

            Norrovia.AuditProvider.Services.Audit.Save(item);
        }

        /// <summary>
        /// The IsNewRelation flag, not a null before-state, decides between the created and the
        /// edited path.
        /// </summary>
        private void ProductGroupRelationAfterSave(ProductGroupRelationAfterSaveArgs notificationInfo)
        {
            if (notificationInfo.IsNewRelation)
            {
                ProductGroupRelationCreated(notificationInfo);
            }
            else
            {
                ProductGroupRelationEdited(notificationInfo);
            }
        }

        /// <summary>
        /// For an existing relation, GroupRelationBeforeChanges is read directly, so it must be
        /// present whenever IsNewRelation is false.
        /// </summary>
        private void ProductGroupRelationEdited(ProductGroupRelationAfterSaveArgs notificationInfo)
        {
            var groupRelation = notificationInfo.GroupRelation;
            var groupRelationBeforeChanges = notificationInfo.GroupRelationBeforeChanges;

            var detailChanges = GetProductGroupRelationChanges(groupRelationBeforeChanges, groupRelation);
            if (detailChanges.Any())
            {
                var item = new Audit("Product", groupRelation.ProductId)
                {
                    Action = "Product group relation changed",
                    Parent = groupRelation.GroupId
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, detailChanges);
            }
        }

        /// <summary>
        /// Tracks the relation's group id, primary flag and sorting, and returns the tracker's
        /// changes as the details of the edited entry.
        /// </summary>
        private IEnumerable<AuditDetail> GetProductGroupRelationChanges(ProductGroupRelation beforeChanges, ProductGroupRelation currentRelation)
        {
            var changesTracker = new AuditObjectChangeReader();

            changesTracker.TrackChange(nameof(ProductGroupRelation.GroupId), beforeChanges.GroupId, currentRelation.GroupId);
            changesTracker.TrackChange(nameof(ProductGroupRelation.IsPrimary), beforeChanges.IsPrimary, currentRelation.IsPrimary);
            changesTracker.TrackChange(nameof(ProductGroupRelation.Sorting), beforeChanges.Sorting, currentRelation.Sorting);

            return changesTracker.GetChanges(false);
        }

        /// <summary>
        /// Picks the action text from the usage type of the group's first shop. Ecommerce,
        /// Warehouse and SalesSite each get their own wording, while no shop or any other usage
        /// type keeps the generic text.
        /// </summary>
        private void ProductGroupRelationCreated(ProductGroupRelationAfterSaveArgs notificationInfo)
        {
            var groupRelation = notificationInfo.GroupRelation;

            var shop = GetGroupShop(groupRelation.GroupId);
            var actionName = "Product group relation created";
            if (shop != null)
            {
                switch (shop.UsageType)
                {
                    case ShopType.Ecommerce:
                        actionName = "Product added to ecom group";
                        break;

                    case ShopType.Warehouse:
                        actionName = "Product added to warehouse group";
                        break;

                    case ShopType.SalesSite:
                        actionName = "Product added to channel group";
                        break;
                }
            }

            var item = new Audit("Product", groupRelation.ProductId)
            {
                Action = actionName,
                Parent = groupRelation.GroupId
            };

            Norrovia.AuditProvider.Services.Audit.Save(item);
        }

        /// <summary>
        /// Returns the first shop the group belongs to, or null when it has none. When a group is
        /// linked to several shops, only the first one returned affects the action text.
        /// </summary>
        private Shop GetGroupShop(string groupId)
        {
            var groupShops = Ecommerce.Services.ProductGroups.GetGroupShops(groupId);

            return groupShops.FirstOrDefault();
        }

        /// <summary>
        /// A null ProductBeforeChanges marks a created product. Both paths get the cached default
        /// language id for choosing the action text.
        /// </summary>
        private void ProductSave(ProductNotification.AfterSaveArgs notificationInfo)
        {
            if (notificationInfo.ProductBeforeChanges == null)
            {
                ProductCreated(notificationInfo, DefaultLanguageId);
            }
            else
            {
                ProductEdited(notificationInfo, DefaultLanguageId);
            }
        }

        /// <summary>
        /// Writes a product change entry only when GetProductChanges finds at least one change.
        /// </summary>
        private void ProductEdited(ProductNotification.AfterSaveArgs notificationInfo, string defaultLanguageId)
        {
            var productChanged = notificationInfo.Product;
            var beforeChanges = notificationInfo.ProductBeforeChanges;

            var productChanges = GetProductChanges(beforeChanges, productChanged);
            if (productChanges.Any())
            {
                var actionMessage = "Product changed";
                // Branches are checked in order, so a variant in a non-default language gets the
                // most specific text. Example, with default LANG1: saving variant V1 in LANG2
                // gives the variant-language text, V1 in LANG1 gives the variant text, and a
                // master product in LANG2 gives the language text. The comparison is ordinal and
                // case-sensitive, and a null LanguageId counts as non-default.
                if (!string.IsNullOrEmpty(productChanged.VariantId) && !defaultLanguageId.Equals(productChanged.LanguageId, StringComparison.Ordinal))
                {
                    actionMessage = "Product variant language changed";
                }
                else if (!string.IsNullOrEmpty(productChanged.VariantId))
                {
                    actionMessage = "Product variant changed";
                }
                else if (!defaultLanguageId.Equals(productChanged.LanguageId, StringComparison.Ordinal))
                {
                    actionMessage = "Product language changed";
                }

                var item = new Audit("Product", productChanged.Id, productChanged.VariantId, productChanged.LanguageId)
                {
                    Action = actionMessage,
                    Parent = productChanged.PrimaryGroupId
                };

                Norrovia.AuditProvider.Services.Audit.Save(item, productChanges);
            }
        }

        /// <summary>
        /// Feeds one tracker with the product's scalar fields, meta data, workflow state, custom
        /// fields and category fields, then returns everything collected. Every access is
        /// null-conditional because the before-product is null when this is called for a created
        /// product.
        /// </summary>
        private IEnumerable<AuditDetail> GetProductChanges(Product productBeforeChanges, Product product)
        {
            var changesTracker = new AuditObjectChangeReader();
            changesTracker.TrackChange(nameof(Product.Id), productBeforeChanges?.Id, product?.Id);
            changesTracker.TrackChange(nameof(Product.VariantId), productBeforeChanges?.VariantId, product?.VariantId);
            changesTracker.TrackChange(nameof(Product.LanguageId), productBeforeChanges?.LanguageId, product?.LanguageId);
            changesTracker.TrackChange(nameof(Product.Name), productBeforeChanges?.Name, product?.Name);
            changesTracker.TrackChange(nameof(Product.Number), productBeforeChanges?.Number, product?.Number);
            changesTracker.TrackChange(nameof(Product.Active), productBeforeChanges?.Active, product?.Active);
            changesTracker.TrackChange(nameof(Product.DefaultShopId), productBeforeChanges?.DefaultShopId, product?.DefaultShopId);
            // Description fields are normalised first, so that line breaks, tabs, HTML entities
            // and empty paragraphs from rich text do not count as changes.
            changesTracker.TrackChange(nameof(Product.ShortDescription), CleanUpRichTextEditor(productBeforeChanges?.ShortDescription), CleanUpRichTextEditor(product?.ShortDescription));
            changesTracker.TrackChange(nameof(Product.LongDescription), CleanUpRichTextEditor(productBeforeChanges?.LongDescription), CleanUpRichTextEditor(product?.LongDescription));
            changesTracker.TrackChange(nameof(Product.Stock), productBeforeChanges?.Stock, product?.Stock);
            changesTracker.TrackChange(nameof(Product.StockGroupId), productBeforeChanges?.StockGroupId, product?.StockGroupId);
            changesTracker.TrackChange(nameof(Product.Weight), productBeforeChanges?.Weight, product?.Weight);
            changesTracker.TrackChange(nameof(Product.Volume), productBeforeChanges?.Volume, product?.Volume);
            changesTracker.TrackChange(nameof(Product.VatGroupId), productBeforeChanges?.VatGroupId, product?.VatGroupId);
            changesTracker.TrackChange(nameof(Product.ManufacturerId), productBeforeChanges?.ManufacturerId, product?.ManufacturerId);
            changesTracker.TrackChange(nameof(Product.PeriodId), productBeforeChanges?.PeriodId, product?.PeriodId);
            changesTracker.TrackChange(nameof(Product.ShowInProductList), productBeforeChanges?.ShowInProductList, product?.ShowInProductList);
            changesTracker.TrackChange(nameof(Product.VariantProductCount), productBeforeChanges?.VariantProductCount, product?.VariantProductCount);
            changesTracker.TrackChange(nameof(Product.PriceCount), productBeforeChanges?.PriceCount, product?.PriceCount);
            changesTracker.TrackChange(nameof(Product.UnitCount), productBeforeChanges?.UnitCount, product?.UnitCount);
            changesTracker.TrackChange(nameof(Product.ImageSmall), productBeforeChanges?.ImageSmall, product?.ImageSmall);
            changesTracker.TrackChange(nameof(Product.ImageMedium), productBeforeChanges?.ImageMedium, product?.ImageMedium);
            changesTracker.TrackChange(nameof(Product.ImageLarge), productBeforeChanges?.ImageLarge, product?.ImageLarge);
            // Enum properties are cast to nullable int, so their numeric values are stored. The
            // key for Type is spelled ProductType.
            changesTracker.TrackChange("ProductType", (int?)productBeforeChanges?.Type, (int?)product?.Type);
            changesTracker.TrackChange(nameof(Product.PriceType), (int?)productBeforeChanges?.PriceType, (int?)product?.PriceType);
            changesTracker.TrackChange(nameof(Product.Rating), productBeforeChanges?.Rating, product?.Rating);
            changesTracker.TrackChange(nameof(Product.Link1), productBeforeChanges?.Link1, product?.Link1);
            changesTracker.TrackChange(nameof(Product.Link2), productBeforeChanges?.Link2, product?.Link2);
            changesTracker.TrackChange(nameof(Product.DefaultPrice), productBeforeChanges?.DefaultPrice, product?.DefaultPrice);
            changesTracker.TrackChange(nameof(Product.Cost), productBeforeChanges?.Cost, product?.Cost);
            changesTracker.TrackChange(nameof(Product.PriceMatrixUnit), productBeforeChanges?.PriceMatrixUnit, product?.PriceMatrixUnit);
            changesTracker.TrackChange(nameof(Product.PriceMatralveTornt), productBeforeChanges?.PriceMatralveTornt, product?.PriceMatralveTornt);
            changesTracker.TrackChange(nameof(Product.PriceMatrixPeriod), productBeforeChanges?.PriceMatrixPeriod, product?.PriceMatrixPeriod);
            changesTracker.TrackChange(nameof(Product.PriceMatrixMultiplePrices), productBeforeChanges?.PriceMatrixMultiplePrices, product?.PriceMatrixMultiplePrices);
            changesTracker.TrackChange(nameof(Product.PriceMatrixQuantitySpecification), productBeforeChanges?.PriceMatrixQuantitySpecification, product?.PriceMatrixQuantitySpecification);
            changesTracker.TrackChange(nameof(Product.OptimizedFor), productBeforeChanges?.OptimizedFor, product?.OptimizedFor);
            changesTracker.TrackChange(nameof(Product.DefaultUnitId), productBeforeChanges?.DefaultUnitId, product?.DefaultUnitId);
            changesTracker.TrackChange(nameof(Product.DefaultVariantComboId), productBeforeChanges?.DefaultVariantComboId, product?.DefaultVariantComboId);
            changesTracker.TrackChange(nameof(Product.RelationSorting), productBeforeChanges?.RelationSorting, product?.RelationSorting);
            // Meta values are keyed with a dotted path such as Meta.Title. A null Meta on either
            // side gives a null value for that side.
            changesTracker.TrackChange(nameof(productBeforeChanges.Meta) + "." + nameof(ProductMeta.Title), productBeforeChanges?.Meta?.Title, product?.Meta?.Title);
            changesTracker.TrackChange(nameof(productBeforeChanges.Meta) + "." + nameof(ProductMeta.Keywords), productBeforeChanges?.Meta?.Keywords, product?.Meta?.Keywords);
            changesTracker.TrackChange(nameof(productBeforeChanges.Meta) + "." + nameof(ProductMeta.Description), productBeforeChanges?.Meta?.Description, product?.Meta?.Description);
            changesTracker.TrackChange(nameof(productBeforeChanges.Meta) + "." + nameof(ProductMeta.Url), productBeforeChanges?.Meta?.Url, product?.Meta?.Url);
            changesTracker.TrackChange(nameof(productBeforeChanges.Meta) + "." + nameof(ProductMeta.Canonical), productBeforeChanges?.Meta?.Canonical, product?.Meta?.Canonical);
            changesTracker.TrackChange(nameof(Product.ExcludeFromIndex), productBeforeChanges?.ExcludeFromIndex, product?.ExcludeFromIndex);
            changesTracker.TrackChange(nameof(Product.ExcludeFromCustomizedUrls), productBeforeChanges?.ExcludeFromCustomizedUrls, product?.ExcludeFromCustomizedUrls);
            changesTracker.TrackChange(nameof(Product.ExcludeFromAllProducts), productBeforeChanges?.ExcludeFromAllProducts, product?.ExcludeFromAllProducts);
            changesTracker.TrackChange(nameof(Product.DefaultPoints), productBeforeChanges?.DefaultPoints, product?.DefaultPoints);
            changesTracker.TrackChange(nameof(Product.ShowInProductList), productBeforeChanges?.ShowInProductList, product?.ShowInProductList);
            changesTracker.TrackChange(nameof(Product.ApprovalState), (int?)productBeforeChanges?.ApprovalState, (int?)product?.ApprovalState);

            // These helpers add to the same tracker, so their entries are returned together with
            // the scalar field changes.
            TrackWorkflowStateChanges(changesTracker, productBeforeChanges, product);
            TrackCustomFieldsChanges(changesTracker, productBeforeChanges, product);
            TrackCategoriesFieldsChanges(changesTracker, productBeforeChanges, product);

            return changesTracker.GetChanges(false);
        }

        /// <summary>
        /// Compares workflow state ids first and returns early when they are equal, including when
        /// both are null. Otherwise it records state names, not ids, under the WorkflowStateId key.
        /// </summary>
        private void TrackWorkflowStateChanges(AuditObjectChangeReader changesTracker, Product productBeforeChanges, Product product)
        {
            var beforeWorkflowStateId = productBeforeChanges?.WorkflowStateId;
            var workflowStateId = product?.WorkflowStateId;

            if (beforeWorkflowStateId == workflowStateId)
            {
                return;
            }

            var oldWorkflowState = GetWorkflowStateName(productBeforeChanges?.WorkflowStateId);
            var workflowState = GetWorkflowStateName(product?.WorkflowStateId);

            changesTracker.TrackChange(nameof(Product.WorkflowStateId), oldWorkflowState, workflowState);
        }

        /// <summary>
        /// Null, zero and negative ids return an empty string without a lookup. An id the service
        /// does not find also returns an empty string.
        /// </summary>
        private string GetWorkflowStateName(int? workflowStateId)
        {
            var result = string.Empty;

            if (!workflowStateId.HasValue || workflowStateId.Value <= 0)
            {
                return result;
            }

            if (workflowStateService.GetById(workflowStateId.Value) is { } workflowState)
            {
                result = workflowState.Name;
            }

            return result;
        }

        /// <summary>
        /// Walks the current product's custom field values and looks up each field's earlier value
        /// by system name. Fields that exist only on the earlier product are not visited. Each
        /// comparison is recorded under CustomField.&lt;system name&gt;.
        /// </summary>
        private static void TrackCustomFieldsChanges(AuditObjectChangeReader changesTracker, Product productBeforeChanges, Product product)
        {
            if (product?.ProductFieldValues is { } productFieldValues)
            {
                foreach (var field in productFieldValues)
                {
                    var propertySystemName = field.ProductField.SystemName;
                    var fieldType = field.ProductField.GetFieldType()?.NorroviaAlias;

                    var value = field.Value;
                    var beforeChangeValue = productBeforeChanges?.ProductFieldValues?.GetProductFieldValue(propertySystemName)?.Value;

                    // valueString is built from the earlier value and beforeChangeValueString from
                    // the current one. They are passed to TrackChange in that order, so the old
                    // value stays first.
                    string valueString = beforeChangeValue?.ToString();
                    string beforeChangeValueString = value?.ToString();
                    // Rich text is normalised on both sides. Date fields keep only the date part,
                    // so a change in time of day alone gives equal strings; Date.ToString uses the
                    // current culture's format.
                    if (fieldType == "EditorText")
                    {
                        valueString = CleanUpRichTextEditor(valueString);
                        beforeChangeValueString = CleanUpRichTextEditor(beforeChangeValueString);
                    }
                    else if (fieldType == "Date")
                    {
                        valueString = Converter.ToNullableDateTime(beforeChangeValue, null)?.Date.ToString();
                        beforeChangeValueString = Converter.ToNullableDateTime(value, null)?.Date.ToString();
                    }

                    changesTracker.TrackChange("CustomField." + propertySystemName, valueString, beforeChangeValueString, "The custom field value changed");
                }
            }
        }
        /// <summary>
        /// Visits each category of the current product and pairs it with the same category from the
        /// earlier product. When that earlier category is missing, the before collection stays
        /// null, so every current value is compared against nothing. Categories present only on the
        /// earlier product are not visited.
        /// </summary>
        private static void TrackCategoriesFieldsChanges(AuditObjectChangeReader changesTracker, Product productBeforeChanges, Product product)
        {
            if (product?.CategoryFieldValues != null)
            {
                foreach (var categoryValues in product.CategoryFieldValues)
                {
                    var categorySystemName = categoryValues.Key;
                    var values = categoryValues.Value;
                    FieldValueCollection beforeChangesValues = null;
                    // TryGetValue sets the out argument to null when the key is missing. If the
                    // earlier product or its dictionary is null, the call is skipped and the
                    // variable keeps its null initialiser.
                    productBeforeChanges?.CategoryFieldValues?.TryGetValue(categorySystemName, out beforeChangesValues);
                    TrackCategoryFieldsChanges(changesTracker, categorySystemName, beforeChangesValues, values);
                }
            }
        }

        /// <summary>
        /// Merges two field-value collections for one category into pairs keyed by field id, with
        /// slot 0 holding the earlier value and slot 1 the current one, and records one change per
        /// field. Example: before {F1: a} and after {F1: b, F2: c} give F1 [a, b] and F2 [null, c].
        /// A field present only before gives [value, null].
        /// </summary>
        internal static void TrackCategoryFieldsChanges(AuditObjectChangeReader changesTracker, string categorySystemName, FieldValueCollection beforeChangesFieldsValues, FieldValueCollection fieldsValues)
        {
            // Set from the category type of the first field seen, with earlier values read first.
            // Every message for this category uses that one answer, and it stays null, read as
            // false, when both collections are empty.
            bool? isProperty = null;

            var allFieldValues = new Dictionary<string, object[]>();
            // Keeps the Field object for each id, taken from whichever collection first contained
            // it, so its field type can be read when formatting values.
            var fearFieldById = new Dictionary<string, Field>();

            if (beforeChangesFieldsValues != null)
            {
                foreach (var fieldValue in beforeChangesFieldsValues)
                {
                    var field = fieldValue.Key;
                    if (!isProperty.HasValue)
                    {
                        isProperty = field.Category.CategoryType == CategoryType.Property;
                    }
                    allFieldValues[field.Id] = new[] { fieldValue.Value, null };
                    fearFieldById[field.Id] = field;
                }
            }

            if (fieldsValues != null)
            {
                foreach (var fieldValue in fieldsValues)
                {
                    var field = fieldValue.Key;
                    if (!isProperty.HasValue)
                    {
                        isProperty = field.Category.CategoryType == CategoryType.Property;
                    }
                    // Fields already seen in the earlier collection get their current value
                    // written into slot 1. New fields start with a null earlier value.
                    if (allFieldValues.TryGetValue(field.Id, out var values))
                    {
                        values[1] = fieldValue.Value;
                    }
                    else
                    {
                        allFieldValues[field.Id] = new[] { null, fieldValue.Value };
                        fearFieldById[field.Id] = field;
                    }
                }
            }


            foreach (var fieldValues in allFieldValues)
            {
                var fieldSysName = fieldValues.Key;
                var beforeChangeValue = fieldValues.Value[0];
                var value = fieldValues.Value[1];

                // valueString holds the earlier value and beforeChangeValueString the current one,
                // matching the old-then-new order that TrackChange receives.
                string valueString = beforeChangeValue?.ToString();
                string beforeChangeValueString = value?.ToString();

                // The field type comes from the stored Field. EditorText and Date get the same
                // normalisation as custom fields.
                var fieldType = fearFieldById[fieldSysName].FieldType?.NorroviaAlias;
                if (fieldType == "EditorText")
                {
                    valueString = CleanUpRichTextEditor(valueString);
                    beforeChangeValueString = CleanUpRichTextEditor(beforeChangeValueString);
                }
                else if (fieldType == "Date")
                {
                    valueString = Converter.ToNullableDateTime(beforeChangeValue, null)?.Date.ToString();
                    beforeChangeValueString = Converter.ToNullableDateTime(value, null)?.Date.ToString();
                }

                // Each change is keyed as the category system name, a dot, and the field id.
                changesTracker.TrackChange(categorySystemName + "." + fieldSysName, valueString, beforeChangeValueString, (isProperty ?? false) ? "The property field value changed" : "The category field value changed");
            }
        }

        /// <summary>
        /// Normalises rich text before comparison. It removes line feeds, carriage returns and
        /// tabs, HTML-decodes, trims, drops empty paragraphs that hold only a non-breaking space,
        /// and trims again. Example: &lt;p&gt;Hi&lt;/p&gt;\r\n&lt;p&gt;&amp;nbsp;&lt;/p&gt; loses
        /// the line break, decodes &amp;nbsp; to U+00A0, and ends as &lt;p&gt;Hi&lt;/p&gt;.
        /// Decoding must come before the removal because the pattern matches the decoded character.
        /// </summary>
        private static string CleanUpRichTextEditor(string value)
        {
            return WebUtility.HtmlDecode(Converter.ToString(value).Replace("\n","").Replace("\r","").Replace("\t","")).Trim().Replace("<p>\u00A0</p>","").Trim();
        }

        /// <summary>
        /// Handles both deletion shapes. A direct call carries the ids on the args plus an optional
        /// Product; other contexts supply a ProductCollection, and one entry is written per
        /// product. The default language id is fetched again here instead of using the cached
        /// value.
        /// </summary>
        private void ProductDeleted(ProductNotification.AfterDeleteArgs notificationInfo)
        {
            var defaultLanguageId = Ecommerce.Services.Languages.GetDefaultLanguageId();

            if (notificationInfo.ExecutingContext == ExecutingContext.DirectCallWithId)
            {
                // Product may be null on the direct path. In that case the primary group is null
                // and the deleted-object text is empty.
                var primaryGroupId = notificationInfo.Product?.PrimaryGroupId;
                var deletedObjectInfo = GetDeletedInfo(notificationInfo.Product);

                ProductDeleted(notificationInfo.ProductId, notificationInfo.ProductLanguageId, notificationInfo.ProductVariantId, primaryGroupId, defaultLanguageId, deletedObjectInfo);
            }
            else
            {
                foreach (var product in notificationInfo.ProductCollection)
                {
                    var deletedObjectInfo = GetDeletedInfo(product);
                    ProductDeleted(product.Id, product.LanguageId, product.VariantId, product.PrimaryGroupId, defaultLanguageId, deletedObjectInfo);
                }
            }
        }

        /// <summary>
        /// Builds a short label for the deleted product: its name, prefixed by its number in
        /// brackets when it has one. Example: number A-100 and name Chair give [A-100] Chair, and a
        /// null product gives an empty string.
        /// </summary>
        private string GetDeletedInfo(Product product)
        {
            if (product == null)
            {
                return string.Empty;
            }

            string deletedObjectInfo = product.Name;
            if (!string.IsNullOrEmpty(product.Number))
            {
                deletedObjectInfo = $"[{product.Number}] {deletedObjectInfo}";
            }

            return deletedObjectInfo;
        }

        /// <summary>
        /// A null language id is replaced by the default one, so a deletion without a language
        /// counts as the default language. The action text follows the same order as for edits,
        /// except that the variant-language case also needs a non-empty language. An empty language
        /// id therefore falls through to the variant text or the language text.
        /// </summary>
        private void ProductDeleted(string productId, string productLanguageId, string productVariantId, string productPrimaryGroupId, string defaultLanguageId, string deletedObjectInfo)
        {
            productLanguageId = productLanguageId ?? defaultLanguageId;

            var actionMessage = "Product deleted";
            if (!string.IsNullOrEmpty(productVariantId) && !defaultLanguageId.Equals(productLanguageId, StringComparison.Ordinal) && !string.IsNullOrEmpty(productLanguageId))
            {
                actionMessage = "Product variant language deleted";
            }
            else if (!string.IsNullOrEmpty(productVariantId))
            {
                actionMessage = "Product variant deleted";
            }
            else if (!defaultLanguageId.Equals(productLanguageId, StringComparison.Ordinal))
            {
                actionMessage = "Product language deleted";
            }

            var item = new Audit("Product", productId, productVariantId, productLanguageId)
            {
                Action = actionMessage,
                Parent = productPrimaryGroupId
            };

            // This Save overload takes the label string instead of a detail list.
            Norrovia.AuditProvider.Services.Audit.Save(item, deletedObjectInfo);
        }

        /// <summary>
        /// Picks the creation text with the same order of checks as edits, then saves the entry
        /// with the result of GetProductChanges. The entry is saved even when that result is empty.
        /// </summary>
        private void ProductCreated(ProductNotification.AfterSaveArgs notificationInfo, string defaultLanguageId)
        {
            var actionMessage = "Product created";
            var product = notificationInfo.Product;

            if (!string.IsNullOrEmpty(product.VariantId) && !defaultLanguageId.Equals(product.LanguageId, StringComparison.Ordinal))
            {
                actionMessage = "Product variant language created";
            }
            else if (!string.IsNullOrEmpty(product.VariantId))
            {
                actionMessage = "Product variant created";
            }
            else if (!defaultLanguageId.Equals(product.LanguageId, StringComparison.Ordinal))
            {
                actionMessage = "Product language created";
            }

            var item = new Audit("Product", product.Id, product.VariantId, product.LanguageId)
            {
                Action = actionMessage,
                Parent = product.PrimaryGroupId
            };

            // On this path ProductBeforeChanges is null, so GetProductChanges compares every field
            // of the new product against null.
            var productBeforeChanges = notificationInfo.ProductBeforeChanges;

            var productChanges = GetProductChanges(productBeforeChanges, product);
            Norrovia.AuditProvider.Services.Audit.Save(item, productChanges);
        }

        /// <summary>
        /// Field initialisers run before this empty body, so the workflow service and the lazy
        /// language lookup are ready as soon as construction ends.
        /// </summary>
        public ProductUpdatedAuditSubscriber()
        {
        }
    }
}
