/*
 * Subscribes to the process-wide RensarenLogs.logs error event and loads this assembly's dynamic
 * filters, where one of them is a duplicate. It then checks that exactly one error is logged and
 * that only one filter is kept. The handler is removed in finally because the logger outlives the
 * test.
 */
using System.Collections.Generic;
using Filters.Dynamique;
using logger;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Errors the parts log reach the subscribers of RensarenLogs.logs, as the client's log window subscribes.</summary>
    public class LoggerTests
    {
        [Fact]
        public void DuplicateDynamicFilterIsLoggedAsAnErrorWithItsCodeAndSkipped()
        {
            List<LogEntry> errors = new List<LogEntry>();
            LogMsgEventHandler handler = delegate(LogEntry entry) { errors.Add(entry); };
            RensarenLogs.logs.NewLogError += handler;
            try
            {
                FiltreDynamique filtre = new FiltreDynamique();
                // Loading the filters keeps the first one and rejects the duplicate. That is why
                // Assert.Single finds one logged error and one entry in List.
                filtre.AddAssembly(typeof(LoggerTests).Assembly, "TypeDynamique");

                LogEntry logged = Assert.Single(errors);
                Assert.Equal(LogType.Error, logged.lType);
                Assert.Equal("16777350", logged.ErrorNo);
                Assert.Contains("Cliniques par ville", logged.Message);
                Assert.Single(filtre.List);
                // GetGroupeExiste answers by group name: the kept filter's group is found and any
                // other name is not.
                Assert.True(filtre.GetGroupeExiste("Liste des cliniques"));
                Assert.False(filtre.GetGroupeExiste("Autre groupe"));
            }
            finally
            {
                RensarenLogs.logs.NewLogError -= handler;
            }
        }
    }
}
