/*
 * Seeds the in-memory host tables with one integration's settings and lookup rows, then runs one
 * purchase order record and one physical count record through the library and prints what comes
 * back. StoreHostRows has to run first: the host's lookups read only the Store, and a lookup with
 * no matching row returns an empty row with ID 0. Each step of the purchase order path hands its
 * IDs to the next. The vendor ID goes into the order and the vendor item, the part ID goes into
 * the vendor item, and the order ID goes into the account lookup. The count record is checked in
 * two stages, and the IntegrationLog rows found in the Store are printed last.
 */
using System;

using FASTER.Application.Common;
using FASTER.Application.TableLookup;
using FASTER.Business.Accounting;
using FASTER.Business.Integration;
using FASTER.BusinessInfo.Accounting;
using FASTER.BusinessInfo.Integration;
using FASTER.BusinessInfo.Part;

namespace SAP.Inventory.Application.Example
{
    /// <summary>
    /// Plays the inventory sync service's part: puts what the host would hold into the host
    /// stand-in's store, then loads the settings and runs one purchase order record and one
    /// physical count record through the library.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Must equal the ID added to Store.IntegrationIDs and the IntegrationID on every seeded
        /// settings row. The settings list is filtered by this ID, and IntegrationIDExistsRule is
        /// broken by any ID missing from that list.
        /// </summary>
        private const int IntegrationID = 1;

