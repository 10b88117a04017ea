/*
 * Fixed reason texts, names, prefixes and one number shared across the inventory sync.
 */
using System;
namespace SAP.Inventory.Application
{
    public static class Default
    {
        public const string PhysicalCountImportItemQtyAdjustmentReason = "Part adjust - SAP Physical Count Import";
        public const string StockAdjustmentItemQtyAdjustmentReason = "Part adjust - SAP Stock Adjustment";
        public const string IntegrationName = "Inventory Sync";
        public const string FASTERCache = "FASTERCache";
        public const string IssuesAndReturnsExportRuleSet = "IssuesAndReturnsExport";
        public const string PriceAdjustmentReason = "SAP Price Adjustment Import";
        public const string TransferPriceAdjustmentReason = "Price adjust - SAP Parts Transfer Import";
        public const string ReceiptPriceAdjustmentReason = "Price adjust - SAP Goods Receipt Import";
        /// <summary>
        /// Both prefixes end in a separator, so anything appended follows the underscore or the
        /// colon and space directly.
        /// </summary>
        public const string ExceptionFilePrefix = "Inventory Sync_ExceptionFile_";
        public const string ExceptionEmailSubjectPrefix = "Inventory Sync Exception File Plant(s): ";
        /// <summary>
        /// As a const, this number is copied into callers compiled against it, so changing it needs
        /// those callers rebuilt.
        /// </summary>
        public const int BudgetYear = 2999;
    }
}
