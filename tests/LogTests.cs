/*
 * Tests the log writers and the handler that turns a failed CSLA save into an exception. A private
 * rule that returns a fixed description is added to a fresh execution history, so Save throws a
 * ValidationException whose broken rules are known. FailedSave returns both the object and that
 * exception for the handler to use. The tests then check the message, inner exception and business
 * object of what the handler throws, and which log and history rows the store holds.
 */
using System;
using System.Linq;
using System.Text;

using FASTER.Application.Common;
using FASTER.Business.Integration;
using Xunit;

namespace SAP.Inventory.Application.Tests
{
    /// <summary>
    /// The run log and execution history, and the exceptions for a failed save.
    /// </summary>
    public class LogTests : HostTest
    {
        /// <summary>
        /// A rule that is always broken with the given description.
        /// </summary>
        private class BrokenDescriptionRule : Csla.Rules.BusinessRule
        {
            private readonly string description;

            /// <summary>
            /// Binds the rule to the history's IntegrationID property, so it runs against that
            /// object when it is saved.
            /// </summary>
            public BrokenDescriptionRule(string description)
                : base(IntegrationExecutionHist.IntegrationIDProperty)
            {
                this.description = description;
            }

            public override string Execute(object value)
            {
                return description;
            }
        }

        /// <summary>
        /// An unsaved execution history whose save under a rule set broke the given rules.
        /// </summary>
        private static IntegrationExecutionHist FailedSave(out Csla.Rules.ValidationException exception, params string[] descriptions)
        {
            // The same "Test" text is passed on creation, when adding the rules and on Save, so
            // the added rules take part in that save.
            IntegrationExecutionHist hist = IntegrationExecutionHist.NewIntegrationExecutionHist("Test");
            foreach (string description in descriptions)
            {
                hist.AddCustomBusinessRule("Test", new BrokenDescriptionRule(description));
            }

            // Save must throw here, so the test fails at this point if the added rules were not
            // broken.
            exception = Assert.Throws<Csla.Rules.ValidationException>(() => hist.Save("Test"));
            return hist;
        }

        [Fact]
        public void WriteStartLogAndIntegrationLog_StoreHistoryAndLogRows()
        {
            // The start log writes one history row with the started status and one log row with an
            // empty source, which is why the first expected message starts with a hyphen.
            Function.WriteStartLog(IntegrationID, Default.IntegrationName, "2.1");
            Function.WriteIntegrationLog(IntegrationID, IntegrationLogLevel.Error, IntegrationLogMessageType.Error, "Done", "Inventory Sync", "<payload/>");

            IntegrationExecutionHist hist = Assert.Single(Store.Rows<IntegrationExecutionHist>());
            Assert.Equal(IntegrationID, hist.IntegrationID);
            Assert.Equal((int)IntegrationExecutionStatus.Started, hist.IntegrationExecutionStatusID);
            Assert.Equal(new[]
            {
                "-" + string.Format(IntegrationStringResources.IntegrationStartedMessage, Environment.MachineName, Default.IntegrationName, "2.1"),
                "Inventory Sync-Done"
            }, LogMessages());
            // Index 1 is the row written by WriteIntegrationLog, which follows the start message.
            IntegrationLog log = Store.Rows<IntegrationLog>()[1];
            Assert.Equal(IntegrationID, log.IntegrationID);
            Assert.Equal((int)IntegrationLogLevel.Error, log.IntegrationLogLevelID);
            Assert.Equal((int)IntegrationLogMessageType.Error, log.IntegrationLogMessageTypeID);
            Assert.Equal("<payload/>", log.TransactionData);
        }

        [Fact]
        public void WriteIntegrationLogAndExecutionHistory_FailedSaves_StoreNothingAndReachTheLogger()
        {
            // Both calls run while logger output is captured. Neither throws to the test, even
            // though both saves fail.
            string output = LoggerOutput(() =>
            {
                // A null integration ID here, and the unknown ID 99 below, each make the save
                // fail. The failure is reported only through the logger, and no row is stored.
                Function.WriteIntegrationLog(null, IntegrationLogLevel.Info, IntegrationLogMessageType.Info, "Done", "Inventory Sync");
                Function.WriteExecutionHistory(99, IntegrationExecutionStatus.Started);
            });

            Assert.Empty(Store.Rows<IntegrationLog>());
            Assert.Empty(Store.Rows<IntegrationExecutionHist>());
            Assert.Contains("InvalidOperationException", output);
            Assert.Contains("Integration ID 99 does not exist.", output);
        }

        [Fact]
        public void AddBusinessValidationToStringBuilder_BrokenRules_ThrowDataPortalExceptionWithMessages()
        {
            // Two broken rules, one without a closing period and one with, show how the messages
            // are joined.
            IntegrationExecutionHist hist = FailedSave(out Csla.Rules.ValidationException exception, "Name required", "Code too long.");
            StringBuilder errorMessages = new StringBuilder("Vendor V1:");
            object current = new object();

            var thrown = Assert.Throws<Csla.DataPortalException>(() =>
                Function.AddBusinessValidationToStringBuilder(hist, exception, errorMessages, IntegrationID, current, "Inventory Sync"));

            // Each rule text is appended after a space, with a period added only where it is
            // missing: "Vendor V1:" + " Name required." + " Code too long.".
            Assert.Equal("Vendor V1: Name required. Code too long.", thrown.Message);
            Assert.Same(exception, thrown.InnerException);
            Assert.Same(current, thrown.BusinessObject);
            // Broken rules are raised as an exception rather than logged.
            Assert.Empty(LogMessages());
        }

        [Fact]
        public void AddBusinessValidationToStringBuilder_FasterCacheRule_ThrowsItAlone()
        {
            // When the cache rule is among the broken rules, its text alone is thrown as a plain
            // Exception and the other rule's text is dropped.
            IntegrationExecutionHist hist = FailedSave(out Csla.Rules.ValidationException exception, "Name required", "Only one primary key can be added for a fastercache operation");

            var thrown = Assert.Throws<Exception>(() =>
                Function.AddBusinessValidationToStringBuilder(hist, exception, new StringBuilder(), IntegrationID, hist, "Inventory Sync"));

            Assert.Equal("Only one primary key can be added for a fastercache operation", thrown.Message);
        }

        [Fact]
        public void AddBusinessValidationToStringBuilder_NoBrokenRules_LogsAndRethrows()
        {
            // This exception is not tied to any broken rule on the object passed to the handler.
            var exception = new Csla.Rules.ValidationException("Constraint violated");

            var thrown = Assert.Throws<Csla.Rules.ValidationException>(() =>
                Function.AddBusinessValidationToStringBuilder(IntegrationExecutionHist.NewIntegrationExecutionHist("Test"), exception, new StringBuilder(), IntegrationID, null, "Inventory Sync"));

            Assert.Same(exception, thrown);
            // With no broken rules, the exception text is logged at error level under the given
            // source, and the same exception instance is rethrown.
            Assert.Equal(new[] { "Inventory Sync-Constraint violated" }, LogMessages());
            Assert.Equal((int)IntegrationLogLevel.Error, Store.Rows<IntegrationLog>().Single().IntegrationLogLevelID);
        }
    }
}
