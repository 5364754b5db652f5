using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norrovia.AuditProvider;
using Norrovia.Auditing;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Shops;
using Norrovia.Extensibility.Notifications;
using Xunit;
using GroupNotification = Norrovia.Ecommerce.Notifications.Ecommerce.Group;
using ProductNotification = Norrovia.Ecommerce.Notifications.Ecommerce.Product;
using ShopNotification = Norrovia.Ecommerce.Notifications.Ecommerce.Shops;

namespace NorroviaProviders.Tests
{
    public class AuditSubscriberTests
    {
        public AuditSubscriberTests()
        {
            // The host finds the subscribers among the loaded assemblies.
            typeof(ShopUpdatedAuditSubscriber).Assembly.GetTypes();
            NorroviaHost.EnsureSettings();
        }

        private static Audit[] EntriesFor(string objectType, string objectId)
        {
            return AuditLog.Entries.Where(entry => entry.ObjectType == objectType && entry.ObjectId == objectId).ToArray();
        }

        [Fact]
        public void Runner_raises_a_shop_save_and_prints_the_changed_fields()
        {
            var result = Runner.Provider(false, null, "ShopUpdatedAuditSubscriber", "DWN_SHOP_AFTER_SAVE", Runner.Example("shop-change.json"));

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal("Audit Shop SHOP1: Shop changed\n  Name: Main shop -> Outlet\n  UsageType: 0 -> 1\n", result.Output);
        }

        [Fact]
        public void Shop_save_without_changes_writes_nothing()
        {
            string id = "SHOP" + Guid.NewGuid().ToString("N");

            new ShopUpdatedAuditSubscriber().OnNotify("DWN_SHOP_AFTER_SAVE", new ShopNotification.AfterSaveArgs { Shop = new Shop { Id = id, Name = "Same" }, ShopBeforeChanges = new Shop { Id = id, Name = "Same" } });

            Assert.Empty(EntriesFor("Shop", id));
        }

        [Fact]
        public void New_top_group_is_recorded_as_created_under_its_shop()
        {
            string id = "GROUP" + Guid.NewGuid().ToString("N");
            var group = new Group { Id = id, Name = "Shoes", ShopId = "SHOP1", LanguageId = "LANG1", IsTopGroup = true, Meta = new GroupMeta(), ProductGroupFieldValues = new List<ProductGroupFieldValue>() };

            NotificationManager.Notify(NotificationsConstants.NotificationName.Ecommerce.Group.AfterSave, new GroupNotification.AfterSaveArgs { Group = group });

            var entry = Assert.Single(EntriesFor("Group", id));
            Assert.Equal("Group created", entry.Action);
            Assert.Equal("SHOP1", entry.Parent);
            Assert.Contains(entry.Details, d => d.Name == "Name" && d.NewValue == "Shoes");
        }

        [Fact]
        public void Group_field_change_logs_the_old_value_as_old_and_the_new_as_new()
        {
            string id = "GROUP" + Guid.NewGuid().ToString("N");
            var field = new ProductGroupField { Id = "F1", SystemName = "Season" };
            var before = new Group { Id = id, Name = "Shoes", ShopId = "SHOP1", LanguageId = "LANG1", IsTopGroup = true, Meta = new GroupMeta(), ProductGroupFieldValues = new List<ProductGroupFieldValue> { new ProductGroupFieldValue(field, "a") } };
            var after = new Group { Id = id, Name = "Shoes", ShopId = "SHOP1", LanguageId = "LANG1", IsTopGroup = true, Meta = new GroupMeta(), ProductGroupFieldValues = new List<ProductGroupFieldValue> { new ProductGroupFieldValue(field, "b") } };

            NotificationManager.Notify(NotificationsConstants.NotificationName.Ecommerce.Group.AfterSave, new GroupNotification.AfterSaveArgs { Group = after, GroupBeforeChanges = before });

            var entry = Assert.Single(EntriesFor("Group", id));
            Assert.Equal("Group changed", entry.Action);
            var detail = Assert.Single(entry.Details);
            Assert.Equal(("Season", "a", "b"), (detail.Name, detail.OldValue, detail.NewValue));
        }

        [Fact]
        public void Product_variant_edit_is_named_as_variant_change()
        {
            string id = "PROD" + Guid.NewGuid().ToString("N");
            var before = new Product { Id = id, VariantId = "V1", LanguageId = "LANG1", Name = "Shirt", Stock = 5, PrimaryGroupId = "G1" };
            var after = new Product { Id = id, VariantId = "V1", LanguageId = "LANG1", Name = "Shirt", Stock = 3, PrimaryGroupId = "G1" };

            NotificationManager.Notify("DWN_ECOM_PRODUCT_AFTER_SAVE", new ProductNotification.AfterSaveArgs { Product = after, ProductBeforeChanges = before });

            var entry = Assert.Single(EntriesFor("Product", id));
            Assert.Equal("Product variant changed", entry.Action);
            Assert.Equal("G1", entry.Parent);
            var detail = Assert.Single(entry.Details);
            Assert.Equal(("Stock", "5", "3"), (detail.Name, detail.OldValue, detail.NewValue));
        }

        [Fact]
        public void Deleted_property_field_logs_its_old_order_and_value()
        {
            string id = "PROD" + Guid.NewGuid().ToString("N");
            var property = new ProductProperty { State = DataRowState.Deleted, ProductId = id, LanguageId = "LANG1", VariantId = "", CategoryId = "Size", FieldId = "Width", OldSortOrder = 2, OldValue = "40" };
            var unchanged = new ProductProperty { State = DataRowState.Unchanged, ProductId = id, LanguageId = "LANG1", VariantId = "", CategoryId = "Size", FieldId = "Height" };

            new ProductUpdatedAuditSubscriber().OnNotify("DWN_ECOM_PRODUCT_PROPERTY_FIELDS_CHANGED", new ProductNotification.PropertyFieldsChangedArgs { Product = new Product { Id = id, PrimaryGroupId = "G2" }, Properties = new[] { property, unchanged } });

            var entry = Assert.Single(EntriesFor("Product", id));
            Assert.Equal("Product properties list changed", entry.Action);
            var detail = Assert.Single(entry.Details);
            Assert.Equal(("Size.Width", "2", "40", "The property field deleted"), (detail.Name, detail.OldValue, detail.NewValue, detail.Description));
        }
    }
}
