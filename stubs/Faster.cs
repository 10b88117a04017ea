// Stand-in for the fleet-management host's business layer and sign-in (the FASTER.* assemblies),
// which no registry here serves. A plain in-memory replacement holding only the members that this
// project calls, plus Store, through which a caller puts the host's rows in and reads saved rows
// back. Every answer comes from those rows. It is not the real host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web.Security;

using FASTER.Application.Common;
using FASTER.Application.Security;
using FASTER.Application.TableLookup;
using FASTER.Business.Accounting;

namespace FASTER.Application.Common
{
    /// <summary>
    /// The host's database: one table per row type. Lookups read it and return an empty row with
    /// ID 0 when nothing matches; business objects' Save writes it.
    /// </summary>
    public static class Store
    {
        private static readonly Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

        private static int lastID;

        /// <summary>
        /// The IDs of the integrations that exist.
        /// </summary>
        public static readonly List<int> IntegrationIDs = new List<int>();

        public static List<T> Rows<T>()
        {
            if (!tables.TryGetValue(typeof(T), out IList rows))
            {
                rows = new List<T>();
                tables[typeof(T)] = rows;
            }

            return (List<T>)rows;
        }

        public static T Find<T>(Func<T, bool> match) where T : class, new()
        {
            return Rows<T>().FirstOrDefault(match) ?? new T();
        }

        public static int NewID()
        {
            return ++lastID;
        }

        public static void Reset()
        {
            tables.Clear();
            IntegrationIDs.Clear();
            lastID = 0;
        }
    }

    /// <summary>
    /// A business object whose Save keeps a copy of it in the Store under its ID.
    /// </summary>
    public abstract class StoredObject<T> : Csla.BusinessBase<T> where T : StoredObject<T>
    {
        protected int ID { get; set; }

        /// <summary>
        /// A copy of the first stored object that matches, or null.
        /// </summary>
        protected static T Get(Func<T, bool> match)
        {
            return Store.Rows<T>().FirstOrDefault(match)?.Copy();
        }

        protected override void Insert()
        {
            ID = Store.NewID();
            Update();
        }

        protected override void Update()
        {
            DeleteSelf();
            Store.Rows<T>().Add(Copy());
        }

        protected override void DeleteSelf()
        {
            Store.Rows<T>().RemoveAll(row => row.ID == ID);
        }
    }

    public static class Logger
    {
        public static void Error(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }

