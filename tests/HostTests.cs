/*
 * Exercises the writers that create and update vendors, vendor parts, purchase orders with their
 * funding account, parts with their stock settings, part categories and data maps, then reads back
 * what each call put into the in-memory Store rows. Several tests chain calls, so a later call
 * works on the object or ID an earlier one returned, such as the account ID fetched for a new
 * order. The last test uses reflection to check that every public static string on the resource
 * class has text, and it pins two messages exactly, one of them with format placeholders.
 */
using System;
using System.Linq;
using System.Reflection;

using FASTER.Application.Common;
using FASTER.Business.Accounting;
using FASTER.Business.Integration;
using FASTER.Business.Part;
using FASTER.Business.Vendor;
using Xunit;

namespace SAP.Inventory.Application.Tests
{
    /// <summary>
    /// Vendors, purchase orders, parts, part categories, data maps and the string resources.
    /// </summary>
    public class HostTests : HostTest
    {
        [Fact]
        public void AddVendorAndItem_StoreAnActiveInventoryVendorAndItsPart()
        {
            // AddVendor returns the vendor it saved, and that vendor's ID is then used to attach a
            // vendor part.
            Vendor vendor = Function.AddVendor("V100", "Acme Supply", (int)CountryType.US, "OH");
            Function.AddVendorItem(vendor.VendorID, "ACME-1", 42);

            Vendor stored = Assert.Single(Store.Rows<Vendor>());
            // A nonzero ID shows that a key was assigned when the vendor was stored.
            Assert.NotEqual(0, stored.VendorID);
            Assert.Equal(vendor.VendorID, stored.VendorID);
            // The name is copied into both the name and the business name. The status starts as
            // active and the default sublet markup as zero.
            Assert.Equal(new object[] { "V100", "Acme Supply", "Acme Supply", (int)CountryType.US, "OH", (int)VendorStatus.Active, 0m },
                new object[] { stored.VendorCode, stored.VendorName, stored.VendorBusinessName, stored.CountryID, stored.VendorState, stored.VendorStatusID, stored.VendorDefaultSubletMarkup });
            // A new vendor gets exactly one category ID, 16, in its list.
            Assert.Equal(new[] { 16 }, stored.CategoryList);
            VendorPart storedPart = Assert.Single(Store.Rows<VendorPart>());
            // The vendor part links the vendor to part 42 under its vendor part number and starts
            // as not obsolete.
            Assert.Equal(new object[] { vendor.VendorID, "ACME-1", 42, false }, new object[] { storedPart.VendorID, storedPart.VendorPartNumber, storedPart.PartID, storedPart.IsObsolete });
        }

        [Fact]
        public void UpdateVendor_SavesOnlyANewName()
        {
            Vendor vendor = Function.AddVendor("V100", "Acme Supply", (int)CountryType.US, "OH");

            // A name that differs only in letter case is not saved, so the stored name keeps its
            // original casing.
            Function.UpdateVendor(vendor, "ACME SUPPLY");
            Assert.Equal("Acme Supply", Store.Rows<Vendor>().Single().VendorName);

            // A name that really differs is written through to the stored row.
            Function.UpdateVendor(vendor, "Acme Parts");
            Assert.Equal("Acme Parts", Store.Rows<Vendor>().Single().VendorName);
        }

        [Fact]
        public void AddPurchaseOrder_StoresOrderWithFundedAccountThatIncrementsAndUpdates()
        {
            // The dates are based on today because the stored start date is expected to equal
            // DateTime.Today.
            DateTime expires = DateTime.Today.AddMonths(6);

            VendorPurchaseOrder order = Function.AddPurchaseOrder(5, "4500000001", expires, "Filters", 500m);
            // The account is looked up by order ID, which also checks that creating the order
            // linked an account to it.
            int accountID = Function.GetIntegrationPurchaseOrderAccount(order.PurchaseOrderID);
            // A zero increment leaves the amount unchanged, and 125 is then added, so 500 + 0 +
            // 125 gives 625.
            Function.IncrementPurchaseOrderAccountAmount(accountID, 0m);
            Function.IncrementPurchaseOrderAccountAmount(accountID, 125m);
            // The update changes the description and expiry on the order object returned earlier.
            Function.UpdateVendorPurchaseOrder(order, "Filters and belts", expires.AddDays(1));

            VendorPurchaseOrder stored = Assert.Single(Store.Rows<VendorPurchaseOrder>());
            Assert.Equal(new object[] { 5, "4500000001", DateTime.Today, expires.AddDays(1), "Filters and belts" },
                new object[] { stored.VendorID, stored.PurchaseOrderNumber, stored.StartDate, stored.ExpirationDate, stored.PurchaseOrderDesc });
            PurchaseOrderAccount account = Assert.Single(Store.Rows<PurchaseOrderAccount>());
            Assert.Equal(accountID, account.PurchaseOrderAccountID);
            // Funded amount and maximum purchase limit both end at 625, so each increment raises
            // both together. The account also carries budget 19 and is neither default nor
            // obsolete.
            Assert.Equal(new object[] { order.PurchaseOrderID, 19, false, false, 625m, 625m },
                new object[] { account.PurchaseOrderID, account.BudgetID, account.IsDefault, account.IsObsolete, account.FundedAmount, account.MaxPurchaseLimit });
        }

