/*
 * Runs a measurement on simulated loggers from start to stop through the main window. Each test
 * opens an AppDriver on fresh settings, selects a logger with SelectLogger and starts with
 * StartMeasurement. Both helpers arm a Windows Forms timer before clicking the main window's
 * button, because the dialog that opens is modal and only that timer's ticks run inside its loop.
 * Results are read from the status text, button states, private fields reached by reflection and
 * the files in the driver's data folder. The resume test expects a simulated logger to keep
 * measuring from one driver to the next in the same process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using eTuber.Configuration;
using Xunit;

namespace eTuber.Tests
{
    /// <summary>
    /// Starting and stopping a measurement, iterations and time markers.
    /// </summary>
    public class MeasurementTests
    {
        [Fact]
        public void MeasurementStartsCountsDownMarksEventsAndStops()
        {
            using (AppDriver app = new AppDriver())
            {
                SelectLogger(app, "eTuber-COM-7007");
                string shown = null;
                StartMeasurement(app, delegate(StartMeasurementForm f)
                {
                    // Read before the threshold is changed, so the assert checks the dialog's
                    // defaults on fresh settings: duration 00:02:00 and threshold 20.
                    shown = AppDriver.Field<DateTimePicker>(f, "_pickerMeasDuration").Value.ToString("HH:mm:ss") + " " + AppDriver.Field<TextBox>(f, "_txtBxThreshold").Text;
                    AppDriver.Field<TextBox>(f, "_txtBxThreshold").Text = "25";
                });
                // The asserts sit in try so that the finally stops the measurement even when one
                // of them fails; Start stops a running measurement as well as starting one.
                try
                {
                    Assert.Equal("00:02:00 20", shown);
                    // The remaining time counts down from 2 minutes, so any text from 00:01:59 to
                    // 00:01:50 matches; this checks that the countdown ticks within its first
                    // seconds.
                    Assert.True(AppDriver.WaitFor(() => app.Info.StartsWith("Measurement running, remaining time 00:01:5"), 3000), app.Info);
                    // Each of these buttons is disabled while measuring; the button's name is the
                    // failure message.
                    foreach (string locked in new[] { "_btnSelect", "_btnRead", "_btnView", "_btnConfig", "_btnOpen" })
                    {
                        Assert.False(AppDriver.Field<Button>(app.Form, locked).Enabled, locked);
                    }
                    Assert.True(AppDriver.Field<Button>(app.Form, "_btnIteration").Visible && AppDriver.Field<Button>(app.Form, "_btnTimemarker").Visible);
                    // No online values for this logger type: the measurement stays on page 0.
                    Assert.Equal(0, AppDriver.Field<TabControl>(app.Form, "_tabCtrlMain").SelectedIndex);

                    // Two iterations and one time marker are logged; the captions are expected to
                    // end in 3 and 1 afterwards.
                    app.Click("_btnIteration");
                    app.Click("_btnIteration");
                    app.Click("_btnTimemarker");
                    Assert.EndsWith("3", app.Text("_btnIteration"));
                    Assert.EndsWith("1", app.Text("_btnTimemarker"));
                }
                finally
                {
                    app.Click("_btnStart");
                }
                Assert.True(AppDriver.WaitFor(() => app.Info == "Measurement stopped."), app.Info);
                // After the stop, neither the measuring flag nor the countdown flag may stay set,
                // Read is enabled again and the iteration button is hidden.
                Assert.False(app.Form.IsMeasuring || app.Form.RunMeasCountdown);
                Assert.True(AppDriver.Field<Button>(app.Form, "_btnRead").Enabled);
                Assert.False(AppDriver.Field<Button>(app.Form, "_btnIteration").Visible);

                // Single fails unless the fresh data folder holds exactly one events file for this
                // logger.
                string events = File.ReadAllText(Directory.GetFiles(app.DataFolder, "eTuber-COM-7007_*_events.xml").Single());
                // Each Type attribute is taken in file order, so the five events must appear in
                // the order they happened, with start and end around the clicks.
                Assert.Equal(new[] { "StartMeasurement", "Iteration", "Iteration", "TimeMarker", "EndMeasurement" },
                             System.Text.RegularExpressions.Regex.Matches(events, "Type=\"(\\w+)\"").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToArray());
            }
        }

        [Fact]
        public void SelectingARunningLoggerResumesTheCountdownAndStopEndsIt()
        {
            // A first program run starts a measurement and ends without stopping it, and its
            // driver is disposed while the simulated logger goes on measuring.
            using (AppDriver first = new AppDriver())
            {
                SelectLogger(first, "eTuber-COM-7007");
                // With a null set-up, the measurement starts with the dialog's defaults, that is 2
                // minutes.
                StartMeasurement(first, null);
                // The program ends without stopping the measurement (its countdown ends with it).
                AppDriver.Field<System.Timers.Timer>(first.Form, "_measCountdownTimer").Stop();
            }
            using (AppDriver app = new AppDriver())
            {
                SelectLogger(app, "eTuber-COM-7007");
                // Selecting the logger is expected to find its measurement running and to resume
                // the countdown from the logger's remaining time, which is still under 2 minutes.
                Assert.True(AppDriver.WaitFor(() => app.Form.IsMeasuring && app.Info.StartsWith("Measurement running, remaining time 00:01:5"), 3000), app.Info);
                Assert.False(AppDriver.Field<Button>(app.Form, "_btnSelect").Enabled);
                app.Click("_btnStart");
                Assert.True(AppDriver.WaitFor(() => app.Info == "Measurement stopped."), app.Info);
                Assert.False(app.Form.RunMeasCountdown);

                // Started elsewhere for 30 hours: whole days count as hours in the remaining time.
                Dorbevel.Logger.Communication.Devices.DeviceRegistry.Devices.Single(d => d.Name == "eTuber-COM-7007").StartMeasurement(TimeSpan.FromHours(30), "long run");
                SelectLogger(app, "eTuber-COM-7007");
                // 30 hours less a few seconds shows as 29:59:5x, not as a day count plus hours.
                Assert.True(AppDriver.WaitFor(() => app.Info.StartsWith("Measurement running, remaining time 29:59:5"), 3000), app.Info);
                app.Click("_btnStart");
                Assert.True(AppDriver.WaitFor(() => app.Info == "Measurement stopped."), app.Info);
            }
        }

        [Fact]
        public void WrongThresholdOrDurationIsFlaggedAndNothingIsSent()
        {
            using (AppDriver app = new AppDriver())
            {
                SelectLogger(app, "eTuber-COM-7007");
                // Three error texts are collected in order: after threshold 9, after duration
                // 16:40:01, and after both are set to the accepted 10 and 16:40:00.
                List<string> errors = new List<string>();
                bool stillOpen = false;
                // The dialog is handled here rather than through StartMeasurement, because it must
                // be closed without starting.
                AppDriver.OnShown<StartMeasurementForm>(delegate(StartMeasurementForm f)
                {
                    // Waits until the dialog has finished reading the logger and enables Start.
                    AppDriver.WaitFor(() => AppDriver.Field<Button>(f, "_btnStart").Enabled);
                    ErrorProvider provider = AppDriver.Field<ErrorProvider>(f, "_errorProvider");
                    TextBox threshold = AppDriver.Field<TextBox>(f, "_txtBxThreshold");
                    DateTimePicker duration = AppDriver.Field<DateTimePicker>(f, "_pickerMeasDuration");
                    threshold.Text = "9";
                    // ValidateChildren runs the validating handlers, so the error provider holds
                    // the threshold error before Start is clicked.
                    f.ValidateChildren();
                    AppDriver.Click(f, "_btnStart");
                    errors.Add(provider.GetError(threshold));
                    // Return in the comment box is refused as Start is.
                    AppDriver.Call(AppDriver.Field<TextBox>(f, "_txtBxComment"), "OnKeyDown", new KeyEventArgs(Keys.Return));
                    threshold.Text = "10";
                    // Only the time of day counts as the duration, as the HH:mm:ss of the first
                    // test reads it; 16:40:01 is one second over the accepted 16:40:00.
                    duration.Value = new DateTime(2000, 1, 1, 16, 40, 1);
                    // Return in the picker validates it first, as leaving it for Start does.
                    AppDriver.Call(duration, "OnKeyDown", new KeyEventArgs(Keys.Return));
                    errors.Add(provider.GetError(duration));
                    duration.Value = new DateTime(2000, 1, 1, 16, 40, 0);
                    f.ValidateChildren();
                    // Both texts are joined, so the result is empty only when neither control
                    // keeps an error.
                    errors.Add(provider.GetError(duration) + provider.GetError(threshold));
                    stillOpen = f.Visible;
                    f.Close();
                });
                // The click returns once the handler has closed the modal dialog, so the collected
                // results are complete here.
                app.Click("_btnStart");
                Assert.True(stillOpen);
                Assert.NotEmpty(errors[0]);
                Assert.NotEmpty(errors[1]);
                Assert.Empty(errors[2]);
                // Pumps for a while, so that a start that slipped through would show in
                // IsMeasuring and in the data folder, which must stay empty.
                AppDriver.Pump(300);
                Assert.False(app.Form.IsMeasuring);
                Assert.Empty(Directory.GetFiles(app.DataFolder));
            }
        }

        [Fact]
        public void ForcedDeleteAsksAndAWrongPasswordFailsTheStart()
        {
            using (AppDriver app = new AppDriver())
            {
                // Set before the selection; with this logger the dialog is expected to force the
                // delete, and this password is expected to be refused.
                ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData").DeletePassword = "wrong";
                SelectLogger(app, "eTuber-USB-3301");
                List<string> infos = new List<string>();
                Label info = AppDriver.Field<Label>(AppDriver.Field<object>(app.Form, "_crntState"), "_lblInfo");
                // Records every status text, because the password message is replaced by the
                // sequence's end before the asserts run.
                info.TextChanged += delegate { infos.Add(info.Text); };
                Func<string> question = null;
                bool forced = false;
                // waitForStart is false because this start fails and IsMeasuring does not come up.
                StartMeasurement(app, delegate(StartMeasurementForm f)
                {
                    forced = f.DeleteMode && AppDriver.Field<CheckBox>(f, "_chckBxDeleteData").Checked && AppDriver.Field<Label>(f, "_lblInfo").Visible;
                    // Armed from inside the dialog, so it catches the delete question shown after
                    // Start and answers it with the first button.
                    question = AppDriver.AnswerMessageBox();
                }, false);
                Assert.True(AppDriver.WaitFor(() => infos.Contains("Start sequence failed.")), string.Join(" | ", infos));
                Assert.True(forced);
                // The returned function gives null until the box has been seen, and Contains then
                // fails.
                Assert.Contains("Delete all data on the logger?", question());
                // The delete answer shows the password message; the sequence's end then replaces it.
                Assert.Contains("Deleting the logger data failed: invalid password.", infos);
                Assert.Equal("Start sequence failed.", app.Info);
                Assert.Equal(Color.Red, app.InfoColor);
                Assert.False(app.Form.IsMeasuring);
            }
        }

        /// <summary>
        /// Selects a logger in the Select dialog as a user does and waits until its data is read.
        /// </summary>
        internal static void SelectLogger(AppDriver app, string name)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                LoggerListForm form = Application.OpenForms.OfType<LoggerListForm>().FirstOrDefault(f => f.Visible);
                ListViewItem item = form == null ? null : AppDriver.Field<ListView>(form, "_listViewLoggers").Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == name);
                // Clicks Select once the logger is listed and Select is enabled; after the 15 s
                // deadline it clicks with nothing selected, and the assert below reports the name.
                if ((item != null && AppDriver.Field<Button>(form, "_btnSelect").Enabled) || (form != null && DateTime.Now > end))
                {
                    timer.Stop();
                    timer.Dispose();
                    if (item != null)
                    {
                        item.Selected = true;
                    }
                    AppDriver.Click(form, "_btnSelect");
                }
            };
            timer.Start();
            // Once this click opens the list dialog, the timer above acts inside that dialog's own
            // loop.
            app.Click("_btnSelect");
            // A selection that resumes a running measurement keeps the selecting state (OUTSel is skipped).
            Assert.True(AppDriver.WaitFor(() => (!app.Form.IsSelectingALogger || app.Form.IsMeasuring) && app.Form.CurrentlySelectedLogger != null && app.Form.CurrentlySelectedLogger.DeviceName == name), "select " + name);
        }

        /// <summary>
        /// Opens the start dialog, lets it read the logger, sets it up and clicks its Start.
        /// </summary>
        internal static void StartMeasurement(AppDriver app, Action<StartMeasurementForm> setUp, bool waitForStart = true)
        {
            // Armed before the click, so it acts inside the start dialog's loop; the set-up runs
            // only after Start has been enabled.
            AppDriver.OnShown<StartMeasurementForm>(delegate(StartMeasurementForm f)
            {
                AppDriver.WaitFor(() => AppDriver.Field<Button>(f, "_btnStart").Enabled);
                if (setUp != null)
                {
                    setUp(f);
                }
                AppDriver.Click(f, "_btnStart");
            });
            app.Click("_btnStart");
            // Callers that expect the start to fail pass false, because IsMeasuring would not come
            // up.
            if (waitForStart)
            {
                Assert.True(AppDriver.WaitFor(() => app.Form.IsMeasuring), app.Info);
            }
        }
    }
}
