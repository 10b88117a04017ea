using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FASTER.Application.Common;
using FASTER.Application.TableLookup;
using FASTER.Business.Integration;
using FASTER.BusinessInfo.Accounting;
using FASTER.BusinessInfo.Integration;
using Xunit;

// The host stand-in's store is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SAP.Inventory.Application.Tests
{
    /// <summary>
    /// Clears the host stand-in and stores what the host holds for one integration: its user, a
    /// storeroom assigned to the user and the lookups that the configuration rows name.
    /// </summary>
    public abstract class HostTest
    {
        /// <summary>
        /// The registered integration and every configuration row that Configure writes use this
        /// one ID.
        /// </summary>
        protected const int IntegrationID = 1;

        protected HostTest()
        {
            // Resetting first clears rows left by an earlier test, since the store is static and
            // shared by all tests.
            Store.Reset();
            // ApplicationContext.User is static too, so it is cleared here to keep a sign-in from
            // leaking between tests.
            Csla.ApplicationContext.User = null;
            Store.IntegrationIDs.Add(IntegrationID);

            // Kept in a variable because this same instance is added to the user's storeroom list
            // below.
            TLStoreroomInfo storeroom = new TLStoreroomInfo { StoreroomID = 1, Storeroom = "MAIN", DefaultMarkup = 15m };
            Store.Rows<TLStoreroomInfo>().Add(storeroom);
            // Only MAIN is assigned to the user; OLD is marked obsolete and EAST is left
            // unassigned.
            Store.Rows<TLStoreroomInfo>().Add(new TLStoreroomInfo { StoreroomID = 2, Storeroom = "OLD", IsObsolete = true });
            Store.Rows<TLStoreroomInfo>().Add(new TLStoreroomInfo { StoreroomID = 3, Storeroom = "EAST" });
            // UserName and Password match FasterUsername and FasterPassword in ValidSettings, and
            // TimeZoneID 4 matches the time zone row stored below.
            UserInfo user = new UserInfo { UserID = 7, UserName = "syncuser", Password = "secret", TimeZoneID = 4, TimeZone = TimeZoneInfo.Utc };
            user.UserStoreroomList.Add(storeroom);
            Store.Rows<UserInfo>().Add(user);
            Store.Rows<STLTimeZoneInfo>().Add(new STLTimeZoneInfo { TimeZoneID = 4, ShortName = "UTC" });
            // These unit names match UnitOfIssue "EA" and UnitOfOrder "BOX" in ValidSettings.
            Store.Rows<TLUnitInfo>().Add(new TLUnitInfo { UnitID = 11, Unit = "EA" });
            Store.Rows<TLUnitInfo>().Add(new TLUnitInfo { UnitID = 12, Unit = "BOX" });
            Store.Rows<TLPartTypeInfo>().Add(new TLPartTypeInfo { PartTypeID = 13, PartType = "Stock" });
            Store.Rows<TLTaxCodeInfo>().Add(new TLTaxCodeInfo { TaxCodeID = 14, TaxCode = "EXEMPT" });
            Store.Rows<TLShippingLocationInfo>().Add(new TLShippingLocationInfo { ShippingLocationID = 15, ShippingLocation = "Main Dock" });
            // The vendor category, account name and budget year come from the project's own
            // resource and default values, not literals.
            Store.Rows<TLVendorCategoryInfo>().Add(new TLVendorCategoryInfo { VendorCategoryID = 16, VendorCategory = IntegrationStringResources.Inventory });
            Store.Rows<AccountInfo>().Add(new AccountInfo { AccountID = 17, AccountName = IntegrationStringResources.SAPInventorySync });
            Store.Rows<TLBudgetYearInfo>().Add(new TLBudgetYearInfo { BudgetYearID = 18, BudgetYear = Default.BudgetYear });
            // The budget ties account 17 to budget year 18, both seeded just above.
            Store.Rows<BudgetInfo>().Add(new BudgetInfo { BudgetID = 19, AccountID = 17, BudgetYearID = 18 });
        }

        /// <summary>
        /// A valid configuration row for every key that GetImportConfigurations reads.
        /// </summary>
        protected static Dictionary<string, string> ValidSettings()
        {
            // Values are strings, as configuration rows store them; numbers such as UnitMultiplier
            // "12" are kept as text.
            return new Dictionary<string, string>
            {
                { ConfigurationField.SapHanaServer, "localhost" }, { ConfigurationField.Database, "SAPDB" }, { ConfigurationField.UID, "sap" },
                { ConfigurationField.PWD, "sap-password" }, { ConfigurationField.FasterUsername, "syncuser" }, { ConfigurationField.FasterPassword, "secret" },
                { ConfigurationField.SapTableOwner, "OWNER" }, { ConfigurationField.PollingDuration, "30" }, { ConfigurationField.EmailDuration, "15" },
                { ConfigurationField.FromEmailAddress, "sync@example.com" }, { ConfigurationField.ToEmailAddress, "stores@example.com" },
                { ConfigurationField.UnitOfOrder, "BOX" }, { ConfigurationField.UnitOfIssue, "EA" }, { ConfigurationField.UnitMultiplier, "12" },
                { ConfigurationField.ItemType, "Stock" }, { ConfigurationField.TaxCode, "EXEMPT" }, { ConfigurationField.ShippingLocation, "Main Dock" },
                { ConfigurationField.VendorCountry, "Canada" }, { ConfigurationField.VendorState, "ON" }
            };
        }

        /// <summary>
        /// Stores the settings as the integration's configuration rows; the keys named mandatory
        /// are marked so.
        /// </summary>
        protected static void Configure(Dictionary<string, string> settings, params string[] mandatoryKeys)
        {
            // Each key becomes one row; IsMandatory is true only for keys passed in mandatoryKeys,
            // so with none passed every row is optional.
            foreach (var setting in settings)
            {
                Store.Rows<IntegrationConfigurationInfo>().Add(new IntegrationConfigurationInfo
                {
                    IntegrationID = IntegrationID, ConfigurationKeyName = setting.Key, ConfigurationKeyValue = setting.Value,
                    ConfigurationKeyDescription = setting.Key + " setting", IsMandatory = mandatoryKeys.Contains(setting.Key)
                });
            }
        }

        /// <summary>
        /// Loads the valid settings, which signs the host user in as the sync service does.
        /// </summary>
        protected static ImportConfiguration SignIn()
        {
            Configure(ValidSettings());
            // Reads back the configuration rows stored for IntegrationID.
            return Function.GetImportConfigurations(IntegrationID);
        }

        protected static List<string> LogMessages()
        {
            // Returns only the Message text of each stored IntegrationLog row.
            return Store.Rows<IntegrationLog>().Select(log => log.Message).ToList();
        }

        /// <summary>
        /// Runs the action and returns what it wrote to the local logger.
        /// </summary>
        protected static string LoggerOutput(Action action)
        {
            // The current writer is saved so the finally block can restore it even when the action
            // throws.
            TextWriter error = Console.Error;
            StringWriter output = new StringWriter();
            Console.SetError(output);

            try
            {
                action();
            }
            finally
            {
                Console.SetError(error);
            }

            // Read after restoring, it holds only what was written while the action ran.
            return output.ToString();
        }
    }
}
