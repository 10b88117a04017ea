/*
 * Holds one row of drawdown and purchase-order line data as a plain mutable object with public
 * auto-properties and no constructors, validation or behavior. The Csla namespaces are imported,
 * but no Csla base type or member is used, so callers fill and read every field directly.
 */
using Csla;
using Csla.Core;
using Csla.Data;
using System;

namespace SAP.Inventory.Application {
  /// <summary>SapDrawDownsAndPO</summary>
  public class SapDrawDownsAndPO {
    #region Custom Member Variables
    #endregion

    #region Properties
    public string DRAWDOWN_PK { get; set; }
    public long PO_ORDERNUMBER { get; set; }
    public string PO_PONUMBER { get; set; }
    public string PO_ORDERLINEITEM { get; set; }
    public string PO_VENDORCODE { get; set; }
    public string PO_VENDORNAME { get; set; }
    /// <summary>
    /// Dates and times are kept as strings, so no format is checked or parsed here, and callers
    /// must agree on the text layout.
    /// </summary>
    public string PO_PODATEEXPIRE { get; set; }
    public Decimal PO_POAMOUNT { get; set; }
    public Decimal PO_POMAXLIMIT { get; set; }
    public string PO_PODESCRIPTION { get; set; }
    public string PO_ORDERDATE { get; set; }
    public string PO_ORDERTIME { get; set; }
    public string PO_PARTCATEGORY { get; set; }
    public string PO_PARTNUMBER { get; set; }
    public string PO_PARTDESC { get; set; }
    public Decimal PO_ORDERQTY { get; set; }
    public Decimal PO_ORDERUNITCOST { get; set; }
    public string PO_PLANTNUMBER { get; set; }
    public string PO_PARTSTOREROOM { get; set; }
    public string PO_LINEITEMDATE { get; set; }
    public string PO_LINEITEMTIME { get; set; }
    public string PO_ORDERERNAME { get; set; }
    public decimal PO_REORDER { get; set; }
    public decimal PO_MAXLEVEL { get; set; }
    public string PO_DELETEFLAG { get; set; }

	#endregion

	#region Constructors
	#region Factory Methods
	#endregion
	#endregion
  }
}
