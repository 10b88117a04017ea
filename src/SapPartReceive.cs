/*
 * Carries one part-receipt record as public get/set properties with no logic. Unset strings stay
 * null while unset numbers stay zero, so an unset quantity or cost cannot be told apart from a
 * real zero.
 */
using Csla;
using Csla.Core;
using Csla.Data;

namespace SAP.Inventory.Application {
  /// <summary>SapPartReceive</summary>
  public class SapPartReceive {
    #region Custom Member Variables
    #endregion

    #region Properties
	public string PR_RECEIPT_PK { get; set; }
	public string PR_MOVEMENTTYPE { get; set; }
	public string PR_VENDORCODE { get; set; }
	public string PR_VENDORNAME { get; set; }
	public string PR_PONUMBER { get; set; }
	public string PR_PODATEEXPIRE { get; set; }
	public decimal PR_POAMOUNT { get; set; }
	public decimal PR_POMAXLIMIT { get; set; }
	public string PR_PODESCRIPTION { get; set; }
	/// <summary>
	/// The order number is a long, unlike the string PO number above, so any text-to-number
	/// conversion must happen before it is assigned.
	/// </summary>
	public long PR_ORDERNUMBER { get; set; }
	public string PR_ORDERLINEITEM { get; set; }
	public string PR_RECEIVEDATE { get; set; }
	public string PR_RECEIVETIME { get; set; }
	public decimal PR_RECEIVEQTY { get; set; }
	public decimal PR_RECUNITCOST { get; set; }
	public string PR_INVOICE { get; set; }
	public string PR_RECEIVERNAME { get; set; }
	public string PR_PARTNUMBER { get; set; }
	public string PR_PARTSTOREROOM { get; set; }
	public string PR_PARTCATEGORY { get; set; }
	public string PR_PARTDESC { get; set; }
	public string PR_BACKORDERFLAG { get; set; }
	public string PR_DELETEFLAG { get; set; }
	public string PR_PLANTNUMBER { get; set; }
    #endregion

    #region Constructors
    #region Factory Methods
    #endregion
    #endregion
  }
}
