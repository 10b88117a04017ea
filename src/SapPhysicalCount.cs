namespace SAP.Inventory.Application
{
    /// <summary>
    /// Represents the physical count data
    /// </summary>
    public class SapPhysicalCount
    {
        /// <summary>
        /// Gets Or Sets Physical count primary key
        /// </summary>
        public string PCC_PHYCOUNT_PK { get; set; }

        /// <summary>
        /// Gets Or Sets Part number
        /// </summary>
        public string PCC_PARTNUMBER { get; set; }

        /// <summary>
        /// Gets Or Sets the store room
        /// </summary>
        public string PCC_STOREROOM { get; set; }

        /// <summary>
        /// Gets Or Sets adjusted quantity 
        /// </summary>
        public decimal PCC_ADJUSTEDQTY { get; set; }

        /// <summary>
        /// Gets Or Sets the plant numer
        /// </summary>
        public string PCC_PLANTNUMBER { get; set; }
    }
}
