/*
 * Covers the record checks used while importing rows: a test write to the export folder, storeroom
 * and part lookups for the signed-in user, adjustment reason lookup, and required-field, date and
 * numeric checks. Most checks return an empty string or true on success. Otherwise they return a
 * resource message, which for storeroom and part errors is formatted with the key column name and
 * record key. StoreParts seeds data so each storeroom and part error can be reached in turn, and
 * the partID passed by reference shows how far a check got.
 */
using System;
using System.IO;

using FASTER.Application.Common;
using FASTER.Application.TableLookup;
using FASTER.BusinessInfo.Part;
using Xunit;

namespace SAP.Inventory.Application.Tests
{
    /// <summary>
    /// The export folder, storeroom and part checks, adjustment reasons and record fields.
    /// </summary>
    public class RecordTests : HostTest
    {
        /// <summary>
        /// Key column name passed to every check and used to format their messages.
        /// </summary>
        private const string PrimaryKey = "PCC_PHYCOUNT_PK";

        /// <summary>
        /// Signs the user in and creates part P1 in MAIN and P2 in EAST; P1 has a count row that
        /// can be adjusted, P2 one that can't.
        /// </summary>
        private static void StoreParts()
        {
            SignIn();
            Function.AddPart("MAIN", "P1", "Filter", 11, 11, 1, 13, "Filters", "A-1", 10m, 2m);
            Function.AddPart("EAST", "P2", "Belt", 11, 11, 1, 13, "Belts", "B-1", 10m, 2m);
            Store.Rows<InventoryCountInfo>().Add(new InventoryCountInfo { Storeroom = "MAIN", PartNumber = "P1", IsTransactionExists = true });
            // P3 gets a count row in MAIN but no part, which drives the missing-item error.
            Store.Rows<InventoryCountInfo>().Add(new InventoryCountInfo { Storeroom = "MAIN", PartNumber = "P3", IsTransactionExists = true });
            Store.Rows<InventoryCountInfo>().Add(new InventoryCountInfo { Storeroom = "EAST", PartNumber = "P2", IsTransactionExists = false });
        }

        /// <summary>
        /// Fixes the record key to PC-1 and the key column to PrimaryKey, so tests vary only the
        /// item, the storeroom and whether counts are checked.
        /// </summary>
        private static string Check(string itemNumber, string storeroom, ref int partID, bool checkTransaction = true)
        {
            return Function.IsStoreRoomAndPartRecordValid(itemNumber, storeroom, "PC-1", PrimaryKey, ref partID, checkTransaction);
        }

