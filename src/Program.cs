using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using eTuber.Configuration;

namespace eTuber
{
    /// <summary>
    /// Entry point of eTuber
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The upgrade handlers must be registered before the first section is read.
            ConfigurationUpdate.Register();
            ConfigurationUpgrade.Register();

            MainFormConfiguration configSection = ConfigManager.GetSection<MainFormConfiguration>("MainForm");
            if (configSection.Culture != null)
            {
                Thread.CurrentThread.CurrentUICulture = configSection.Culture;
            }

            // A locked file marks the running instance; a named Mutex would do on Windows, but
            // Mono does not share named mutexes between processes.
            FileStream instanceLock = null;
            if (configSection.SingleInstance)
            {
                try
                {
                    instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), "eTuber.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    instanceLock.Lock(0, 1);
                }
                catch (IOException)
                {
                    // another instance is running
                    return;
                }
            }

            Application.EnableVisualStyles();
            MainForm form = new MainForm();
            // Callbacks of the communication are run on the thread of the main form.
            SynchronizedInvoker.Target = form;
            Application.Run(form);
            GC.KeepAlive(instanceLock);
        }
    }
}
