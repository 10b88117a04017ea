/*
 * Holds one integration's name; Default.IntegrationName is a separate, different string.
 */
namespace SAP.Inventory.Application
{
    public static class IntegrationName
    {
        public const string IssuesAndReturnsExport = "Issues And Returns Export";
    }
}