        [Fact]
        public void AddAndUpdatePart_StorePartAndStockSetting()
        {
            // Arguments are storeroom, number, name, unit of order, unit of issue, multiplier,
            // type, category, bin, high level and reorder point, as the stored fields below show.
            Part part = Function.AddPart("MAIN", "P1", "Filter", 11, 12, 6, 13, "Filters", "A-1", 20m, 5m);

            Part stored = Assert.Single(Store.Rows<Part>());
            // Markup 15 is not passed in, so the add sets it. The new part is stocked and active.
            Assert.Equal(new object[] { part.PartID, 15m, "Filter", "P1", "MAIN", 13, (int)PartStockType.Stock, 11, 12, 6, "Filters", "A-1", "Active" },
                new object[] { stored.PartID, stored.Markup, stored.PartName, stored.PartNumber, stored.Storeroom, stored.PartTypeID, stored.PartStockTypeID,
                    stored.UnitOfOrder, stored.UnitOfIssue, stored.UnitMultiplier, stored.PartCategory, stored.BinLocation, stored.PartStatus });
            // The low level copies the reorder point of 5, and auto order is off.
            Assert.Equal(new object[] { 20m, 5m, 5m, false }, StockLevels(part.PartID));

            // The asserts read the earlier stored object, so they rely on the update changing that
            // same instance held by the store.
            Function.UpdatePart(PartIdentification.Get(part.PartID), "Belts", "Belt", "B-2", 30m, 8m);
            Assert.Equal(new object[] { "Belts", "Belt", "B-2" }, new object[] { stored.PartCategory, stored.PartName, stored.BinLocation });
            // The new levels 30 and 8 replace the old ones, and the low level again follows the
            // reorder point.
            Assert.Equal(new object[] { 30m, 8m, 8m, false }, StockLevels(part.PartID));

            // With the last argument false, the name, category and bin still change, but the stock
            // levels stay at 30 and 8.
            Function.UpdatePart(PartIdentification.Get(part.PartID), "Hoses", "Hose", "C-3", 40m, 9m, false);
            Assert.Equal("Hose", stored.PartName);
            Assert.Equal(new object[] { 30m, 8m, 8m, false }, StockLevels(part.PartID));
        }

        /// <summary>
        /// Returns high level, reorder point, low level and auto order as one array so that a
        /// single Equal compares all four. Single throws if the part has no setting or more than
        /// one.
        /// </summary>
        private static object[] StockLevels(int partID)
        {
            PartStockSetting setting = Store.Rows<PartStockSetting>().Single(row => row.PartID == partID);
            return new object[] { setting.HighLevel, setting.ReorderPoint, setting.LowLevel, setting.AutoOrder };
        }

        [Fact]
        public void AddMissingPartCategory_AddsACategoryOnce()
        {
            Function.AddMissingPartCategory("Filters");
            // The second call with the same name must not add a duplicate category.
            Function.AddMissingPartCategory("Filters");

            var category = Assert.Single(Store.Rows<FASTER.Application.TableLookup.TLPartCategory>());
            Assert.Equal("Filters", category.PartCategory);
            // The description is the resource prefix followed directly by the category name.
            Assert.Equal(IntegrationStringResources.SAP_Added_Category + "Filters", category.PartCategoryDesc);
        }

        [Fact]
        public void AddAndDeleteDataMap_StoreAndRemoveTheMap()
        {
            Function.AddDataMap(IntegrationID, "OWNER", "DRAWDOWNS", "DRAWDOWN_PK", "DD-1", "4500000001");
            Function.AddDataMap(IntegrationID, "OWNER", "DRAWDOWNS", "DRAWDOWN_PK", "DD-2", "4500000002");

            DataMap first = Store.Rows<DataMap>()[0];
            // A new map stores every passed value and starts with an empty status.
            Assert.Equal(new object[] { IntegrationID, "OWNER", "DRAWDOWNS", "DRAWDOWN_PK", "DD-1", "4500000001", string.Empty },
                new object[] { first.IntegrationID, first.TableSchema, first.TableName, first.ColumnName, first.ColumnValue, first.ReferenceRecord, first.Status });

            // Deleting by ID removes only that map and leaves DD-2 in place.
            Function.DeleteDataMap(first.DataMapID);
            Assert.Equal("DD-2", Assert.Single(Store.Rows<DataMap>()).ColumnValue);
        }

        [Fact]
        public void IntegrationStringResources_EveryPropertyHasText()
        {
            // Reflection collects the names of public static string properties that are null or
            // empty, so a failure lists each offending property.
            var empty = typeof(IntegrationStringResources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(property => property.PropertyType == typeof(string) && string.IsNullOrEmpty((string)property.GetValue(null)))
                .Select(property => property.Name);

            Assert.Empty(empty);
            Assert.Equal("Values other than Y and N are specified for Delete Flag.", IntegrationStringResources.DrawDownsAndPO_DeleteFlagOutOfRange);
            // The storeroom message has two placeholders, filled in argument order.
            Assert.Equal("Part 'A' Storeroom 'B' does not exist in FASTeR.", string.Format(IntegrationStringResources.StoreroomDoesNotExistMessage, "A", "B"));
        }
    }
}
