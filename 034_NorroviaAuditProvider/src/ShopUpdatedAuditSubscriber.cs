/*
 * Writes audit entries when a shop is saved or deleted, unless auditing is disabled. OnNotify
 * picks a handler by the notification name, ignoring case, and casts the arguments to the type
 * that name implies. A save with no prior shop state is logged as a creation with no details. Any
 * other save is compared field by field in GetShopChanges, and an entry is written only if some
 * field differs. A delete logs the shop's name as its detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovia.Auditing;
using Norrovia.Ecommerce.Notifications.Ecommerce.Shops;
using Norrovia.Ecommerce.Shops;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.AuditProvider
{
    /// <summary>
    /// These names must match, ignoring case, the strings compared in OnNotify; a notification with
    /// no matching branch there is dropped silently.
    /// </summary>
    [Subscribe("DWN_SHOP_AFTER_SAVE")]
    [Subscribe("DWN_SHOP_AFTER_DELETE")]
    public class ShopUpdatedAuditSubscriber : NotificationSubscriber
    {
        public override void OnNotify(string notification, NotificationArgs args)
        {
            // Checked before any cast or comparison, so nothing is read from the arguments while
            // auditing is off.
            if (Services.Audit.Disabled)
            {
                return;
            }
            if ("DWN_SHOP_AFTER_SAVE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                // The cast relies on this notification always carrying AfterSaveArgs; any other
                // type throws InvalidCastException here.
                var basketArgs = (AfterSaveArgs)args;
                ShopSaved(basketArgs);
            }
            else if ("DWN_SHOP_AFTER_DELETE".Equals(notification, StringComparison.OrdinalIgnoreCase))
            {
                var basketArgs = (AfterDeleteArgs)args;
                ShopDeleted(basketArgs);
            }
        }

        private void ShopDeleted(AfterDeleteArgs notificationInfo)
        {
            // For a deleted shop, the name is the only detail stored alongside the shop id.
            var deletedInfo = GetDeletedInfo(notificationInfo.Shop);
            var shopId = notificationInfo.Shop.Id;
            var audit = new Audit("Shop", shopId) {Action = "Shop delete"};
            Services.Audit.Save(audit, deletedInfo);
        }
        private string GetDeletedInfo(Shop shop)
        {
            return shop.Name;
        }

        private void ShopSaved(AfterSaveArgs notificationInfo)
        {
            var basketAfterChanges = notificationInfo.Shop;
            var basketBeforeChanges = notificationInfo.ShopBeforeChanges;

            // A missing before-state means the shop was just created, so there is nothing to
            // compare and the entry carries no details.
            if (basketBeforeChanges == null)
            {
                var audit = new Audit("Shop", basketAfterChanges.Id) { Action = "Shop created" };
                Services.Audit.Save(audit);
            }
            else
            {
                var changes = GetShopChanges(basketBeforeChanges, basketAfterChanges);
                // A save that altered none of the tracked fields writes no entry at all, so
                // repeated saves of an unchanged shop leave no trace.
                if (changes.Any())
                {
                    var audit = new Audit("Shop", basketAfterChanges.Id) { Action = "Shop changed" };
                    Services.Audit.Save(audit, changes);
                }
            }
        }
        private IEnumerable<AuditDetail> GetShopChanges(Shop shopBeforeChanges, Shop shop)
        {
            // Only the fields passed to TrackChange are compared, and a property left out of this
            // list is never audited.
            var reader = new AuditObjectChangeReader();
            reader.TrackChange("Id", shopBeforeChanges.Id, shop.Id);
            reader.TrackChange("Name", shopBeforeChanges.Name, shop.Name);
            reader.TrackChange("OrderFlowId", shopBeforeChanges.OrderFlowId, shop.OrderFlowId);
            reader.TrackChange("StockStateId", shopBeforeChanges.StockStateId, shop.StockStateId);
            reader.TrackChange("OrderContextId", shopBeforeChanges.OrderContextId, shop.OrderContextId);
            reader.TrackChange("IsDefault", shopBeforeChanges.IsDefault, shop.IsDefault);
            // UsageType is compared and recorded as its integer value, so its audit details show
            // numbers rather than enum member names.
            reader.TrackChange("UsageType", (int)shopBeforeChanges.UsageType, (int)shop.UsageType);
            reader.TrackChange("Icon", shopBeforeChanges.Icon, shop.Icon);
            reader.TrackChange("StockLocationID", shopBeforeChanges.StockLocationID, shop.StockLocationID);
            reader.TrackChange("UseAlternativeImages", shopBeforeChanges.UseAlternativeImages, shop.UseAlternativeImages);
            reader.TrackChange("ImageFolder", shopBeforeChanges.ImageFolder, shop.ImageFolder);
            reader.TrackChange("ImageSearchInSubfolders", shopBeforeChanges.ImageSearchInSubfolders, shop.ImageSearchInSubfolders);
            reader.TrackChange("ImagePatternSmall", shopBeforeChanges.ImagePatternSmall, shop.ImagePatternSmall);
            reader.TrackChange("ImagePatternMedium", shopBeforeChanges.ImagePatternMedium, shop.ImagePatternMedium);
            reader.TrackChange("ImagePatternLarge", shopBeforeChanges.ImagePatternLarge, shop.ImagePatternLarge);
            reader.TrackChange("DefaultPrintTemplate", shopBeforeChanges.DefaultPrintTemplate, shop.DefaultPrintTemplate);
            reader.TrackChange("ProductPrimaryPageId", shopBeforeChanges.ProductPrimaryPageId, shop.ProductPrimaryPageId);
            reader.TrackChange("AutoBuildIndex", shopBeforeChanges.AutoBuildIndex, shop.AutoBuildIndex);
            reader.TrackChange("IndexRepository", shopBeforeChanges.IndexRepository, shop.IndexRepository);
            reader.TrackChange("IndexName", shopBeforeChanges.IndexName, shop.IndexName);
            
            return reader.GetChanges(false);
        }
    }
}
