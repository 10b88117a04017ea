/*
 * Holds one price-adjustment record as plain public properties. The old and new prices are
 * independent decimals, and any difference between them is left to callers.
 */
using Csla;
using Csla.Core;
using Csla.Data;

namespace SAP.Inventory.Application {
  /// <summary>SapPriceAdjustment</summary>
  public class SapPriceAdjustment {
    #region Custom Member Variables
    #endregion

    #region Properties
	public string PRA_LEVEL_ADJ_PK { get; set; }
	public string PRA_PARTNUMBER { get; set; }
	public decimal PRA_OLD_PRICE { get; set; }
	public decimal PRA_NEW_PRICE { get; set; }
	public string PRA_PARTSTREROOM { get; set; }
	public string PRA_NOTE { get; set; }
	public string PRA_ERRORMESSAGE { get; set; }
	public string PRA_PROCESSEDDTE { get; set; }
	public string PRA_PLANTNUMBER { get; set; }
	/// <summary>
	/// The processed flag is an int, not a bool, so any integer can be stored.
	/// </summary>
	public int PRA_PROCESSEDFLG { get; set; }

    #endregion

    #region Constructors
    #region Factory Methods
    #endregion
    #endregion
  }
}
