/*
 * Static helpers for an inventory import integration that read and check the integration's stored
 * configuration, validate incoming records field by field, and create or update vendors, purchase
 * orders, parts, categories and data maps through Csla business objects. Validators report
 * problems as a message string, either returned or passed back by ref, and an empty string means
 * the record passed. Callers gather these messages per record. The two log writers,
 * WriteIntegrationLog and WriteExecutionHistory, catch their own exceptions and send them to
 * Logger. A failed log save therefore does not stop the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Web.Security;

using FASTER.Application.Common;
using FASTER.Application.Security;
using FASTER.Business.Accounting;
using FASTER.Business.Integration;
using FASTER.Business.Part;
using FASTER.Application.TableLookup;
using FASTER.MembershipProvider;
using FASTER.Business.Vendor;

using Csla;
using Csla.Core;
using Csla.Rules;
using Accounting = FASTER.BusinessInfo.Accounting;
using Integration = FASTER.BusinessInfo.Integration;
using Part = FASTER.BusinessInfo.Part;

namespace SAP.Inventory.Application
{
    /// <summary>
    /// Stateless: every member is static and keeps no fields, so calls can be made in any order
    /// apart from the data dependencies noted on each method.
    /// </summary>
    public static class Function
    {
        /// <summary>
        /// Saves one integration log row whose message is the operation name, a hyphen, then the
        /// text. With an empty operation and message "Done", the stored message is "-Done". Any
        /// failure, including a null integrationID, is caught and logged rather than thrown.
        /// </summary>
        public static void WriteIntegrationLog(int? integrationID,
            IntegrationLogLevel integrationLogLevel,
            IntegrationLogMessageType messageType, string message, 
            string InventoryOperation, string transactionData = "")
        {
            IntegrationLog iLog = null;
            
            try
            {
                iLog = IntegrationLog.NewIntegrationLog();
                    
                // Reading Value on a null integrationID throws InvalidOperationException here, and
                // the catch below handles it like any other save failure.
                iLog.IntegrationID = integrationID.Value;
                    
                iLog.IntegrationLogLevelID = (int)integrationLogLevel;
                    
                iLog.IntegrationLogMessageTypeID = (int)messageType;
                    
                iLog.TransactionData = transactionData;
                // The operation is prefixed so log readers can tell which inventory operation
                // wrote the row; callers pass an empty string when there is none.
                iLog.Message = InventoryOperation + "-" + message;                
                iLog.Save();
            }
            catch (Exception ex)
            {
                // The exception is logged and then swallowed, so a logging failure never
                // propagates back into the import path.
                Logger.Error(ex);

                // iLog is null only if NewIntegrationLog itself threw. Otherwise its broken rules
                // usually explain why Save failed, so each description is logged.
                if (iLog != null)
                {
                    foreach (BrokenRule brokenRule in iLog.BrokenRulesCollection)
                    {
                        Logger.Error(brokenRule.Description);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a failed save into the right exception. When the object has broken rules, a rule
        /// mentioning the cache key is rethrown on its own as a plain Exception. Otherwise every
        /// rule message is appended to errorMessages and a DataPortalException is thrown carrying
        /// the original exception and currentBusinessObject. With no broken rules, the failure came
        /// from somewhere else, such as a database constraint, so it is logged and the original
        /// exception is rethrown.
        /// </summary>
        public static void AddBusinessValidationToStringBuilder(BusinessBase businessObject, ValidationException exception, StringBuilder errorMessages, int integrationID, object currentBusinessObject, string InventoryOperation)
        {
            // check if business rule violation for "Only one primary key can be added for a FASTERCache Operation"

            if (businessObject != null && businessObject.BrokenRulesCollection.Count > 0)
            {
                // The cache-rule check runs before the messages are gathered so that this specific
                // rule surfaces alone, without the other validation text mixed in.
                Csla.Rules.BrokenRule fasterCacheRule = businessObject.BrokenRulesCollection.FirstOrDefault(rule => IsFasterCacheValidation(rule.Description));

                if (fasterCacheRule != null)
                    throw new Exception(fasterCacheRule.Description);

                // Messages are appended to any text the caller already put in the builder, so the
                // thrown message also includes that earlier text.
                errorMessages.Append(GetValidationMessages(businessObject));


                // The whitespace check looks at the whole builder, including text the caller put
                // there before this call.
                if (!string.IsNullOrWhiteSpace(errorMessages.ToString()))
                    throw new DataPortalException(errorMessages.ToString(), exception, currentBusinessObject);
            }
            else
            {
                // write log if it's not a validation exception e.g. if it's database table constraint violation
                Function.WriteIntegrationLog(integrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Error, exception.Message, InventoryOperation); throw exception;
            }
        }

        /// <summary>
        /// Joins every broken-rule description, each preceded by a space and ending in a full stop.
        /// Two rules "Name required" and "Code too long." give " Name required. Code too long.". A
        /// null object or an object with no broken rules gives an empty string.
        /// </summary>
        public static string GetValidationMessages(BusinessBase businessObject)
        {
            string strError = string.Empty;

            if (businessObject != null && businessObject.BrokenRulesCollection.Count > 0)
            {
                foreach (BrokenRule bRule in businessObject.BrokenRulesCollection)
                {
                    // String concatenation in a loop is acceptable here because broken-rule
                    // collections are small.
                    strError = strError + " " + AddFullStop(bRule.Description);
                }
            }

            return strError;
        }

        /// <summary>
        /// Appends a full stop only when one is missing, so "Bad value" becomes "Bad value." while
        /// "Bad value." stays unchanged.
        /// </summary>
        private static string AddFullStop(string description)
        {
            if (!description.EndsWith("."))
            {
                description += ".";
            }

            return description;
        }

        /// <summary>
        /// This is a case-insensitive substring match against Default.FASTERCache, so any rule
        /// description that contains that text anywhere counts.
        /// </summary>
        public static bool IsFasterCacheValidation(string message)
        {
            return message.IndexOf(Default.FASTERCache, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Looks up an adjustment reason by its text and returns its ID. An unknown reason, or a
        /// lookup that yields a non-positive ID, returns 0, which callers must treat as "not
        /// found".
        /// </summary>
        public static int GetQuantityAdjustmentReason(string quantityAdjustmentReason)
        {
            TLAdjustmentReasonInfo adjInfo = TLAdjustmentReasonInfo.GetInfo(quantityAdjustmentReason);

            if (adjInfo != null && adjInfo.AdjustmentReasonID > 0)
                return adjInfo.AdjustmentReasonID;

            return 0;
        }


        /// <summary>
        /// Builds the import settings from the integration's stored configuration rows.
        /// IsValidConfiguration starts true, and one bad row marks the whole configuration invalid.
        /// Every row is still read, and each bad row is logged.
        /// </summary>
        public static ImportConfiguration GetImportConfigurations(int integrationID)
        {
            // The flag starts true so that a configuration with no rows at all stays valid until
            // the user check after the loop.
            ImportConfiguration importConfiguration = new ImportConfiguration() { IntegrationID = integrationID, IsValidConfiguration = true };

            var integrationConfigurationInfos = Integration.IntegrationConfigurationInfoList.GetInfoList(integrationID);

            foreach (var integrationConfigurationInfo in integrationConfigurationInfos)
            {
                // Each row is checked on its own, so only the bad rows are logged below.
                bool isValidConfiguration = importConfiguration.IsValidConfiguration;
                // Resetting to true lets each row's checks set the flag from scratch, so the log
                // below fires only for the row that actually failed. The earlier result is
                // restored by the AND at the end of the loop.
                importConfiguration.IsValidConfiguration = true;

                // check if value is empty and mandatory
                if (integrationConfigurationInfo.IsMandatory && string.IsNullOrWhiteSpace(integrationConfigurationInfo.ConfigurationKeyValue))
                {
                    // A blank mandatory value is logged here and still falls through to the
                    // switch. A row that also fails its own parse, such as a blank unit, is
                    // therefore logged twice.
                    importConfiguration.IsValidConfiguration = false;

                    WriteIntegrationLog(integrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Info,
                        string.Format(IntegrationStringResources.SapInventoryBlankConfiguration, integrationConfigurationInfo.ConfigurationKeyDescription), Default.IntegrationName);
                }

                // Unknown key names match no case and are ignored. If the same key appears twice,
                // the later row overwrites the earlier value.
                switch (integrationConfigurationInfo.ConfigurationKeyName)
                {
                    case ConfigurationField.SapHanaServer:
                        importConfiguration.SapHanaServer = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.Database:
                        importConfiguration.Database = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.UID:
                        importConfiguration.UID = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.PWD:
                        importConfiguration.PWD = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.FasterUsername:
                        importConfiguration.FasterUsername = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.FasterPassword:
                        importConfiguration.FasterPassword = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.SapTableOwner:
                        importConfiguration.SapTableOwner = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.PollingDuration:
                        // ValidateDuration returns 0 for blank or non-numeric text, and that 0
                        // stays 0 after scaling. A stored value of "30" becomes 30 * 1000 = 30000
                        // milliseconds.
                        importConfiguration.PollingDuration
                            = ValidateDuration(integrationID, integrationConfigurationInfo.ConfigurationKeyName, integrationConfigurationInfo.ConfigurationKeyValue, IntegrationLogLevel.Error);
                        importConfiguration.PollingDuration *= 1000; // milliseconds
                        break;
                    case ConfigurationField.EmailDuration:
                        // Stored in minutes, so "5" becomes 5 * 60 * 1000 = 300000 milliseconds. A
                        // blank or non-numeric value gives 0 and only a log message, and it does
                        // not mark the configuration invalid.
                        importConfiguration.EmailDuration
                            = ValidateDuration(integrationID, integrationConfigurationInfo.ConfigurationKeyName, integrationConfigurationInfo.ConfigurationKeyValue, IntegrationLogLevel.Error);
                        // convert mins to milliseconds
                        importConfiguration.EmailDuration = importConfiguration.EmailDuration * 60 * 1000;
                        break;
                    case ConfigurationField.FromEmailAddress:
                        importConfiguration.FromEmailAddress = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.ToEmailAddress:
                        importConfiguration.ToEmailAddress = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.UnitOfOrder:
                        // The unit is resolved to its ID. A UnitID of 0 is taken to mean the unit
                        // text did not match, which makes the configuration invalid.
                        var unitOfOrderInfo = TLUnitInfo.GetInfo(integrationConfigurationInfo.ConfigurationKeyValue, false);
                        if (unitOfOrderInfo.UnitID > 0)
                        {
                            importConfiguration.UnitOfOrder = unitOfOrderInfo.UnitID;
                        }
                        else
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }
                        break;
                    case ConfigurationField.UnitOfIssue:
                        var unitOfIssueInfo = TLUnitInfo.GetInfo(integrationConfigurationInfo.ConfigurationKeyValue, false);
                        if (unitOfIssueInfo.UnitID > 0)
                        {
                            importConfiguration.UnitOfIssue = unitOfIssueInfo.UnitID;
                        }
                        else
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }
                        break;
                    case ConfigurationField.UnitMultiplier:
                        // Non-numeric text marks the configuration invalid. A null value gives 0.
                        int unitMultiplier = 0;
                        // int.TryParse is only reached for non-null text, and on failure it leaves
                        // unitMultiplier at 0, but that value is not stored because the else
                        // branch runs instead.
                        if (integrationConfigurationInfo.ConfigurationKeyValue == null || int.TryParse(integrationConfigurationInfo.ConfigurationKeyValue, out unitMultiplier))
                        {
                            importConfiguration.UnitMultiplier = unitMultiplier;
                        }
                        else
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }
                        break;
                    case ConfigurationField.ItemType:
                        // GetPartTypeID returning 0 is treated as no matching part type.
                        importConfiguration.ItemTypeID = TLPartTypeInfo.GetPartTypeID(integrationConfigurationInfo.ConfigurationKeyValue);

                        if (importConfiguration.ItemTypeID == 0)
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }                        

                        break;
                    case ConfigurationField.TaxCode:
                        var taxCodeInfo = TLTaxCodeInfo.GetInfoByTaxCode(integrationConfigurationInfo.ConfigurationKeyValue, false);
                        if (taxCodeInfo.TaxCodeID > 0)
                        {
                            importConfiguration.TaxCode = taxCodeInfo.TaxCodeID;
                        }
                        else
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }
                        break;
                    case ConfigurationField.ShippingLocation:
                        var shippingLocation = TLShippingLocationInfo.GetInfo(integrationConfigurationInfo.ConfigurationKeyValue, false);
                        if (shippingLocation.ShippingLocationID > 0)
                        {
                            importConfiguration.ShippingLocation = shippingLocation.ShippingLocationID;
                        }
                        else
                        {
                            importConfiguration.IsValidConfiguration = false;
                        }
                        break;
                    case ConfigurationField.VendorCountry:
                        // The match is exact and case-sensitive, so "canada" or "United States "
                        // with a trailing space falls to default and marks the configuration
                        // invalid.
                        switch (integrationConfigurationInfo.ConfigurationKeyValue)
                        {
                            case "United States":
                                importConfiguration.VendorCountry = (int)CountryType.US;
                                break;
                            case "Canada":
                                importConfiguration.VendorCountry = (int)CountryType.CA;
                                break;
                            case "Other":
                                importConfiguration.VendorCountry = (int)CountryType.Other;
                                break;
                            default:
                                importConfiguration.IsValidConfiguration = false;
                                break;
                        }
                        break;
                    case ConfigurationField.VendorState:
                        importConfiguration.VendorState = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    
                }

                // if false then not a valid configuration so exclude it from further processing
                if (!importConfiguration.IsValidConfiguration)
                    WriteIntegrationLog(integrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Info,
                        string.Format(IntegrationStringResources.SapInventoryInvalidConfiguration, integrationConfigurationInfo.ConfigurationKeyName, integrationConfigurationInfo.ConfigurationKeyValue), Default.IntegrationName);

                // This folds the row result back into the saved result, so one bad row keeps
                // IsValidConfiguration false for the rest of the loop even though it is reset to
                // true at the top of each pass.
                importConfiguration.IsValidConfiguration &= isValidConfiguration;
            }

            // validate Faster user is valid
            
            CCGMembershipProvider ccgMembershipProvider = new CCGMembershipProvider(MembershipPasswordFormat.Encrypted);

            // The user check runs even when rows were invalid. It uses whatever username and
            // password were read, which are null if those rows were missing.
            if (ccgMembershipProvider.ValidateUser(importConfiguration.FasterUsername, importConfiguration.FasterPassword))
            {
                // After a successful ValidateUser, the identity is read from
                // Csla.ApplicationContext.User and cast to CCGIdentity to capture the user's ID
                // and time zone. If the principal is not a CCGIdentity, the cast throws.
                importConfiguration.FasterUserID = ((CCGIdentity)Csla.ApplicationContext.User.Identity).UserId;
                importConfiguration.FasterUserTimeZoneInfo = ((CCGIdentity)Csla.ApplicationContext.User.Identity).TimeZone;
                importConfiguration.FasterUserTimeZoneShortname = STLTimeZoneInfo.GetInfo(((CCGIdentity)Csla.ApplicationContext.User.Identity).TimeZoneID).ShortName;
            }
            else
            {
                // A bad user makes the whole configuration invalid on top of any row failures, and
                // the message names the integration.
                importConfiguration.IsValidConfiguration = false;
                WriteIntegrationLog(integrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Info,
                        string.Format(IntegrationStringResources.InvalidFasterUser, Default.IntegrationName), Default.IntegrationName);
            }

            return importConfiguration;
        }

        

        /// <summary>
        /// Parses a data-source setting into DataSourceType and falls back to the SAPHANA member in
        /// every bad case. Blank text, text that is not an integer, or an integer other than the
        /// SAPHANA or MSSQL values each write a log message at the given level. "7" would log and
        /// return the default, for example.
        /// </summary>
        public static DataSourceType ValidateDataSource(int integrationID, string configurationName, string configurationValue, IntegrationLogLevel integrationLogLevel)
        {
            // default to SAP HANA DB
            int SourceType = (int)DataSourceType.SAPHANA;

            if (string.IsNullOrWhiteSpace(configurationValue))
            {
                // write log message if blank
                WriteIntegrationLog(integrationID, integrationLogLevel, IntegrationLogMessageType.Info,
                    string.Format("Change>> {0} is not configured, using SAP HANA as default source.", configurationName), Default.IntegrationName);
            }
            else if (!int.TryParse(configurationValue, out SourceType))
            {
                // reset to default
                SourceType = (int)DataSourceType.SAPHANA;

                // The reset just above is needed because int.TryParse sets SourceType to 0 when
                // parsing fails, which would otherwise overwrite the default.
                WriteIntegrationLog(integrationID, integrationLogLevel, IntegrationLogMessageType.Info,
                    string.Format("Change>> {0} is not configured correctly, using SAP HANA as default source.", configurationName), Default.IntegrationName);
            }
            else if (!(SourceType == (int)DataSourceType.SAPHANA || SourceType == (int)DataSourceType.MSSQL))
            {
                // reset to default
                SourceType = (int)DataSourceType.SAPHANA;

                // The value parsed as an integer but names neither supported source, so it is
                // forced back to the default rather than cast to an undefined enum value.
                WriteIntegrationLog(integrationID, integrationLogLevel, IntegrationLogMessageType.Info,
                    string.Format("Change>> {0} is not configured correctly, using SAP HANA as default source.", configurationName), Default.IntegrationName);
            }

            return (DataSourceType)SourceType;
        }

        /// <summary>
        /// Parses a whole-number duration with no unit conversion and no range check, so "-5" comes
        /// back as -5. Blank or non-integer text is logged and gives 0, because TryParse sets
        /// Duration to 0 when it fails.
        /// </summary>
        public static int ValidateDuration(int integrationID, string configurationName, string configurationValue, IntegrationLogLevel integrationLogLevel)
        {
            int Duration = 0;

            if (string.IsNullOrWhiteSpace(configurationValue))
            {
                // write log message if blank
                WriteIntegrationLog(integrationID, integrationLogLevel, IntegrationLogMessageType.Info,
                    string.Format("Change>> {0} is not configured.", configurationName), Default.IntegrationName);
            }
            else if (!int.TryParse(configurationValue, out Duration))
            {
                WriteIntegrationLog(integrationID, integrationLogLevel, IntegrationLogMessageType.Info,
                    string.Format("Change>> {0} is not configured correctly.", configurationName), Default.IntegrationName);
            }            

            return Duration;
        }

        /// <summary>
        /// Writes the Started execution-history row first, then an info log naming the machine,
        /// integration and version. Both writers swallow their own errors, so a start-up failure to
        /// log does not stop the integration.
        /// </summary>
        public static void WriteStartLog(int integrationID, string integrationName, string version)
        {
            // write to execution history
            WriteExecutionHistory(integrationID, IntegrationExecutionStatus.Started);

            WriteIntegrationLog(integrationID, IntegrationLogLevel.Info, IntegrationLogMessageType.Info,
                string.Format(IntegrationStringResources.IntegrationStartedMessage, Environment.MachineName, integrationName, version), string.Empty);            
        }

        /// <summary>
        /// Creates an execution-history row validated under the
        /// Default.IssuesAndReturnsExportRuleSet rule set and adds a rule that checks the
        /// integration ID exists. The same rule set name is passed to the factory, the rule
        /// registration and Save, so the custom rule takes part in that save. Failures are logged
        /// with any broken rules and not rethrown.
        /// </summary>
        public static void WriteExecutionHistory(int integrationID, IntegrationExecutionStatus status)
        {
            IntegrationExecutionHist execHist = null;
            
            try
            {
                execHist = IntegrationExecutionHist.NewIntegrationExecutionHist(Default.IssuesAndReturnsExportRuleSet);

                execHist.AddCustomBusinessRule(Default.IssuesAndReturnsExportRuleSet, new FASTER.Business.IntegrationIDExistsRule(IntegrationExecutionHist.IntegrationIDProperty));

                execHist.IntegrationID = integrationID;
                execHist.IntegrationExecutionStatusID = (int)status;
                execHist.Save(Default.IssuesAndReturnsExportRuleSet);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);

                if (execHist != null)
                {
                    foreach (BrokenRule brokenRule in execHist.BrokenRulesCollection)
                    {
                        Logger.Error(brokenRule.Description);
                    }
                }                
            }
        }        

        // try to write file to the UNC folder to check permissions etc
        public static bool WriteToFileTest(int integrationID, string path)
        {
            // Starts false and only becomes true after the write and delete both succeed, so any
            // exception leaves the result false.
            bool IsAbleToWrite = false;

            try
            {
                // The probe file name is fixed, so an existing file of that name in the folder is
                // overwritten and then deleted.
                string testfile = Path.Combine(path, "write.test");

                using (StreamWriter bw = new StreamWriter(testfile))
                {
                    // The file content records the Windows account running the process, which is
                    // the account whose write permission is being tested.
                    bw.WriteLine(string.Format(IntegrationStringResources.FileTestString, WindowsIdentity.GetCurrent().Name));
                }

                // Deleting the probe also exercises delete permission. If the delete throws, the
                // folder counts as not writable.
                if (File.Exists(testfile)) File.Delete(testfile);

                IsAbleToWrite = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);

                // The exception text goes to the integration log with an empty operation, so the
                // stored message starts with a hyphen.
                WriteIntegrationLog(integrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Error,
                    ex.Message, string.Empty);            
            }
            return IsAbleToWrite;
        }

        /// <summary>
        /// Reads only the user name and password rows. If several rows share a key, the last one
        /// wins. If a key is missing, the caller's ref value is left exactly as it was passed in.
        /// </summary>
        public static void GetConfigurations(int integrationID, ref string fasterUsername, ref string fasterPassword)
        {
            var integrationConfigurationInfos = Integration.IntegrationConfigurationInfoList.GetInfoList(integrationID);

            foreach (var integrationConfigurationInfo in integrationConfigurationInfos)
            {
                switch (integrationConfigurationInfo.ConfigurationKeyName)
                {                    
                    case ConfigurationField.FasterUsername:
                        fasterUsername = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                    case ConfigurationField.FasterPassword:
                        fasterPassword = integrationConfigurationInfo.ConfigurationKeyValue;
                        break;
                }
            }
        }       
        
        /// <summary>
        /// Returns an empty string when the key or storeroom is blank, so a record with no
        /// storeroom passes this check. Otherwise it returns the first storeroom problem found by
        /// ValidateStoreroom. Exceptions are logged and rethrown.
        /// </summary>
        public static string IsStoreRoomRecordValid(string storeroom, string primaryKeyValue, string primaryKeyName)
        {
            string strError = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(primaryKeyValue) && !string.IsNullOrWhiteSpace(storeroom))
                {                        
                    strError = ValidateStoreroom(storeroom, primaryKeyValue, primaryKeyName);                 
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
            return strError;
        }
        
        /// <summary>
        /// Runs its checks in order and stops at the first failure: the item number must be present
        /// without a leading space, then the storeroom must pass ValidateStoreroom, then the part
        /// must exist in that storeroom, then, if checkTransaction is set, a transaction must
        /// exist. A blank primary key or blank storeroom skips the later checks and returns an
        /// empty string. PartID is written only when the part lookup runs.
        /// </summary>
        public static string IsStoreRoomAndPartRecordValid(string itemNumber, string storeroom, string primaryKeyValue, string primaryKeyName, ref int PartID, bool checkTransaction = true)
        {
            string strError = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(primaryKeyValue))
                {
                    // A value with a leading space is rejected as missing even when it has other
                    // text, so " 123" fails here.
                    if (string.IsNullOrWhiteSpace(itemNumber) || itemNumber.StartsWith(" "))
                    {
                        // Physical-count records name a different part-number column in the
                        // message than the other record types, so the error points to the right
                        // field.
                        if(primaryKeyName.Equals("PCC_PHYCOUNT_PK"))
                        {
                            strError = string.Format(IntegrationStringResources.RequiredMessage, primaryKeyName, primaryKeyValue, IntegrationStringResources.PCC_PARTNUMBER);
                        }
                        else
                        {
                            strError = string.Format(IntegrationStringResources.RequiredMessage, primaryKeyName, primaryKeyValue, IntegrationStringResources.PX_PARTNUMBEROUT);
                        }

                        
                    }
                    else if (!string.IsNullOrWhiteSpace(storeroom))
                    {                        
                        strError = ValidateStoreroom(storeroom, primaryKeyValue, primaryKeyName);
                        if (string.IsNullOrWhiteSpace(strError))
                        {
                            strError = ValidatePartInStoreroom(itemNumber, storeroom, primaryKeyValue, primaryKeyName, ref PartID);
                            if (string.IsNullOrWhiteSpace(strError) && checkTransaction)
                            {
                                strError = CheckIsTransactionExist(itemNumber, storeroom, primaryKeyValue,primaryKeyName);
                            }
                        }                        
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
            return strError;
        }

        /// <summary>
        /// Queries inventory counts for one storeroom with the part number as both ends of the part
        /// range, and reads IsTransactionExists from the first result only. An empty result is
        /// treated like "no transaction", so both cases return the "cannot be adjusted" message.
        /// </summary>
        private static string CheckIsTransactionExist(string PartNumber, string Storeroom, string primaryKeyValue, string primaryKeyName)
        {
            string strError = string.Empty;
            bool IsTransactionExists=false;
            Part.PhysicalInventoryCriteria criteria = new Part.PhysicalInventoryCriteria(Storeroom, null, null, null, PartNumber, PartNumber, null, null, null, null, true, true, null);

            FASTER.BusinessInfo.Part.InventoryCountInfoList inventoryCounts = Part.InventoryCountInfoList.GetResultsInfoList(criteria);

            if (inventoryCounts != null && inventoryCounts.Count > 0)
            {
                IsTransactionExists = inventoryCounts[0].IsTransactionExists;
            }
            if (!IsTransactionExists)
            {
                strError = string.Format(IntegrationStringResources.InventoryCannotAdjusted, primaryKeyName, primaryKeyValue);
            }
            return strError;
        }

        /// <summary>
        /// Checks in order that the storeroom exists, where a StoreroomID of 0 means not found,
        /// that it is not obsolete, and that it is in the current user's storeroom list, compared
        /// case-insensitively. The first failing check decides the message, and an empty string
        /// means all checks passed.
        /// </summary>
        private static string ValidateStoreroom(string storeroom, string primaryKeyValue, string primaryKeyName)
        {
            string strError = string.Empty;            
            try
            {
                var storeRoomInfo = TLStoreroomInfo.GetInfo(storeroom, false);

                if (storeRoomInfo.StoreroomID == 0)
                {
                    strError = string.Format(IntegrationStringResources.StoreroomDoesNotExistMessage, primaryKeyName, primaryKeyValue, 
                        storeroom, IntegrationStringResources.StoreroomText);
                }
                else if (storeRoomInfo.IsObsolete)
                {
                    strError = string.Format(IntegrationStringResources.StoreroomIsObsoleteMessage, primaryKeyName, primaryKeyValue,
                        storeroom, IntegrationStringResources.StoreroomText);
                }
                else if (UserInfo.GetUserInfo(FASTER.Application.Common.Function.GetCurrentUserID(), false, false).UserStoreroomList.Where(
                            item => item.Storeroom.Equals(storeroom, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() == null)
                {
                    strError = string.Format(IntegrationStringResources.StoreroomNotAssociatedToUserMessage, primaryKeyName, primaryKeyValue,
                        storeroom, IntegrationStringResources.StoreroomText);
                }
            }             
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
            return strError;
        }

        /// <summary>
        /// Looks the part up by item number within the storeroom and always copies its PartID to
        /// the caller, including 0 when it is not found. That 0 is what triggers the error message.
        /// </summary>
        private static string ValidatePartInStoreroom(string itemNumber, string storeroom, string primaryKeyValue, string primaryKeyName, ref int PartID)
        {
            string strError=string.Empty;

            var partInfo = Part.PartInfo.GetInfo(itemNumber, storeroom, false);

            PartID = partInfo.PartID;

            if (PartID == 0)
            {
                // partInfo did not exists in storeroom
                strError = string.Format(IntegrationStringResources.ItemNumberNotInStoreroomMessage, primaryKeyName, primaryKeyValue, itemNumber, storeroom);
            }

            return strError;
        }

        /// <summary>
        /// Fails for null, empty or whitespace values and also for any value that starts with a
        /// space. The message names the record key and the missing field.
        /// </summary>
        public static bool ValidateRequiredField(string primaryKeyName, string primaryKeyValue, string keyName, string keyValue, ref string strError)
        {
            if(string.IsNullOrWhiteSpace(keyValue) || keyValue.StartsWith(" "))
            {
                strError = string.Format(IntegrationStringResources.RequiredMessage, primaryKeyName, primaryKeyValue, keyName);                
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Builds "yyyyMMdd HHmmss" text from two integers and parses it with the invariant
        /// culture. The time is left-padded to six digits, so 93015 becomes "093015", which is
        /// 09:30:15. With isIgnoreTime, the time becomes midnight. A date that is not exactly eight
        /// valid digits, or a negative time, makes it return false.
        /// </summary>
        public static bool ValdiateAndSetTransactionDateTime(int intDate, int intTime, out DateTime validDateTime, bool isIgnoreTime=false)
        {
            string strDate = intDate.ToString();

            string strTime;

            if (isIgnoreTime)
            {
                strTime = "000000";
            }
            else
            {
                strTime = intTime.ToString().PadLeft(6, '0');
            }
            
            string strDateTime = strDate + " " + strTime; // get date as string

            return DateTime.TryParseExact(strDateTime, "yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out validDateTime);            
        }

        /// <summary>
        /// decimal.TryParse here uses the current culture, so what counts as numeric text depends
        /// on the thread's culture settings.
        /// </summary>
        public static bool CheckNumeric(string primaryKeyName, string primaryKeyValue, string keyName, string keyValue, ref string strError)
        {
            // Non-numeric text returns false with the message; a null value counts as 0.
            if (keyValue == null || decimal.TryParse(keyValue, out _)){                
                return true;
            }
            else
            {
                strError = string.Format(IntegrationStringResources.NonNumericColumn, primaryKeyName, primaryKeyValue, keyName);                
                return false;
            }
        }

        /// <summary>
        /// Accepts the range 0 through Int32.MaxValue inclusive, so 0 passes, while -1 or
        /// 2147483648 fails with the out-of-range message.
        /// </summary>
        public static bool IsOrderNumberPositive(string primaryKeyName, string primaryKeyValue, string keyName, long keyValue, ref string strError)
        {
            if (keyValue < 0 || keyValue > Int32.MaxValue)
            {
                strError = string.Format(IntegrationStringResources.OutOfRangeInt32Message, primaryKeyName, primaryKeyValue, keyName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false with a message when the value is zero or negative and true when it is
        /// positive. For example, 0 and -2.5 fail while 0.01 passes.
        /// </summary>
        public static bool ValidateFieldLessThanOrEqualToZero(string primaryKeyName, string primaryKeyValue, string keyName, decimal keyValue, ref string strError)
        {            
                if (keyValue <= 0)
                {
                    strError = string.Format(IntegrationStringResources.QuantityLessThanOrEqualZeroMessage, primaryKeyName, primaryKeyValue, keyName);
                    return false;
                }
                return true;                        
        }

        /// <summary>
        /// Creates and saves an active vendor whose legal and business names are both vendorName,
        /// with a zero sublet markup. It is placed in the vendor category found by the resource
        /// name. The saved instance returned by Save replaces the local one, so the caller receives
        /// the object with its persisted values.
        /// </summary>
        public static Vendor AddVendor(string vendorCode, string vendorName, int countryID, string vendorState)
        {
            Vendor vendor = Vendor.NewVendor();

            if (vendor != null)
            {
                vendor.VendorCode = vendorCode;

                vendor.VendorName = vendorName;

                vendor.VendorBusinessName = vendorName;

                vendor.CountryID = countryID;

                vendor.VendorState = vendorState;

                vendor.VendorStatusID = (int)VendorStatus.Active;

                // If no category matches the resource text, the ID passed below comes from
                // whatever GetInfoByVendorCategory returns for a miss.
                TLVendorCategoryInfo VendorCategory = TLVendorCategoryInfo.GetInfoByVendorCategory(IntegrationStringResources.Inventory);

                vendor.CategoryList.AddVendorCatgoryItem(VendorCategory.VendorCategoryID);

                vendor.VendorDefaultSubletMarkup = decimal.Zero;

                vendor = vendor.Save();
            }

            return vendor;
        }

        /// <summary>
        /// Raises both the maximum purchase limit and the funded amount by the same amount, so a
        /// 100/80 account incremented by 20 becomes 120/100. A zero or negative increment does
        /// nothing and does not load the account.
        /// </summary>
        public static void IncrementPurchaseOrderAccountAmount(int purchaseOrderAccountID, decimal increment)
        {
            if (increment > 0)
            {
                PurchaseOrderAccount acc = PurchaseOrderAccount.Get(purchaseOrderAccountID, false);

                acc.MaxPurchaseLimit = acc.MaxPurchaseLimit + increment;

                acc.FundedAmount = acc.FundedAmount + increment;

                acc.Save();
            }
        }

        /// <summary>
        /// Creates a purchase order starting today and attaches a single non-default purchase order
        /// account funded and capped at orderTotal. The account is charged to the budget found from
        /// the integration's resource-named account and the configured budget year. The order and
        /// its attached account are persisted by the single Save call, and the saved instance is
        /// returned.
        /// </summary>
        public static VendorPurchaseOrder AddPurchaseOrder(int vendorID, string purchaseOrderNumber, DateTime dateExpire, string purchaseOrderDescription, decimal orderTotal)
        {
            VendorPurchaseOrder vendorPO = VendorPurchaseOrder.NewVendorPurchaseOrder();

            if (vendorPO != null)
            {
                vendorPO.VendorID = vendorID;
                
                vendorPO.PurchaseOrderNumber = purchaseOrderNumber;

                vendorPO.StartDate = DateTime.Now.Date;

                vendorPO.ExpirationDate = dateExpire;

                vendorPO.PurchaseOrderDesc = purchaseOrderDescription;

                PurchaseOrderAccount newPOAccount = PurchaseOrderAccount.NewPurchaseOrderAccount();
                newPOAccount.PurchaseOrderID = vendorPO.PurchaseOrderID;
                newPOAccount.IsDefault = false;
                newPOAccount.FundedAmount = orderTotal;
                newPOAccount.MaxPurchaseLimit = orderTotal;
                Accounting.AccountInfo acc = Accounting.AccountInfo.GetInfo(IntegrationStringResources.SAPInventorySync, false);
                TLBudgetYearInfo budgetYr = TLBudgetYearInfo.GetInfoByBudgetYear(Default.BudgetYear, false); // using 2999 as a default budget year for this account
                // The budget is found by account ID and budget-year ID, so both lookups above must
                // succeed for BudgetID to refer to the intended budget.
                Accounting.BudgetInfo budget = Accounting.BudgetInfo.GetInfo(acc.AccountID, budgetYr.BudgetYearID, false);
                newPOAccount.BudgetID = budget.BudgetID;                
                newPOAccount.IsObsolete = false;
                vendorPO.NewPurchaseOrderAccount = newPOAccount;                

                vendorPO = vendorPO.Save();
            }

            return vendorPO;
        }

        /// <summary>
        /// Creates an active stock part with the storeroom's default markup, then saves it, because
        /// the stock settings are fetched by the PartID that the save assigns. The reorder point
        /// and low level are both set to reOrder, the high level is set to maxLevel, and automatic
        /// ordering is turned off.
        /// </summary>
        public static FASTER.Business.Part.Part AddPart(string storeroom, string partNumber, string partDesc, int unitOfOrder, int unitOfIssue,
            int unitMultiplier, int partTypeID, string partCategory, string binLocation, decimal maxLevel, decimal reOrder)
        {
            var part = FASTER.Business.Part.Part.NewPart();

            if (part != null)
            {
                var storeroominfo = TLStoreroomInfo.GetInfo(storeroom, false);

                part.Markup = storeroominfo.DefaultMarkup;

                part.PartName = partDesc;

                part.PartNumber = partNumber;

                part.Storeroom = storeroom;

                part.PartTypeID = partTypeID;

                part.PartStockTypeID = Convert.ToInt32(PartStockType.Stock);

                part.UnitOfOrder = unitOfOrder;

                part.UnitOfIssue = unitOfIssue;

                part.UnitMultiplier = unitMultiplier;

                part.PartCategory = partCategory;

                part.BinLocation = binLocation;

                part.PartStatus = PartStatus.Active.ToString();

                // Save returns the persisted part, and its PartID is used by the stock-setting
                // lookup just below.
                part = part.Save();

                PartStockSetting ps = PartStockSetting.Get(part.PartID, false);

                ps.AutoOrder = false;

                ps.HighLevel = maxLevel;

                ps.ReorderPoint = reOrder;

                ps.LowLevel = reOrder;

                ps.Save();                
            }

            return part;
        }


        /// <summary>
        /// Saves only when the name differs ignoring case, so a change that only alters
        /// capitalization is not written.
        /// </summary>
        public static void UpdateVendor(Vendor vendor, string vendorName)
        {
            // only update name
            if (!vendor.VendorName.Equals(vendorName, StringComparison.OrdinalIgnoreCase))
            {
                vendor.VendorName = vendorName;

                vendor.Save();
            }
        }

        /// <summary>
        /// Overwrites the description and expiry date and returns the instance that Save returns,
        /// which callers should use in place of the one they passed in.
        /// </summary>
        public static VendorPurchaseOrder UpdateVendorPurchaseOrder(VendorPurchaseOrder vendorPurchaseOrder, string purchaseOrderDescription, DateTime dateExpire)
        {
            // update purchase order description

            vendorPurchaseOrder.PurchaseOrderDesc = purchaseOrderDescription;

            vendorPurchaseOrder.ExpirationDate = dateExpire;

            return vendorPurchaseOrder.Save();            
        }

        /// <summary>
        /// Updates category, name and bin location. When updateStockSetting is true, it first saves
        /// the stock levels, with the low level equal to the reorder point and auto-order off. The
        /// part identification save comes last and its result is returned, so a failure there
        /// happens after any stock change has already been saved.
        /// </summary>
        public static PartIdentification UpdatePart(PartIdentification partIdentification, string partCategory, string partDesc, string binLocation, decimal maxLevel, decimal reOrder, bool updateStockSetting = true)
        {
            partIdentification.PartCategory = partCategory;

            partIdentification.PartName = partDesc;

            partIdentification.BinLocation = binLocation;

            if (updateStockSetting)
            {
                PartStockSetting ps = PartStockSetting.Get(partIdentification.PartID, false);

                ps.AutoOrder = false;

                ps.HighLevel = maxLevel;

                ps.ReorderPoint = reOrder;

                ps.LowLevel = reOrder;

                ps.Save();
            }
            return partIdentification.Save();                        
        }

        /// <summary>
        /// A PartCategoryID of 0 from the lookup means the category is missing. The new category's
        /// description is the resource prefix followed by the category name.
        /// </summary>
        public static void AddMissingPartCategory(string partCategory)
        {
            // add category if not found
            if (TLPartCategoryInfo.GetInfo(partCategory, null, false).PartCategoryID == 0)
            {
                TLPartCategory newCategory = TLPartCategory.NewTLPartCategory();

                newCategory.PartCategory = partCategory;

                newCategory.PartCategoryDesc = IntegrationStringResources.SAP_Added_Category + partCategory;

                newCategory.Save();
            }
        }

        /// <summary>
        /// Records one column value against a reference record for this integration. Status starts
        /// as an empty string, and the object is created with Default.IntegrationName.
        /// </summary>
        public static void AddDataMap(int integrationID, string schemaName, string tableName, string columnName, string columnValue, string referenceRecord)
        {
            DataMap dataMap = DataMap.NewDataMap(Default.IntegrationName);

            dataMap.IntegrationID = integrationID;

            dataMap.TableSchema = schemaName;

            dataMap.TableName = tableName;

            dataMap.ColumnName = columnName;

            dataMap.ColumnValue = columnValue;
            
            dataMap.ReferenceRecord = referenceRecord;

            dataMap.Status = string.Empty;

            dataMap.Save();
        }

        /// <summary>
        /// In Csla, Delete only marks the object for deletion, and the following Save performs it,
        /// so both calls are needed.
        /// </summary>
        public static void DeleteDataMap(int dataMapID)
        {
            DataMap dataMap = DataMap.Get(dataMapID);

            dataMap.Delete();

            dataMap.Save();
        }

        /// <summary>
        /// Links the vendor's part number to an existing part as a non-obsolete vendor part and
        /// returns the saved instance.
        /// </summary>
        public static VendorPart AddVendorItem(int vendorID, string vendorPartNumber, int partID)
        {
            VendorPart vendorPart = VendorPart.NewVendorPart();

            vendorPart.PartID = partID;
            vendorPart.VendorID = vendorID;
            vendorPart.VendorPartNumber = vendorPartNumber;
            vendorPart.IsObsolete = false;
            
            return vendorPart.Save();
        }

        /// <summary>
        /// Repeats the same account, budget-year and budget lookup as AddPurchaseOrder, so it finds
        /// the purchase order account created there for this purchase order and budget.
        /// </summary>
        public static int GetIntegrationPurchaseOrderAccount(int purchaseOrderID)
        {
            Accounting.AccountInfo acc = Accounting.AccountInfo.GetInfo(IntegrationStringResources.SAPInventorySync, false);
            TLBudgetYearInfo budgetYr = TLBudgetYearInfo.GetInfoByBudgetYear(Default.BudgetYear, false); // using 2999 as a default budget year for this account
            Accounting.BudgetInfo budget = Accounting.BudgetInfo.GetInfo(acc.AccountID, budgetYr.BudgetYearID, false);
            return FASTER.BusinessInfo.Vendor.PurchaseOrderAccountInfo.GetInfoByPurchaseOrderID(purchaseOrderID, budget.BudgetID).PurchaseOrderAccountID;
        }
    }
}
