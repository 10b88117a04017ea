/*
 * Holds one part-transfer record as plain settable properties with paired OUT and IN part and
 * storeroom fields. Nothing checks that the two sides differ or that the quantity is positive.
 */
using Csla;
using Csla.Core;
using Csla.Data;

namespace SAP.Inventory.Application {
  /// <summary>SapPartTransfer</summary>
  public class SapPartTransfer {
    #region Custom Member Variables
    #endregion

    #region Properties
	public string PX_TRANSFER_PK { get; set; }
	public string PX_MOVEMENTTYPE { get; set; }
	public string PX_PARTNUMBEROUT { get; set; }
	public string PX_PARTSTROOMOUT { get; set; }
	public string PX_PARTNUMBERIN { get; set; }
	public string PX_PARTSTRROOMIN { get; set; }
	public decimal PX_TRANSFERQTY { get; set; }
	/// <summary>
	/// Date and time are separate unparsed strings.
	/// </summary>
	public string PX_TRANSFERDATE { get; set; }
	public string PX_TRANSFERTIME { get; set; }
	public string PX_TRANS_NAME { get; set; }
	public string PX_PLANTNUMBER { get; set; }

    #endregion

    #region Constructors
    #region Factory Methods
    #endregion
    #endregion
  }

}