        private static void Main()
        {
            // Without these rows every host lookup finds nothing and answers with an empty row
            // whose ID is 0.
            StoreHostRows();

            Function.WriteStartLog(IntegrationID, Default.IntegrationName, "1.0");
            // The settings are built from the 19 IntegrationConfigurationInfo rows seeded below
            // for this integration.
            ImportConfiguration configuration = Function.GetImportConfigurations(IntegrationID);
            Console.WriteLine("Settings valid: {0}; user {1} ({2}); polling {3} ms; e-mail {4} ms; unit {5}/{6} x{7}; item type {8}; tax code {9}; shipping location {10}; vendor country {11} {12}",
                configuration.IsValidConfiguration, configuration.FasterUserID, configuration.FasterUserTimeZoneShortname, configuration.PollingDuration,
                configuration.EmailDuration, configuration.UnitOfOrder, configuration.UnitOfIssue, configuration.UnitMultiplier, configuration.ItemTypeID,
                configuration.TaxCode, configuration.ShippingLocation, configuration.VendorCountry, configuration.VendorState);

            SapDrawDownsAndPO order = new SapDrawDownsAndPO
            {
                DRAWDOWN_PK = "DD-1", PO_VENDORCODE = "V100", PO_VENDORNAME = "Acme Supply", PO_PONUMBER = "4500000001",
                PO_PODESCRIPTION = "Filters", PO_POAMOUNT = 500m, PO_PARTSTOREROOM = "MAIN", PO_PARTNUMBER = "FLT-01",
                PO_PARTDESC = "Oil filter", PO_PARTCATEGORY = "Filters", PO_MAXLEVEL = 20m, PO_REORDER = 5m, PO_ORDERQTY = 10m, PO_ORDERUNITCOST = 12.5m
            };

            Function.AddMissingPartCategory(order.PO_PARTCATEGORY);
            var vendor = Function.AddVendor(order.PO_VENDORCODE, order.PO_VENDORNAME, configuration.VendorCountry, configuration.VendorState);
            // The order expires one year from today, and its amount is the record's PO_POAMOUNT of
            // 500.
            var purchaseOrder = Function.AddPurchaseOrder(vendor.VendorID, order.PO_PONUMBER, DateTime.Today.AddYears(1), order.PO_PODESCRIPTION, order.PO_POAMOUNT);
            var part = Function.AddPart(order.PO_PARTSTOREROOM, order.PO_PARTNUMBER, order.PO_PARTDESC, configuration.UnitOfOrder, configuration.UnitOfIssue,
                configuration.UnitMultiplier, configuration.ItemTypeID, order.PO_PARTCATEGORY, "A-01", order.PO_MAXLEVEL, order.PO_REORDER);
            var vendorPart = Function.AddVendorItem(vendor.VendorID, order.PO_PARTNUMBER, part.PartID);
            // Links the source record's table, key column and key value (DD-1) to the saved order
            // number, under the schema owner taken from the settings.
            Function.AddDataMap(IntegrationID, configuration.SapTableOwner, "DRAWDOWNS", "DRAWDOWN_PK", order.DRAWDOWN_PK, purchaseOrder.PurchaseOrderNumber);

            int accountID = Function.GetIntegrationPurchaseOrderAccount(purchaseOrder.PurchaseOrderID);
            // The amount added is quantity times unit cost: 10 × 12.5 = 125.00.
            Function.IncrementPurchaseOrderAccountAmount(accountID, order.PO_ORDERQTY * order.PO_ORDERUNITCOST);
            // The account is read back after the increment. Get returns a copy of the stored row,
            // or null when no row has that ID, so the funded amount printed is the saved one.
            PurchaseOrderAccount account = PurchaseOrderAccount.Get(accountID, false);

            // The lookup answers with ID 0 when no TLPartCategory has been saved under that name.
            Console.WriteLine("Part category {0}: ID {1}", order.PO_PARTCATEGORY, TLPartCategoryInfo.GetInfo(order.PO_PARTCATEGORY, null, false).PartCategoryID);
            Console.WriteLine("Vendor {0}: ID {1}", vendor.VendorCode, vendor.VendorID);
            Console.WriteLine("Purchase order {0}: ID {1}; account {2} funded {3:0.00}, limit {4:0.00}",
                purchaseOrder.PurchaseOrderNumber, purchaseOrder.PurchaseOrderID, accountID, account.FundedAmount, account.MaxPurchaseLimit);
            Console.WriteLine("Part {0}: ID {1}, markup {2}; vendor item {3}", part.PartNumber, part.PartID, part.Markup, vendorPart.VendorPartNumber);
            // Counts the DataMap rows saved so far.
            Console.WriteLine("Data maps: {0}", Store.Rows<DataMap>().Count);

            SapPhysicalCount count = new SapPhysicalCount { PCC_PHYCOUNT_PK = "PC-1", PCC_PARTNUMBER = "FLT-01", PCC_STOREROOM = "MAIN", PCC_ADJUSTEDQTY = 3m };
            // error starts empty, so an empty string printed below means both checks passed.
            string error = string.Empty;
            // Stays 0 unless the part check writes a part ID back through the ref argument.
            int partID = 0;

            // The storeroom and part check runs only when both required fields pass; otherwise
            // error keeps what the required-field check left in it.
            if (Function.ValidateRequiredField("PCC_PHYCOUNT_PK", count.PCC_PHYCOUNT_PK, "PCC_STOREROOM", count.PCC_STOREROOM, ref error))
            {
                error = Function.IsStoreRoomAndPartRecordValid(count.PCC_PARTNUMBER, count.PCC_STOREROOM, count.PCC_PHYCOUNT_PK, "PCC_PHYCOUNT_PK", ref partID);
            }

            Console.WriteLine("Physical count {0}: validation error '{1}'; part ID {2}; adjustment reason {3}",
                count.PCC_PHYCOUNT_PK, error, partID, Function.GetQuantityAdjustmentReason(Default.PhysicalCountImportItemQtyAdjustmentReason));

            // Prints every log row saved in the Store, whichever step saved it.
            foreach (IntegrationLog log in Store.Rows<IntegrationLog>())
            {
                Console.WriteLine("Log: {0}", log.Message);
            }
        }

