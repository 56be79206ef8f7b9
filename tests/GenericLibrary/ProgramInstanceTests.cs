using System;
using System.Threading;
using com.Lorvabex.GenericLibrary.Tools;
using Xunit;

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// Each start of the program runs in an app domain of its own: its own statics and remoting
    /// channels, one channel port for all, and (as under Mono, where the named mutex is per
    /// process) a mutex that never tells the starts apart, since all run on one thread.
    /// </summary>
    public class ProgramInstanceTests
    {
        private static readonly string[] Arguments = { "ECUDatalog", "/tmp/log.csv" };

        /// <summary>As Program.Main: the first start listens, a later one sends its arguments.</summary>
        private static void Start()
        {
            bool first = ProgramInstance.IsFirstInstance();
            AppDomain.CurrentDomain.SetData("first", first);
            if (first)
                ProgramInstance.Receiver += args => AppDomain.CurrentDomain.SetData("received", args);
            else
                ProgramInstance.Send(Arguments);
        }

        /// <summary>A first start whose window closes: Program.Main ends with Cleanup.</summary>
        private static void StartAndClose()
        {
            Start();
            ProgramInstance.Cleanup();
        }

        /// <summary>Runs the starts in turn on one new thread, failing if one hangs.</summary>
        private static AppDomain[] Run(params CrossAppDomainDelegate[] starts)
        {
            AppDomain[] domains = new AppDomain[starts.Length];
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    for (int i = 0; i < starts.Length; i++)
                    {
                        domains[i] = AppDomain.CreateDomain("start " + i, null, AppDomain.CurrentDomain.SetupInformation);
                        domains[i].DoCallBack(starts[i]);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(20000), "a start hangs");
            Assert.Null(error);
            return domains;
        }

        [Fact]
        public void LaterStartHandsItsArgumentsToTheFirst()
        {
            AppDomain[] domains = Run(Start, Start);
            Assert.Equal(true, domains[0].GetData("first"));
            Assert.Equal(false, domains[1].GetData("first"));
            Assert.Equal(Arguments, (string[])domains[0].GetData("received"));
            domains[0].DoCallBack(ProgramInstance.Cleanup);
        }

        [Fact]
        public void StartAfterCleanupIsFirst()
        {
            AppDomain[] domains = Run(StartAndClose, Start);
            Assert.Equal(true, domains[1].GetData("first"));
            domains[1].DoCallBack(ProgramInstance.Cleanup);
        }
    }
}
