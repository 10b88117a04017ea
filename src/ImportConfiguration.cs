using System;

namespace SAP.Inventory.Application
{
    /// <summary>
    /// The attribute applies to ImportConfiguration below, even with the summary comment between
    /// them. Binary serialization copies the backing field of every auto-property, including
    /// FasterPassword and PWD. TimeZoneInfo is itself serializable, so the whole object graph can
    /// be serialized. Adding a property whose type is not serializable would make binary
    /// serialization throw a SerializationException at runtime rather than fail at compile time.
    /// </summary>
    [Serializable]

    /// <summary>
    /// Represent The Import Configuration
    /// </summary>
    public class ImportConfiguration
    {
        /// <summary>
        /// Gets Or Sets IntegrationID
        /// </summary>
        public int IntegrationID { get; set; }

        /// <summary>
        /// Gets Or Sets Faster Username
        /// </summary>
        public string FasterUsername { get; set; }

        /// <summary>
        /// Gets Or Sets Faster Password
        /// </summary>
        public string FasterPassword { get; set; }

        /// <summary>
        /// Gets Or Sets Faster Userid
        /// </summary>
        public int FasterUserID { get; set; }

        /// <summary>
        /// Gets Or Sets Time zone info
        /// </summary>
        public TimeZoneInfo FasterUserTimeZoneInfo { get; set; }

        /// <summary>
        /// Gets Or Sets Faster User Timezone shortname
        /// </summary>
        public string FasterUserTimeZoneShortname { get; set; }

        /// <summary>
        /// Gets or Sets SAP TableOwner
        /// </summary>
        public string SapTableOwner { get; set; }

        /// <summary>
        /// Gets Or Sets PollingDuration
        /// </summary>
        public int PollingDuration { get; set; }

        /// <summary>
        /// Gets Or Sets Email Duration
        /// </summary>
        public int EmailDuration { get; set; }

        /// <summary>
        /// Gets Or Sets SapHanaServer
        /// </summary>
        public string SapHanaServer { get; set; }

        /// <summary>
        ///  Gets Or Sets Database
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// Gets Or Sets UID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// Gets Or Sets PWD
        /// </summary>
        public string PWD { get; set; }

        /// <summary>
        /// Gets Or Sets FromEmailAddress
        /// </summary>
        public string FromEmailAddress { get; set; }

        /// <summary>
        /// Gets Or Sets ToEmailAddress
        /// </summary>
        public string ToEmailAddress { get; set; }

        /// <summary>
        /// Gets Or sets UnitOfOrder
        /// </summary>
        public int UnitOfOrder { get; set; }

        /// <summary>
        /// Gets Or Sets UnitOfIssue
        /// </summary>
        public int UnitOfIssue { get; set; }

        /// <summary>
        /// Gets Or Sets UnitMultiplier
        /// </summary>
        public int UnitMultiplier { get; set; }

        /// <summary>
        /// Gets Or Sets ItemTypeID
        /// </summary>
        public int ItemTypeID { get; set; }

        /// <summary>
        /// Gets Or Sets TaxCode
        /// </summary>
        public int TaxCode { get; set; }

        /// <summary>
        /// Gets Or Sets ShippingLocation
        /// </summary>
        public int ShippingLocation { get; set; }

        /// <summary>
        /// Gets Or Sets VendorCountry
        /// </summary>
        public int VendorCountry { get; set; }

        /// <summary>
        /// Gets Or Sets VendorState
        /// </summary>
        public string VendorState { get; set; }

        /// <summary>
        /// Get Or Set IsValidConfiguration
        /// </summary>
        public bool IsValidConfiguration { get; set; }
    }
}