        public static void Error(string message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Function
    {
        public static int GetCurrentUserID()
        {
            return ((CCGIdentity)Csla.ApplicationContext.User.Identity).UserId;
        }
    }

    public enum CountryType
    {
        US = 1,
        CA = 2,
        Other = 3
    }

    public enum VendorStatus
    {
        Active = 1
    }

    public enum PartStockType
    {
        Stock = 1
    }

    public enum PartStatus
    {
        Active = 1
    }

    public enum STLInventoryImportType
    {
    }

    public class STLTimeZoneInfo
    {
        public int TimeZoneID { get; set; }

        public string ShortName { get; set; }

        public static STLTimeZoneInfo GetInfo(int timeZoneID)
        {
            return Store.Find<STLTimeZoneInfo>(row => row.TimeZoneID == timeZoneID);
        }
    }

    /// <summary>
    /// A host user: the sign-in name and password, the time zone and the storerooms assigned.
    /// </summary>
    public class UserInfo
    {
        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int TimeZoneID { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        public List<TLStoreroomInfo> UserStoreroomList { get; set; } = new List<TLStoreroomInfo>();

        public static UserInfo GetUserInfo(int userID, bool refresh, bool refreshStorerooms)
        {
            return Store.Find<UserInfo>(row => row.UserID == userID);
        }
    }
}

namespace FASTER.Application.Security
{
    public class CCGIdentity : IIdentity
    {
        public int UserId { get; set; }

        public string Name { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        public int TimeZoneID { get; set; }

        public string AuthenticationType
        {
            get { return "Membership"; }
        }

        public bool IsAuthenticated
        {
            get { return true; }
        }
    }
}

namespace FASTER.MembershipProvider
{
    /// <summary>
    /// A plain sign-in: the password is compared with the stored user's as it is.
    /// </summary>
    public class CCGMembershipProvider
    {
        public CCGMembershipProvider(MembershipPasswordFormat passwordFormat)
        {
        }

        /// <summary>
        /// On success the user becomes Csla.ApplicationContext.User; otherwise it stays as it was.
        /// </summary>
        public bool ValidateUser(string userName, string password)
        {
            UserInfo user = Store.Rows<UserInfo>().FirstOrDefault(row => row.UserName == userName && row.Password == password);

            if (user == null)
            {
                return false;
            }

            CCGIdentity identity = new CCGIdentity { UserId = user.UserID, Name = user.UserName, TimeZone = user.TimeZone, TimeZoneID = user.TimeZoneID };
            Csla.ApplicationContext.User = new GenericPrincipal(identity, new string[0]);
            return true;
        }
    }
}

namespace FASTER.Application.TableLookup
{
    public class TLUnitInfo
    {
        public int UnitID { get; set; }

        public string Unit { get; set; }

        public static TLUnitInfo GetInfo(string unit, bool refresh)
        {
            return Store.Find<TLUnitInfo>(row => row.Unit == unit);
        }
    }

    public class TLPartTypeInfo
    {
        public int PartTypeID { get; set; }

        public string PartType { get; set; }

        public static int GetPartTypeID(string partType)
        {
            return Store.Find<TLPartTypeInfo>(row => row.PartType == partType).PartTypeID;
        }
    }

    public class TLTaxCodeInfo
    {
        public int TaxCodeID { get; set; }

        public string TaxCode { get; set; }

        public static TLTaxCodeInfo GetInfoByTaxCode(string taxCode, bool refresh)
        {
            return Store.Find<TLTaxCodeInfo>(row => row.TaxCode == taxCode);
        }
    }

    public class TLShippingLocationInfo
    {
        public int ShippingLocationID { get; set; }

        public string ShippingLocation { get; set; }

        public static TLShippingLocationInfo GetInfo(string shippingLocation, bool refresh)
        {
            return Store.Find<TLShippingLocationInfo>(row => row.ShippingLocation == shippingLocation);
        }
    }

    public class TLStoreroomInfo
    {
        public int StoreroomID { get; set; }

        public string Storeroom { get; set; }

        public bool IsObsolete { get; set; }

        public decimal DefaultMarkup { get; set; }

        public static TLStoreroomInfo GetInfo(string storeroom, bool refresh)
        {
            return Store.Find<TLStoreroomInfo>(row => row.Storeroom == storeroom);
        }
    }

    public class TLAdjustmentReasonInfo
    {
        public int AdjustmentReasonID { get; set; }

        public string AdjustmentReason { get; set; }

        public static TLAdjustmentReasonInfo GetInfo(string adjustmentReason)
        {
            return Store.Find<TLAdjustmentReasonInfo>(row => row.AdjustmentReason == adjustmentReason);
        }
    }

    public class TLVendorCategoryInfo
    {
        public int VendorCategoryID { get; set; }

        public string VendorCategory { get; set; }

        public static TLVendorCategoryInfo GetInfoByVendorCategory(string vendorCategory)
        {
            return Store.Find<TLVendorCategoryInfo>(row => row.VendorCategory == vendorCategory);
        }
    }

    public class TLBudgetYearInfo
    {
        public int BudgetYearID { get; set; }

        public int BudgetYear { get; set; }

        public static TLBudgetYearInfo GetInfoByBudgetYear(int budgetYear, bool refresh)
        {
            return Store.Find<TLBudgetYearInfo>(row => row.BudgetYear == budgetYear);
        }
    }

    public class TLPartCategoryInfo
    {
        public int PartCategoryID { get; set; }

        /// <summary>
        /// Finds a category that TLPartCategory saved; the criteria are not read.
        /// </summary>
        public static TLPartCategoryInfo GetInfo(string partCategory, object criteria, bool refresh)
        {
            return new TLPartCategoryInfo
            {
                PartCategoryID = Store.Rows<TLPartCategory>().Where(row => row.PartCategory == partCategory).Select(row => row.PartCategoryID).FirstOrDefault()
            };
        }
    }

    public class TLPartCategory : StoredObject<TLPartCategory>
    {
        public int PartCategoryID
        {
            get { return ID; }
        }

        public string PartCategory { get; set; }

        public string PartCategoryDesc { get; set; }

        public static TLPartCategory NewTLPartCategory()
        {
            return new TLPartCategory();
        }
    }
}

namespace FASTER.BusinessInfo.Integration
{
    public class IntegrationConfigurationInfo
    {
        public int IntegrationID { get; set; }

        public string ConfigurationKeyName { get; set; }

        public string ConfigurationKeyValue { get; set; }

        public string ConfigurationKeyDescription { get; set; }

        public bool IsMandatory { get; set; }
    }

    public static class IntegrationConfigurationInfoList
    {
        public static List<IntegrationConfigurationInfo> GetInfoList(int integrationID)
        {
            return Store.Rows<IntegrationConfigurationInfo>().Where(row => row.IntegrationID == integrationID).ToList();
        }
    }
}

namespace FASTER.BusinessInfo.Accounting
{
    public class AccountInfo
    {
        public int AccountID { get; set; }

        public string AccountName { get; set; }

        public static AccountInfo GetInfo(string accountName, bool refresh)
        {
            return Store.Find<AccountInfo>(row => row.AccountName == accountName);
        }
    }

    public class BudgetInfo
    {
        public int BudgetID { get; set; }

        public int AccountID { get; set; }

        public int BudgetYearID { get; set; }

        public static BudgetInfo GetInfo(int accountID, int budgetYearID, bool refresh)
        {
            return Store.Find<BudgetInfo>(row => row.AccountID == accountID && row.BudgetYearID == budgetYearID);
        }
    }
}

namespace FASTER.BusinessInfo.Part
{
    public class PartInfo
    {
        public int PartID { get; set; }

        /// <summary>
        /// Finds a part that Part.Save stored in that storeroom.
        /// </summary>
        public static PartInfo GetInfo(string partNumber, string storeroom, bool refresh)
        {
            return new PartInfo
            {
                PartID = Store.Rows<FASTER.Business.Part.Part>().Where(row => row.PartNumber == partNumber && row.Storeroom == storeroom).Select(row => row.PartID).FirstOrDefault()
            };
        }
    }

    /// <summary>
    /// Only the storeroom and the part-number range are read here; the other criteria are taken
    /// and not read.
    /// </summary>
    public class PhysicalInventoryCriteria
    {
        public PhysicalInventoryCriteria(string storeroom, object criterion2, object criterion3, object criterion4, string partNumberFrom, string partNumberTo,
            object criterion7, object criterion8, object criterion9, object criterion10, bool criterion11, bool criterion12, object criterion13)
        {
            Storeroom = storeroom;
            PartNumberFrom = partNumberFrom;
            PartNumberTo = partNumberTo;
        }

        public string Storeroom { get; }

        public string PartNumberFrom { get; }

        public string PartNumberTo { get; }
    }

    /// <summary>
    /// An inventory count row of a part in a storeroom.
    /// </summary>
    public class InventoryCountInfo
    {
        public string Storeroom { get; set; }

        public string PartNumber { get; set; }

        public bool IsTransactionExists { get; set; }
    }

    public class InventoryCountInfoList : List<InventoryCountInfo>
    {
        /// <summary>
        /// The stored count rows of the criteria's storeroom whose part number lies in its range.
        /// </summary>
        public static InventoryCountInfoList GetResultsInfoList(PhysicalInventoryCriteria criteria)
        {
            InventoryCountInfoList list = new InventoryCountInfoList();
            list.AddRange(Store.Rows<InventoryCountInfo>().Where(row => row.Storeroom == criteria.Storeroom
                && string.CompareOrdinal(row.PartNumber, criteria.PartNumberFrom) >= 0
                && string.CompareOrdinal(row.PartNumber, criteria.PartNumberTo) <= 0));
            return list;
        }
    }
}

namespace FASTER.BusinessInfo.Vendor
{
    public class PurchaseOrderAccountInfo
    {
        public int PurchaseOrderAccountID { get; set; }

        public static PurchaseOrderAccountInfo GetInfoByPurchaseOrderID(int purchaseOrderID, int budgetID)
        {
            return new PurchaseOrderAccountInfo
            {
                PurchaseOrderAccountID = Store.Rows<PurchaseOrderAccount>().Where(row => row.PurchaseOrderID == purchaseOrderID && row.BudgetID == budgetID)
                    .Select(row => row.PurchaseOrderAccountID).FirstOrDefault()
            };
        }
    }
}

namespace FASTER.Business
{
    /// <summary>
    /// Broken when the integration ID is not one of the Store's integrations.
    /// </summary>
    public class IntegrationIDExistsRule : Csla.Rules.BusinessRule
    {
        public IntegrationIDExistsRule(Csla.Core.IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
        }

        public override string Execute(object value)
        {
            return Store.IntegrationIDs.Contains((int)value) ? null : string.Format("Integration ID {0} does not exist.", value);
        }
    }
}

namespace FASTER.Business.Integration
{
    public enum IntegrationLogLevel
    {
        Info = 1,
        Error = 2
    }

    public enum IntegrationLogMessageType
    {
        Info = 1,
        Error = 2
    }

    public enum IntegrationExecutionStatus
    {
        Started = 1
    }

    public class IntegrationLog : StoredObject<IntegrationLog>
    {
        public int IntegrationID { get; set; }

        public int IntegrationLogLevelID { get; set; }

        public int IntegrationLogMessageTypeID { get; set; }

        public string TransactionData { get; set; }

        public string Message { get; set; }

        public static IntegrationLog NewIntegrationLog()
        {
            return new IntegrationLog();
        }
    }

    public class IntegrationExecutionHist : StoredObject<IntegrationExecutionHist>
    {
        public static readonly Csla.PropertyInfo<int> IntegrationIDProperty = new Csla.PropertyInfo<int>("IntegrationID");

        public int IntegrationID { get; set; }

        public int IntegrationExecutionStatusID { get; set; }

        public static IntegrationExecutionHist NewIntegrationExecutionHist(string ruleSet)
        {
            return new IntegrationExecutionHist { RuleSet = ruleSet };
        }

        public void AddCustomBusinessRule(string ruleSet, Csla.Rules.BusinessRule rule)
        {
            AddRule(ruleSet, rule);
        }

        /// <summary>
        /// Saves under the rule set, checking the rules added to it.
        /// </summary>
        public IntegrationExecutionHist Save(string ruleSet)
        {
            RuleSet = ruleSet;
            return Save();
        }
    }

    public class DataMap : StoredObject<DataMap>
    {
        public int DataMapID
        {
            get { return ID; }
        }

        public int IntegrationID { get; set; }

        public string TableSchema { get; set; }

        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public string ColumnValue { get; set; }

        public string ReferenceRecord { get; set; }

        public string Status { get; set; }

        public static DataMap NewDataMap(string ruleSet)
        {
            return new DataMap { RuleSet = ruleSet };
        }

        public static DataMap Get(int dataMapID)
        {
            return Get(row => row.DataMapID == dataMapID);
        }
    }
}

namespace FASTER.Business.Vendor
{
    public class Vendor : StoredObject<Vendor>
    {
        public int VendorID
        {
            get { return ID; }
        }

        public string VendorCode { get; set; }

        public string VendorName { get; set; }

        public string VendorBusinessName { get; set; }

        public int CountryID { get; set; }

        public string VendorState { get; set; }

        public int VendorStatusID { get; set; }

        public VendorCategoryList CategoryList { get; } = new VendorCategoryList();

        public decimal VendorDefaultSubletMarkup { get; set; }

        public static Vendor NewVendor()
        {
            return new Vendor();
        }
    }

    /// <summary>
    /// The IDs of a vendor's categories.
    /// </summary>
    public class VendorCategoryList : List<int>
    {
        public void AddVendorCatgoryItem(int vendorCategoryID)
        {
            Add(vendorCategoryID);
        }
    }

    public class VendorPurchaseOrder : StoredObject<VendorPurchaseOrder>
    {
        public int PurchaseOrderID
        {
            get { return ID; }
        }

        public int VendorID { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string PurchaseOrderDesc { get; set; }

        public PurchaseOrderAccount NewPurchaseOrderAccount { get; set; }

        public static VendorPurchaseOrder NewVendorPurchaseOrder()
        {
            return new VendorPurchaseOrder();
        }

        /// <summary>
        /// Saving a new order also saves its new account under the order's ID.
        /// </summary>
        protected override void Insert()
        {
            base.Insert();

            if (NewPurchaseOrderAccount != null)
            {
                NewPurchaseOrderAccount.PurchaseOrderID = PurchaseOrderID;
                NewPurchaseOrderAccount.Save();
            }
        }
    }

    public class VendorPart : StoredObject<VendorPart>
    {
        public int PartID { get; set; }

        public int VendorID { get; set; }

        public string VendorPartNumber { get; set; }

        public bool IsObsolete { get; set; }

        public static VendorPart NewVendorPart()
        {
            return new VendorPart();
        }
    }
}

namespace FASTER.Business.Accounting
{
    public class PurchaseOrderAccount : StoredObject<PurchaseOrderAccount>
    {
        public int PurchaseOrderAccountID
        {
            get { return ID; }
        }

        public int PurchaseOrderID { get; set; }

        public bool IsDefault { get; set; }

        public decimal FundedAmount { get; set; }

        public decimal MaxPurchaseLimit { get; set; }

        public int BudgetID { get; set; }

        public bool IsObsolete { get; set; }

        public static PurchaseOrderAccount NewPurchaseOrderAccount()
        {
            return new PurchaseOrderAccount();
        }

        public static PurchaseOrderAccount Get(int purchaseOrderAccountID, bool refresh)
        {
            return Get(row => row.PurchaseOrderAccountID == purchaseOrderAccountID);
        }
    }
}

namespace FASTER.Business.Part
{
    public class Part : StoredObject<Part>
    {
        public int PartID
        {
            get { return ID; }
        }

        public decimal Markup { get; set; }

        public string PartName { get; set; }

        public string PartNumber { get; set; }

        public string Storeroom { get; set; }

        public int PartTypeID { get; set; }

        public int PartStockTypeID { get; set; }

        public int UnitOfOrder { get; set; }

        public int UnitOfIssue { get; set; }

        public int UnitMultiplier { get; set; }

        public string PartCategory { get; set; }

        public string BinLocation { get; set; }

        public string PartStatus { get; set; }

        public static Part NewPart()
        {
            return new Part();
        }
    }

    public class PartStockSetting : StoredObject<PartStockSetting>
    {
        public int PartID { get; private set; }

        public bool AutoOrder { get; set; }

        public decimal HighLevel { get; set; }

        public decimal ReorderPoint { get; set; }

        public decimal LowLevel { get; set; }

        /// <summary>
        /// The part's stored setting, or a new one for the part when none is stored yet.
        /// </summary>
        public static PartStockSetting Get(int partID, bool refresh)
        {
            return Get(row => row.PartID == partID) ?? new PartStockSetting { PartID = partID };
        }
    }

    /// <summary>
    /// A stored part's identification; Save writes it to that part.
    /// </summary>
    public class PartIdentification : StoredObject<PartIdentification>
    {
        public int PartID
        {
            get { return ID; }
        }

        public string PartCategory { get; set; }

        public string PartName { get; set; }

        public string BinLocation { get; set; }

        public static PartIdentification Get(int partID)
        {
            Part part = Store.Rows<Part>().First(row => row.PartID == partID);
            return new PartIdentification { ID = partID, PartCategory = part.PartCategory, PartName = part.PartName, BinLocation = part.BinLocation, IsNew = false };
        }

        protected override void Update()
        {
            Part part = Store.Rows<Part>().First(row => row.PartID == PartID);
            part.PartCategory = PartCategory;
            part.PartName = PartName;
            part.BinLocation = BinLocation;
        }
    }
}
