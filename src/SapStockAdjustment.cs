/*
 * Holds one stock-adjustment record as plain get/set properties with no logic. The quantity is a
 * decimal, and nothing here restricts its sign or scale.
 */
using Csla;
using Csla.Core;
using Csla.Data;

namespace SAP.Inventory.Application {
  /// <summary>SapStockAdjustment</summary>
  public class SapStockAdjustment {
    #region Custom Member Variables
    #endregion

    #region Properties
	public string PA_ADJUST_PK { get; set; }
	public string PA_MOVEMENTTYPE { get; set; }
	public string PA_PARTNUMBER { get; set; }
	public string PA_PARTSTOREROOM { get; set; }
	public decimal PA_ADJUSTQTY { get; set; }
	public string PA_PLANTNUMBER { get; set; }
	public string PA_NOTE { get; set; }

    #endregion
  }
}
