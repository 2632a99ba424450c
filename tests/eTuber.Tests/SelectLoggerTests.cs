using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using eTuber.Configuration;
using Xunit;

namespace eTuber.Tests
{
    /// <summary>
    /// Selecting a logger (discovery, iWrap port search, pairing, device info).
    /// </summary>
    public class SelectLoggerTests
    {
        [Fact]
        public void SelectPairedLoggerShowsNameBatteryAndStorage()
        {
            using (AppDriver app = new AppDriver())
            {
                // Fresh settings have no iWrap port: the port search runs first, stores COM3 and the
                // first search already lists the iWrap logger.
                bool portSearchShown = false;
                AppDriver.OnShown<Dorbevel.Control.ProgressForm>(delegate { portSearchShown = true; });
                InLoggerList(app, delegate(LoggerListForm list)
                {
                    ListView view = AppDriver.Field<ListView>(list, "_listViewLoggers");
                    Assert.Equal(new[] { "eTuber-BT-0666", "eTuber-BT-0815", "eTuber-BT-4711", "eTuber-COM-7007", "eTuber-USB-3301", "eTuber-iW-5150" },
                        view.Items.Cast<ListViewItem>().Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
                    // Icon per type and connectivity (not checked by the fast search: 1 * 5 + type).
                    Assert.Equal(5 + 3, view.Items["eTuber-iW-5150"].ImageIndex);
                    Assert.Equal(5 + 2, view.Items["eTuber-USB-3301"].ImageIndex);
                    Assert.Equal(5 + 0, view.Items["eTuber-BT-0815"].ImageIndex);
                    Pick(list, "eTuber-BT-0815");
                });
                Assert.True(portSearchShown);
                Assert.Equal("COM3", ConfigManager.GetSection<iWrapConfiguration>("iWrap").ComPort);
                Assert.Contains("eTuber-iW-5150", File.ReadAllText(app.KnownDevicesFile));

                Assert.True(AppDriver.WaitFor(() => Battery(app) == 87f), "battery");
                Assert.Contains("eTuber-BT-0815", app.Form.Text);
                Assert.Equal("eTuber-BT-0815", app.Text("_grpBoxStatus"));
                Assert.Contains("87", AppDriver.Field<Label>(AppDriver.Field<object>(app.Form, "_crntState"), "_lblBattery").Text);
                Assert.True(AppDriver.WaitFor(() => AppDriver.Field<Button>(app.Form, "_btnStart").Enabled && AppDriver.Field<Button>(app.Form, "_btnRead").Enabled));
                Assert.True(AppDriver.Field<float>(AppDriver.Field<object>(app.Form, "_crntState"), "_currentStorageState") > 0);
            }
        }

        [Fact]
        public void UpdateFindsBluetoothLoggerTheRadioDoesNotRemember()
        {
            using (AppDriver app = new AppDriver())
            {
                InLoggerList(app, delegate(LoggerListForm list)
                {
                    ListView view = AppDriver.Field<ListView>(list, "_listViewLoggers");
                    Assert.False(view.Items.ContainsKey("eTuber-BT-2222"));

                    AppDriver.Click(list, "_btnUpdate");
                    WaitForSearch(app);
                    // Update checks each connection: 2 * 5 + type when it answers, 0 * 5 + type when not.
                    Assert.True(view.Items.ContainsKey("eTuber-BT-2222"));
                    Assert.Equal(10, view.Items["eTuber-BT-2222"].ImageIndex);
                    Assert.Equal(0, view.Items["eTuber-BT-0666"].ImageIndex);
                });
                Assert.Contains("eTuber-BT-2222", File.ReadAllText(app.KnownDevicesFile));

                // The next opening reads the known-devices file first.
                InLoggerList(app, list => Assert.True(AppDriver.Field<ListView>(list, "_listViewLoggers").Items.ContainsKey("eTuber-BT-2222")));
            }
        }

        [Fact]
        public void UnpairedLoggerAsksForPinAndPairsWithTheRightOne()
        {
            using (AppDriver app = new AppDriver())
            {
                string error = string.Format(LocalizationManager.GetString("CommPairingError", app.Form.ResourceKey), "eTuber-BT-4711");
                EnterPin("0000");
                InLoggerList(app, list => Pick(list, "eTuber-BT-4711"));
                Assert.True(AppDriver.WaitFor(() => app.Info == error), app.Info);
                Assert.Equal(Color.Red, app.InfoColor);

                EnterPin("4711");
                InLoggerList(app, list => Pick(list, "eTuber-BT-4711"));
                Assert.True(AppDriver.WaitFor(() => Battery(app) == 64f), app.Info);
            }
        }

        [Fact]
        public void LoggerThatDoesNotAnswerEndsInSelectionError()
        {
            using (AppDriver app = new AppDriver())
            {
                string error = LocalizationManager.GetString("LoggerSelectionSequenceError", app.Form.ResourceKey);
                InLoggerList(app, list => Pick(list, "eTuber-BT-0666"));
                Assert.True(AppDriver.WaitFor(() => app.Info == error, 30000), app.Info);
                Assert.Equal(Color.Red, app.InfoColor);
                Assert.Null(app.Form.CurrentlySelectedLogger);
            }
        }

        [Fact]
        public void PortSearchThatEndsAtOnceClosesItsDialog()
        {
            // A PC without serial ports: the search for the iWrap module ends before its dialog shows.
            string devices = Path.Combine(Path.GetTempPath(), "etuber-tests", "no-serial-ports.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(devices));
            File.WriteAllText(devices, "<Devices><Radio name=\"SimRadio-A (primary)\" primary=\"true\" /><Logger name=\"eTuber-BT-0815\" serial=\"0815\" comm=\"Bluetooth\" address=\"00:07:80:4A:08:15\" paired=\"true\" remembered=\"true\" answering=\"true\" /></Devices>");
            UseDevices(devices);
            try
            {
                using (AppDriver app = new AppDriver())
                using (Timer watcher = new Timer())
                {
                    // The dialog is closed here if it is still open after 5 s; the list once it shows the
                    // logger, or after 20 s.
                    bool leftOpen = false;
                    bool listed = false;
                    DateTime end = DateTime.Now.AddSeconds(5);
                    watcher.Interval = 100;
                    watcher.Tick += delegate
                    {
                        Form dialog = Application.OpenForms.OfType<Dorbevel.Control.ProgressForm>().FirstOrDefault(f => f.Visible);
                        LoggerListForm list = Application.OpenForms.OfType<LoggerListForm>().FirstOrDefault(f => f.Visible);
                        if ((dialog != null) && (DateTime.Now > end))
                        {
                            leftOpen = true;
                            dialog.Close();
                        }
                        else if ((dialog == null) && (list != null)
                                 && ((listed = AppDriver.Field<ListView>(list, "_listViewLoggers").Items.ContainsKey("eTuber-BT-0815")) || (DateTime.Now > end.AddSeconds(15))))
                        {
                            watcher.Stop();
                            list.Close();
                        }
                    };
                    watcher.Start();
                    app.Click("_btnSelect");
                    Assert.False(leftOpen);
                    Assert.True(listed);
                }
            }
            finally
            {
                UseDevices(null);
            }
        }

        /// <summary>
        /// Lets the simulated devices be read anew from that file (null: the default one). They are
        /// read here at once, so a search started later does not spend its time reading them.
        /// </summary>
        private static void UseDevices(string file)
        {
            Environment.SetEnvironmentVariable("ETUBER_DEVICES", file);
            typeof(Dorbevel.Logger.Communication.Devices.DeviceRegistry).GetField("_devices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Assert.NotNull(Dorbevel.Logger.Communication.Devices.DeviceRegistry.SerialPorts);
        }

        /// <summary>
        /// Opens the logger list with Select, waits for its search and runs the action on it; the
        /// list is closed afterwards when the action left it open. A failure inside is rethrown here.
        /// </summary>
        internal static void InLoggerList(AppDriver app, Action<LoggerListForm> action)
        {
            ExceptionDispatchInfo failure = null;
            AppDriver.OnShown<LoggerListForm>(delegate(LoggerListForm list)
            {
                try
                {
                    WaitForSearch(app);
                    action(list);
                }
                catch (Exception ex)
                {
                    failure = ExceptionDispatchInfo.Capture(ex);
                }
                if (list.Visible)
                {
                    list.Close();
                }
            });
            app.Click("_btnSelect");
            if (failure != null)
            {
                failure.Throw();
            }
        }

        /// <summary>
        /// Selects the logger of that name in the list and clicks the list's Select button.
        /// </summary>
        internal static void Pick(LoggerListForm list, string name)
        {
            AppDriver.Field<ListView>(list, "_listViewLoggers").Items[name].Selected = true;
            AppDriver.Click(list, "_btnSelect");
        }

        private static void WaitForSearch(AppDriver app)
        {
            string finished = LocalizationManager.GetString("DiscoveryFinished", app.Form.ResourceKey);
            Assert.True(AppDriver.WaitFor(() => app.Info == finished), app.Info);
            AppDriver.Pump(300);
        }

        private static void EnterPin(string pin)
        {
            AppDriver.OnShown<PairingForm>(delegate(PairingForm form)
            {
                AppDriver.Field<TextBox>(form, "_txtBxPin").Text = pin;
                AppDriver.Click(form, "_btnOk");
            });
        }

        private static float Battery(AppDriver app)
        {
            return AppDriver.Field<float>(AppDriver.Field<object>(app.Form, "_crntState"), "_currentBatteryState");
        }
    }
}
