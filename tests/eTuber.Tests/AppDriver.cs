using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using eTuber.Configuration;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace eTuber.Tests
{
    /// <summary>
    /// Starts eTuber's main window the way Program.Main does, on fresh settings in a folder of its
    /// own, and drives its controls as a user would.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        private static bool _registered;

        public readonly string Folder;
        public MainForm Form;

        public AppDriver()
        {
            Folder = Path.Combine(Path.GetTempPath(), "etuber-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            if (!_registered)
            {
                ConfigurationUpdate.Register();
                ConfigurationUpgrade.Register();
                _registered = true;
            }
            ConfigManager.SettingsDirectory = Path.Combine(Folder, "settings");
            ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData").StdSavePath = Path.Combine(Folder, "data");
            ConfigManager.Save();
            Start();
            // The discoverer starts from the known-devices file; each test starts without one.
            File.Delete(KnownDevicesFile);
        }

        public string DataFolder
        {
            get { return Form.LoggerDataDirectory; }
        }

        public string KnownDevicesFile
        {
            get { return Form.MainDirectory.Replace('\\', '/') + "/" + LocalizationManager.GetString("KnownDevicesXmlName", Form.ResourceKey); }
        }

        /// <summary>
        /// Opens a new main window as Program.Main does.
        /// </summary>
        public void Start()
        {
            Form = new MainForm();
            SynchronizedInvoker.Target = Form;
            // A window closed before in this process ended the communication, as closing does.
            SynchronizedInvoker.ApplicationAbort = false;
            Form.DevComHandler.ApplicationAbort = false;
            Form.Show();
            Pump(200);
        }

        /// <summary>
        /// Closes the main window and opens it again on the stored settings.
        /// </summary>
        public void Restart()
        {
            Close();
            ConfigManager.SettingsDirectory = ConfigManager.SettingsDirectory;
            Start();
        }

        /// <summary>
        /// Closes the main window the way a user does and waits until it is gone.
        /// </summary>
        public void Close()
        {
            Form.Close();
            WaitFor(delegate { return Form.IsDisposed || !Form.Visible; }, 10000);
            StopCountdown();
        }

        public void Dispose()
        {
            StopCountdown();
            Form.Dispose();
            Pump(100);
        }

        /// <summary>
        /// A closed window's countdown would go on in this process (the program itself ends) and
        /// reset the shared control states of the next window.
        /// </summary>
        private void StopCountdown()
        {
            Field<System.Timers.Timer>(Form, "_measCountdownTimer").Stop();
        }

        /// <summary>
        /// The text and colour of the status box of the main window.
        /// </summary>
        public string Info
        {
            get { return Field<Label>(Field<object>(Form, "_crntState"), "_lblInfo").Text; }
        }

        public Color InfoColor
        {
            get { return Field<Label>(Field<object>(Form, "_crntState"), "_lblInfo").ForeColor; }
        }

        public string Text(string field)
        {
            return Field<Control>(Form, field).Text;
        }

        public void Click(string button)
        {
            Click(Form, button);
        }

        public static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>
        /// Runs the message loop for the given time.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the message loop until the condition holds; false after the time-out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Acts on the next form of type T that is shown (a modal dialog runs its own loop, so the
        /// action is started from a timer of that loop).
        /// </summary>
        public static void OnShown<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box with its first button and returns its text afterwards.
        /// </summary>
        public static Func<string> AnswerMessageBox()
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    text = string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)) + " " + Field<string>(box, "msgbox_text");
                    box.Controls.OfType<Button>().First().PerformClick();
                }
            };
            timer.Start();
            return delegate { return text; };
        }
    }
}
