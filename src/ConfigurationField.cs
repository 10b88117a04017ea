/*
 * Collects the string keys under which configuration values are looked up, so every lookup can
 * share one spelling; the constants hold only key names, never the values themselves.
 */
namespace SAP.Inventory.Application
{
    /// <summary>
    /// Being const, each key is copied into callers in other assemblies when they compile, so
    /// changing a value needs those callers rebuilt.
    /// </summary>
    public static class ConfigurationField
    {
        public const string SapHanaServer = "SapHanaServer";
        public const string Database = "Database";
        public const string UID = "UID";
        public const string PWD = "PWD";
        public const string FasterUsername = "FasterUsername";
        public const string FasterPassword = "FasterPassword";
        /// <summary>
        /// The key text "Schema" differs from the constant's own name, so a configuration source
        /// must supply "Schema", not "SapTableOwner".
        /// </summary>
        public const string SapTableOwner = "Schema";
        public const string PollingDuration = "PollingDuration";
        public const string EmailDuration = "EmailDuration";
        public const string NetworkLocationPath = "NetworkLocationPath";
        public const string ExportFileNamePrefix = "ExportFileNamePrefix";
        public const string FromEmailAddress = "FromEmailAddress";
        public const string ToEmailAddress = "ToEmailAddress";
        public const string UnitOfOrder = "UnitOfOrder";
        public const string UnitOfIssue = "UnitOfIssue";
        public const string UnitMultiplier = "UnitMultiplier";
        public const string ItemType = "ItemType";
        public const string TaxCode = "TaxCode";
        public const string ShippingLocation = "ShippingLocation";
        public const string VendorCountry = "VendorCountry";
        public const string VendorState = "VendorState";
    }
}