        /// <summary>
        /// Stores what the host would hold for one integration.
        /// </summary>
        private static void StoreHostRows()
        {
            // Without this ID, IntegrationIDExistsRule is broken for this integration.
            Store.IntegrationIDs.Add(IntegrationID);

            // Each row pairs a configuration key with its value. Several values must match lookup
            // rows seeded below: EA matches the unit, Stock the part type, EXEMPT the tax code and
            // Main Dock the shipping location. syncuser and secret match the user row.
            string[,] settings =
            {
                { ConfigurationField.SapHanaServer, "localhost" }, { ConfigurationField.Database, "SAPDB" }, { ConfigurationField.UID, "sync" },
                { ConfigurationField.PWD, "sync-password" }, { ConfigurationField.FasterUsername, "syncuser" }, { ConfigurationField.FasterPassword, "secret" },
                { ConfigurationField.SapTableOwner, "SAPHANADB" }, { ConfigurationField.PollingDuration, "30" }, { ConfigurationField.EmailDuration, "15" },
                { ConfigurationField.FromEmailAddress, "sync@example.com" }, { ConfigurationField.ToEmailAddress, "stores@example.com" },
                { ConfigurationField.UnitOfOrder, "EA" }, { ConfigurationField.UnitOfIssue, "EA" }, { ConfigurationField.UnitMultiplier, "1" },
                { ConfigurationField.ItemType, "Stock" }, { ConfigurationField.TaxCode, "EXEMPT" }, { ConfigurationField.ShippingLocation, "Main Dock" },
                { ConfigurationField.VendorCountry, "United States" }, { ConfigurationField.VendorState, "OH" }
            };

            // GetLength(0) is the number of pairs, 19 here. Each pair becomes one settings row
            // whose description repeats the key, and only the user-name key is marked mandatory.
            for (int i = 0; i < settings.GetLength(0); i++)
            {
                Store.Rows<IntegrationConfigurationInfo>().Add(new IntegrationConfigurationInfo
                {
                    IntegrationID = IntegrationID, ConfigurationKeyName = settings[i, 0], ConfigurationKeyValue = settings[i, 1],
                    ConfigurationKeyDescription = settings[i, 0], IsMandatory = settings[i, 0] == ConfigurationField.FasterUsername
                });
            }

            // The same storeroom object is stored and assigned to the user. Its DefaultMarkup of
            // 15 is the value a part in MAIN can take as its markup.
            TLStoreroomInfo storeroom = new TLStoreroomInfo { StoreroomID = 1, Storeroom = "MAIN", DefaultMarkup = 15m };
            Store.Rows<TLStoreroomInfo>().Add(storeroom);
            // ValidateUser compares the name and the password as stored, so these must equal the
            // FasterUsername and FasterPassword settings. On success, UserID 7 becomes the
            // signed-in user's ID.
            Store.Rows<UserInfo>().Add(new UserInfo { UserID = 7, UserName = "syncuser", Password = "secret", TimeZoneID = 1, TimeZone = TimeZoneInfo.Utc });
            // Index 0 is the user just added, because the UserInfo table is empty when Main calls
            // this first.
            Store.Rows<UserInfo>()[0].UserStoreroomList.Add(storeroom);
            // TimeZoneID 1 matches the user's, so the time zone lookup finds the short name UTC.
            Store.Rows<STLTimeZoneInfo>().Add(new STLTimeZoneInfo { TimeZoneID = 1, ShortName = "UTC" });
            Store.Rows<TLUnitInfo>().Add(new TLUnitInfo { UnitID = 1, Unit = "EA" });
            Store.Rows<TLPartTypeInfo>().Add(new TLPartTypeInfo { PartTypeID = 1, PartType = "Stock" });
            Store.Rows<TLTaxCodeInfo>().Add(new TLTaxCodeInfo { TaxCodeID = 1, TaxCode = "EXEMPT" });
            Store.Rows<TLShippingLocationInfo>().Add(new TLShippingLocationInfo { ShippingLocationID = 1, ShippingLocation = "Main Dock" });
            // The vendor category, account and budget year are looked up by name or year. Each
            // seeded row has ID 1, so the budget below can link account 1 to budget year 1.
            Store.Rows<TLVendorCategoryInfo>().Add(new TLVendorCategoryInfo { VendorCategoryID = 1, VendorCategory = IntegrationStringResources.Inventory });
            Store.Rows<AccountInfo>().Add(new AccountInfo { AccountID = 1, AccountName = IntegrationStringResources.SAPInventorySync });
            Store.Rows<TLBudgetYearInfo>().Add(new TLBudgetYearInfo { BudgetYearID = 1, BudgetYear = Default.BudgetYear });
            // BudgetInfo.GetInfo matches on both the account ID and the budget year ID; a pair
            // with no row gives budget ID 0.
            Store.Rows<BudgetInfo>().Add(new BudgetInfo { BudgetID = 1, AccountID = 1, BudgetYearID = 1 });
            // Named by the same default as the adjustment reason looked up for the physical count,
            // so that lookup finds ID 1.
            Store.Rows<TLAdjustmentReasonInfo>().Add(new TLAdjustmentReasonInfo { AdjustmentReasonID = 1, AdjustmentReason = Default.PhysicalCountImportItemQtyAdjustmentReason });
            // Matches the count record's storeroom and part number. GetResultsInfoList returns
            // this row when the criteria name MAIN and FLT-01 lies within their part number range
            // by ordinal comparison.
            Store.Rows<InventoryCountInfo>().Add(new InventoryCountInfo { Storeroom = "MAIN", PartNumber = "FLT-01", IsTransactionExists = true });
        }
    }
}
