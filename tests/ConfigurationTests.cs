/*
 * Checks how the import settings for one integration are read and validated. Each test seeds
 * settings through Configure, calls one reading or validating method on Function, and then
 * inspects the returned values and the log rows that LogMessages returns. Valid rows give a valid
 * configuration with a signed-in user and no log. A blank mandatory value, an unknown lookup value
 * or a wrong password each make IsValidConfiguration false and leave a matching message. Other
 * tests cover reading credentials by reference and the fallbacks for a bad data source or
 * duration.
 */
using FASTER.Application.Common;
using FASTER.Business.Integration;
using Xunit;

namespace SAP.Inventory.Application.Tests
{
    /// <summary>
    /// Import settings, the host user's credentials, data source and durations.
    /// </summary>
    public class ConfigurationTests : HostTest
    {
        [Fact]
        public void GetImportConfigurations_ValidRows_LoadsSettingsAndSignsInUser()
        {
            Configure(ValidSettings(), ConfigurationField.FasterUsername);

            // One call both fills the settings and signs in the configured user, as the asserts on
            // FasterUserID and the time zone below show.
            ImportConfiguration configuration = Function.GetImportConfigurations(IntegrationID);

            Assert.True(configuration.IsValidConfiguration);
            Assert.Equal("localhost", configuration.SapHanaServer);
            Assert.Equal("OWNER", configuration.SapTableOwner);
            Assert.Equal(30000, configuration.PollingDuration);
            Assert.Equal(900000, configuration.EmailDuration);
            // UnitOfOrder and UnitMultiplier both expect 12, so these asserts would not catch the
            // two fields being swapped.
            Assert.Equal(12, configuration.UnitOfOrder);
            Assert.Equal(11, configuration.UnitOfIssue);
            Assert.Equal(12, configuration.UnitMultiplier);
            Assert.Equal(13, configuration.ItemTypeID);
            Assert.Equal(14, configuration.TaxCode);
            Assert.Equal(15, configuration.ShippingLocation);
            // The country is compared as the enum's integer value, since the configuration holds
            // it as an int.
            Assert.Equal((int)CountryType.CA, configuration.VendorCountry);
            Assert.Equal("ON", configuration.VendorState);
            Assert.Equal(7, configuration.FasterUserID);
            Assert.Equal("UTC", configuration.FasterUserTimeZoneShortname);
            // Assert.Same requires the very TimeZoneInfo.Utc instance, not just an equal zone.
            Assert.Same(System.TimeZoneInfo.Utc, configuration.FasterUserTimeZoneInfo);
            // A clean read must write no log rows at all.
            Assert.Empty(LogMessages());
        }

        [Fact]
        public void GetImportConfigurations_BlankMandatoryValue_IsInvalidAndLogged()
        {
            var settings = ValidSettings();
            // A single space counts as blank, so whitespace alone is enough to fail the mandatory
            // server setting.
            settings[ConfigurationField.SapHanaServer] = " ";
            Configure(settings, ConfigurationField.SapHanaServer);

            ImportConfiguration configuration = Function.GetImportConfigurations(IntegrationID);

            Assert.False(configuration.IsValidConfiguration);
            // Log entries read back as source and message joined by a hyphen, so the expected text
            // is the source name, a hyphen and the resource message.
            Assert.Contains("Inventory Sync-" + IntegrationStringResources.SapInventoryBlankConfiguration, LogMessages());
        }

        /// <summary>
        /// Each row puts a value that matches no known lookup entry into one setting, and every
        /// case must report the same invalid-configuration message.
        /// </summary>
        [Theory]
        [InlineData("UnitOfOrder", "CASE")]
        [InlineData("UnitOfIssue", "CASE")]
        [InlineData("ItemType", "Service")]
        [InlineData("TaxCode", "VAT")]
        [InlineData("ShippingLocation", "Back Dock")]
        [InlineData("VendorCountry", "canada")]
        public void GetImportConfigurations_UnknownValue_IsInvalidAndLogged(string key, string value)
        {
            var settings = ValidSettings();
            // The settings are indexed by plain string here, so each key text must match the
            // stored setting name exactly.
            settings[key] = value;
            Configure(settings);

            ImportConfiguration configuration = Function.GetImportConfigurations(IntegrationID);

            Assert.False(configuration.IsValidConfiguration);
            Assert.Contains("Inventory Sync-" + IntegrationStringResources.SapInventoryInvalidConfiguration, LogMessages());
            // The user is still signed in as 7, so a bad lookup value does not stop the credential
            // check.
            Assert.Equal(7, configuration.FasterUserID);
        }

