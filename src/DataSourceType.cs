/*
 * Names the two data source kinds with explicit numeric values.
 */
namespace SAP.Inventory.Application
{
	public enum DataSourceType
	{
		/// <summary>
		/// No member is zero, so an unset DataSourceType matches neither.
		/// </summary>
		SAPHANA = 1,
		MSSQL = 2
	}
}
