using FASTER.Application.Common;
using System;

namespace SAP.Inventory.Application
{
    /// <summary>
    /// Class to store transaction details
    /// </summary>
    public class SaphanaRecord
    {
        /// <summary>
        /// Gets or sets the inventory Import Type
        /// </summary>
        public STLInventoryImportType InventoryImportType { get; set; }

        /// <summary>
        /// Gets or sets the sap store room
        /// </summary>
        public string SapStoreRoom { get; set; }

        /// <summary>
        /// Gets or sets the payload id
        /// </summary>
        public string PayloadID { get; set; }

        /// <summary>
        /// Gets or sets the payload
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// Gets or sets the is valid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the transaction DateTime
        /// </summary>
        public DateTime TransactionDateTime { get; set; }
    }
}