        [Fact]
        public void WriteToFileTest_WritableFolder_IsTrueAndLeavesNoFile()
        {
            // A unique folder under the temp path keeps separate runs from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);

            try
            {
                Assert.True(Function.WriteToFileTest(IntegrationID, folder));
                // The test write must remove its own file, leaving the folder empty.
                Assert.Empty(Directory.GetFileSystemEntries(folder));
                Assert.Empty(LogMessages());
            }
            finally
            {
                // The recursive delete clears the folder even if the test write left something
                // behind.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WriteToFileTest_MissingFolder_IsFalseAndLogged()
        {
            // The folder is never created, so the test write fails.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            string output = LoggerOutput(() => Assert.False(Function.WriteToFileTest(IntegrationID, folder)));

            // The missing folder's path appears both in the logger output and in the single log
            // row.
            Assert.Contains(folder, output);
            Assert.Contains(folder, Assert.Single(LogMessages()));
        }

        [Fact]
        public void IsStoreRoomAndPartRecordValid_GoodRecord_SetsPartID()
        {
            StoreParts();
            int partID = 0;

            // An empty string means every check passed, and partID is set to the stored part's ID.
            Assert.Equal(string.Empty, Check("P1", "MAIN", ref partID));
            Assert.Equal(Store.Rows<FASTER.Business.Part.Part>()[0].PartID, partID);
            Assert.NotEqual(0, partID);
        }

        [Fact]
        public void IsStoreRoomAndPartRecordValid_BadRecords_GiveTheFirstError()
        {
            StoreParts();
            int partID = -1;

            // A leading space in the item number fails as missing before any lookup, so partID is
            // left at -1.
            Assert.Equal(IntegrationStringResources.RequiredMessage, Check(" P1", "MAIN", ref partID));
            Assert.Equal(-1, partID);
            // WEST is not a known storeroom, and OLD is one that is obsolete. Each message is
            // formatted with the key name and the record key.
            Assert.Equal(string.Format(IntegrationStringResources.StoreroomDoesNotExistMessage, PrimaryKey, "PC-1"), Check("P1", "WEST", ref partID));
            Assert.Equal(string.Format(IntegrationStringResources.StoreroomIsObsoleteMessage, PrimaryKey, "PC-1"), Check("P1", "OLD", ref partID));
            // EAST exists, but the signed-in user has no access to it, so P2 fails there without
            // setting partID.
            Assert.Equal(string.Format(IntegrationStringResources.StoreroomNotAssociatedToUserMessage, PrimaryKey, "PC-1"), Check("P2", "EAST", ref partID));
            Assert.Equal(-1, partID);
            // P3 has a count row but no part in MAIN, and this check resets partID to 0.
            Assert.Equal(string.Format(IntegrationStringResources.ItemNumberNotInStoreroomMessage, PrimaryKey, "PC-1"), Check("P3", "MAIN", ref partID));
            Assert.Equal(0, partID);
        }

        [Fact]
        public void IsStoreRoomAndPartRecordValid_CountChecks_NeedAnAdjustableCountUnlessSkipped()
        {
            StoreParts();
            // Giving the user EAST lets P2 pass the storeroom checks and reach the count check,
            // which fails because its count row has no transaction.
            Store.Rows<UserInfo>()[0].UserStoreroomList.Add(TLStoreroomInfo.GetInfo("EAST", false));
            int partID = 0;

            Assert.Equal(string.Format(IntegrationStringResources.InventoryCannotAdjusted, PrimaryKey, "PC-1"), Check("P2", "EAST", ref partID));
            // With no count rows at all, the message comes back unformatted, unlike the P2 case.
            Store.Rows<InventoryCountInfo>().Clear();
            Assert.Equal(IntegrationStringResources.InventoryCannotAdjusted, Check("P1", "MAIN", ref partID));
            // Passing false skips the count check, so P1 passes even with no count rows.
            Assert.Equal(string.Empty, Check("P1", "MAIN", ref partID, false));
            // A storeroom of a single space passes even with no count rows, so a blank storeroom
            // skips those checks.
            Assert.Equal(string.Empty, Check("P1", " ", ref partID));
        }

        [Fact]
        public void IsStoreRoomRecordValid_ChecksOnlyAGivenStoreroom()
        {
            SignIn();

            Assert.Equal(string.Empty, Function.IsStoreRoomRecordValid("MAIN", "PC-1", PrimaryKey));
            // An empty storeroom is not checked and passes.
            Assert.Equal(string.Empty, Function.IsStoreRoomRecordValid("", "PC-1", PrimaryKey));
            Assert.Equal(string.Format(IntegrationStringResources.StoreroomIsObsoleteMessage, PrimaryKey, "PC-1"), Function.IsStoreRoomRecordValid("OLD", "PC-1", PrimaryKey));
        }

        [Fact]
        public void GetQuantityAdjustmentReason_GivesTheStoredReasonOrZero()
        {
            // Seeds one reason with ID 21 under the stock adjustment reason name.
            Store.Rows<TLAdjustmentReasonInfo>().Add(new TLAdjustmentReasonInfo { AdjustmentReasonID = 21, AdjustmentReason = Default.StockAdjustmentItemQtyAdjustmentReason });

            Assert.Equal(21, Function.GetQuantityAdjustmentReason(Default.StockAdjustmentItemQtyAdjustmentReason));
            // A name with no stored reason gives 0.
            Assert.Equal(0, Function.GetQuantityAdjustmentReason(Default.PhysicalCountImportItemQtyAdjustmentReason));
        }

        [Fact]
        public void ValidateRequiredField_MissingValueOrLeadingSpace_IsFalseWithMessage()
        {
            string error = string.Empty;

            Assert.True(Function.ValidateRequiredField(PrimaryKey, "PC-1", "PCC_STOREROOM", "MAIN", ref error));
            Assert.Equal(string.Empty, error);
            // A value starting with a space fails the check and sets the required message.
            Assert.False(Function.ValidateRequiredField(PrimaryKey, "PC-1", "PCC_STOREROOM", " MAIN", ref error));
            Assert.Equal(IntegrationStringResources.RequiredMessage, error);
        }

        [Fact]
        public void ValdiateAndSetTransactionDateTime_ParsesPaddedTimeOrIgnoresIt()
        {
            // The time is an hhmmss integer padded to six digits, so 930 becomes 000930, which is
            // 00:09:30.
            Assert.True(Function.ValdiateAndSetTransactionDateTime(20240105, 930, out DateTime dateTime));
            Assert.Equal(new DateTime(2024, 1, 5, 0, 9, 30), dateTime);
            // The trailing true drops the time and leaves midnight of the given date.
            Assert.True(Function.ValdiateAndSetTransactionDateTime(20240105, 235959, out dateTime, true));
            Assert.Equal(new DateTime(2024, 1, 5), dateTime);
            // Month 13 fails the parse and leaves the output at DateTime.MinValue.
            Assert.False(Function.ValdiateAndSetTransactionDateTime(20241305, 0, out dateTime));
            Assert.Equal(DateTime.MinValue, dateTime);
        }

        [Fact]
        public void NumericChecks_RejectTextOutOfRangeAndZero()
        {
            string error = string.Empty;

            // A negative decimal still counts as numeric.
            Assert.True(Function.CheckNumeric(PrimaryKey, "PC-1", "PCC_ADJUSTEDQTY", "-12.5", ref error));
            Assert.Equal(string.Empty, error);
            Assert.False(Function.CheckNumeric(PrimaryKey, "PC-1", "PCC_ADJUSTEDQTY", "twelve", ref error));
            Assert.Equal(IntegrationStringResources.NonNumericColumn, error);
            // The error is reset so the following asserts see only what these checks write.
            error = string.Empty;
            // Zero and int.MaxValue are the bounds that pass.
            Assert.True(Function.IsOrderNumberPositive(PrimaryKey, "PC-1", "PO_ORDERNUMBER", 0, ref error));
            Assert.True(Function.IsOrderNumberPositive(PrimaryKey, "PC-1", "PO_ORDERNUMBER", int.MaxValue, ref error));
            Assert.Equal(string.Empty, error);
            Assert.False(Function.IsOrderNumberPositive(PrimaryKey, "PC-1", "PO_ORDERNUMBER", -1, ref error));
            Assert.Equal(IntegrationStringResources.OutOfRangeInt32Message, error);
            error = string.Empty;
            // One past int.MaxValue, passed as a long, fails with the same out-of-range message as
            // -1.
            Assert.False(Function.IsOrderNumberPositive(PrimaryKey, "PC-1", "PO_ORDERNUMBER", (long)int.MaxValue + 1, ref error));
            Assert.Equal(IntegrationStringResources.OutOfRangeInt32Message, error);
            // 0.01 passes and 0 fails, so the check rejects zero and anything below it.
            Assert.True(Function.ValidateFieldLessThanOrEqualToZero(PrimaryKey, "PC-1", "PCC_ADJUSTEDQTY", 0.01m, ref error));
            Assert.False(Function.ValidateFieldLessThanOrEqualToZero(PrimaryKey, "PC-1", "PCC_ADJUSTEDQTY", 0m, ref error));
            Assert.Equal(IntegrationStringResources.QuantityLessThanOrEqualZeroMessage, error);
        }
    }
}