        [Fact]
        public void GetImportConfigurations_WrongPassword_IsInvalidAndLeavesUserSignedOut()
        {
            var settings = ValidSettings();
            settings[ConfigurationField.FasterPassword] = "wrong";
            Configure(settings);

            ImportConfiguration configuration = Function.GetImportConfigurations(IntegrationID);

            Assert.False(configuration.IsValidConfiguration);
            // A failed sign-in leaves the user ID at 0 and no CSLA principal on the application
            // context.
            Assert.Equal(0, configuration.FasterUserID);
            Assert.Null(Csla.ApplicationContext.User);
            // Comparing the whole array proves that only the invalid-user message is logged, with
            // no second message about the configuration.
            Assert.Equal(new[] { "Inventory Sync-" + IntegrationStringResources.InvalidFasterUser }, LogMessages());
        }

        [Fact]
        public void GetConfigurations_ReadsCredentialsAndKeepsValuesOfMissingKeys()
        {
            Configure(ValidSettings());
            // Null starting values show that keys found for the integration overwrite the
            // variables.
            string userName = null, password = null;
            string otherUserName = "kept", otherPassword = "kept too";

            Function.GetConfigurations(IntegrationID, ref userName, ref password);
            // Integration 2 has no seeded rows, so the method must leave the passed-in values
            // untouched rather than clearing them.
            Function.GetConfigurations(2, ref otherUserName, ref otherPassword);

            Assert.Equal("syncuser", userName);
            Assert.Equal("secret", password);
            Assert.Equal("kept", otherUserName);
            Assert.Equal("kept too", otherPassword);
        }

        [Fact]
        public void ValidateDataSourceAndDuration_ValidValues_AreReadWithoutLog()
        {
            // The data source is parsed from numeric text, so "2" maps to the MSSQL member and
            // "45" reads as a duration of 45.
            Assert.Equal(DataSourceType.MSSQL, Function.ValidateDataSource(IntegrationID, "DataSource", "2", IntegrationLogLevel.Error));
            Assert.Equal(45, Function.ValidateDuration(IntegrationID, "PollingDuration", "45", IntegrationLogLevel.Error));
            Assert.Empty(LogMessages());
        }

        /// <summary>
        /// An empty value gives the "not configured" text. Non-numeric text, or a number outside
        /// the enum such as 3, gives the "not configured correctly" text. Every case falls back to
        /// DataSourceType.SAPHANA.
        /// </summary>
        [Theory]
        [InlineData("", "Inventory Sync-Change>> DataSource is not configured, using SAP HANA as default source.")]
        [InlineData("SAP", "Inventory Sync-Change>> DataSource is not configured correctly, using SAP HANA as default source.")]
        [InlineData("3", "Inventory Sync-Change>> DataSource is not configured correctly, using SAP HANA as default source.")]
        public void ValidateDataSource_BadValue_FallsBackToSapHanaAndLogs(string value, string message)
        {
            Assert.Equal(DataSourceType.SAPHANA, Function.ValidateDataSource(IntegrationID, "DataSource", value, IntegrationLogLevel.Error));
            Assert.Equal(new[] { message }, LogMessages());
            // The log level passed in is the level stored on the log row.
            Assert.Equal((int)IntegrationLogLevel.Error, Store.Rows<IntegrationLog>()[0].IntegrationLogLevelID);
        }

        /// <summary>
        /// A bad duration gives 0, not a default. A lone space counts as not configured, and
        /// non-numeric text as configured wrongly.
        /// </summary>
        [Theory]
        [InlineData(" ", "Inventory Sync-Change>> EmailDuration is not configured.")]
        [InlineData("ten", "Inventory Sync-Change>> EmailDuration is not configured correctly.")]
        public void ValidateDuration_BadValue_GivesZeroAndLogs(string value, string message)
        {
            Assert.Equal(0, Function.ValidateDuration(IntegrationID, "EmailDuration", value, IntegrationLogLevel.Info));
            Assert.Equal(new[] { message }, LogMessages());
        }
    }
}
