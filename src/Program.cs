/*
 * Loads sections from a per-executable settings file, installs a message-box handler for unhandled
 * exceptions, and acts only when the first command-line argument names an existing file. A named
 * mutex lets one instance at a time show StarterForm for that file; any other instance passes its
 * file to StarterForm.DeleteWorkFile and exits.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using calrivex.TextHelper;
using System.Media;
using PrintReceiverStarter.Properties;

namespace PrintReceiverStarter
{
    static class Program
    {
        /// <summary>
        /// Section names passed to TextHelper.ReadIniFile; SECTIONINDEX values 0 to 4 index this
        /// array in the same order.
        /// </summary>
        internal static string[] SECTIONS = { "APPLICATION", "INFORMATION", "EXCEPTION", "WARNING", "QUESTION" };
        internal enum SECTIONINDEX
        {
            APPLICATION = 0,
            INFORMATION,
            EXCEPTION,
            WARINING,
            QUESTION
        };
        /// <summary>
        /// このアプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string exeName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            // Resolves to <startup folder>\settings\res\<exe name>.stg, e.g. Starter.exe reads
            // settings\res\Starter.stg.
            string settingsFile = Path.Combine(Application.StartupPath,
                Path.Combine(@"settings\res", exeName + ".stg"));
            TextHelper.ReadIniFile(settingsFile, SECTIONS);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(TopLevelErrorHandler);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.DoEvents();
            if (args == null) return;
            if (args.Length == 0) return;
            string file = args[0];
            if (!File.Exists(file)) return;

            using (Mutex mutex = new Mutex(false, Resources.MUTEX_APP_STATER))
            {
                // A zero timeout tests ownership without blocking; the mutex is released only
                // after the form's message loop ends.
                if (mutex.WaitOne(0, false))
                {
                    Application.Run(new StarterForm(file));
                    mutex.ReleaseMutex();
                }
                else
                {
                    try
                    {
                        Trace.WriteLine("started dot pattern printer.");
                        // Errors from deleting the file are swallowed, so a second instance exits
                        // quietly.
                        StarterForm.DeleteWorkFile(file);
                    }
                    catch
                    {

                    }

                }
                GC.KeepAlive(mutex);
            }

        }

        private static void TopLevelErrorHandler(
            object sender, UnhandledExceptionEventArgs args)
        {
            MessageBox.Show(((Exception)args.ExceptionObject).Message);

        }



    }
}
