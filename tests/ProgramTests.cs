using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using calrivex.TextHelper;
using PrintReceiverStarter.Properties;
using Xunit;

// Program, TextHelper and the current folder are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintReceiverStarter.Tests
{
    public class ProgramTests
    {
        private static void RunMain(params string[] args)
        {
            // Runs Main on the calling thread through the entry point of the assembly that holds
            // ConfigRegistry.
            typeof(ConfigRegistry).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void SecondStartDiscardsItsJobFile()
        {
            string job = Path.GetTempFileName();
            using (ManualResetEvent held = new ManualResetEvent(false))
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // Another thread must own the mutex. A Mutex is re-entrant, so Main on the owning
                // thread would still count as the first start.
                Thread owner = new Thread(() =>
                {
                    using (Mutex mutex = new Mutex(false, Resources.MUTEX_APP_STATER))
                    {
                        mutex.WaitOne();
                        held.Set();
                        done.WaitOne();
                        mutex.ReleaseMutex();
                    }
                });
                owner.Start();
                // Main must not run until the mutex is really held.
                held.WaitOne();
                RunMain(job);
                // Released only after Main has returned, so Main never sees it free.
                done.Set();
                owner.Join();
            }
            Assert.False(File.Exists(job));
        }

        [Fact]
        public void StartAfterReceiverWindowClosedIsFirstAgain()
        {
            string job = Path.GetTempFileName();
            using (Mutex later = new Mutex(false, Resources.MUTEX_APP_STATER))
            {
                Thread first = new Thread(() => RunMain(job));
                // Windows Forms needs a single-threaded apartment.
                first.SetApartmentState(ApartmentState.STA);
                first.Start();
                // Invoke needs a created handle, so wait for it, for up to ten seconds.
                Assert.True(SpinWait.SpinUntil(() => Application.OpenForms.Count == 1 && Application.OpenForms[0].IsHandleCreated, 10000));
                Form form = Application.OpenForms[0];
                // The form is closed on its own thread.
                form.Invoke(new Action(form.Close));
                first.Join();
                // This succeeds only if the first start released the mutex. An abandoned one would
                // throw instead.
                Assert.True(later.WaitOne(0, false));
                later.ReleaseMutex();
            }
            Assert.False(File.Exists(job));
        }

        [Fact]
        public void StartWithoutExistingJobFileExitsAtOnce()
        {
            string job = Path.GetTempFileName();
            // Neither no argument nor a missing file may touch the existing job file.
            RunMain();
            RunMain(job + ".missing");
            Assert.True(File.Exists(job));
            File.Delete(job);
        }

        [Fact]
        public void ReceiverWindowShowsSettingsTextsAndDiscardsJobOnClose()
        {
            string settings = Path.GetTempFileName();
            File.WriteAllLines(settings, new[] { "[APPLICATION]", "TITLE=Receiver", "[INFORMATION]", "MESSAGE=Job received" });
            string job = Path.GetTempFileName();
            TextHelper.ReadIniFile(settings, Program.SECTIONS);
            // Deleted before the form is built, which shows that the texts are held in memory.
            File.Delete(settings);
            using (StarterForm form = new StarterForm(job))
            {
                form.Show();
                Assert.Equal("Receiver", form.Text);
                Assert.Equal("Job received" + Environment.NewLine + job, form.Controls.OfType<Label>().Single().Text);
                // Closing raises FormClosed, which deletes the job file.
                form.Close();
            }
            Assert.False(File.Exists(job));
        }

        [Fact]
        public void ReadIniFileKeepsListedSectionsOnly()
        {
            string settings = Path.GetTempFileName();
            File.WriteAllLines(settings, new[] { "[APPLICATION]", "TITLE=Receiver", "[OTHER]", "TITLE=Other" });
            TextHelper.ReadIniFile(settings, new[] { "APPLICATION" });
            Assert.Equal("Receiver", TextHelper.GetText("APPLICATION", "TITLE"));
            Assert.Equal("", TextHelper.GetText("OTHER", "TITLE"));
            File.Delete(settings);
            // Reading a missing file clears the texts loaded before.
            TextHelper.ReadIniFile(settings, new[] { "APPLICATION" });
            Assert.Equal("", TextHelper.GetText("APPLICATION", "TITLE"));
        }
    }
}
