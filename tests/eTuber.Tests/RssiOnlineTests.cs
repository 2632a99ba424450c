/*
 * Switches an iWrap logger and a Bluetooth logger through the main window's view pages and samples
 * the bar values those pages show. View clicks the View button with short pumps between the
 * clicks. Samples reaches by reflection into a control's bar chart and reads the first bar while
 * pumping the loop, so timers and incoming values keep running. Select reuses SelectLoggerTests'
 * list helpers and waits until the battery value has been read before any page is switched.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dorbevel.Controls;
using Xunit;

namespace eTuber.Tests
{
    /// <summary>
    /// The RSSI and online pages of iWrap loggers.
    /// </summary>
    public class RssiOnlineTests
    {
        [Fact]
        public void IWrapLoggerShowsChangingRssiAndFollowsOnlineValues()
        {
            using (AppDriver app = new AppDriver())
            {
                Select(app, "eTuber-iW-5150");
                HeadlessTabControl tabs = AppDriver.Field<HeadlessTabControl>(app.Form, "_tabCtrlMain");
                object rssi = AppDriver.Field<object>(app.Form, "_rssi");
                // Three View clicks from page 0 reach the RSSI page, page 3.
                View(app, 3);
                Assert.Equal(3, tabs.SelectedIndex);
                // 6000 ms gives 24 samples at 250 ms, and at least two of the values must differ.
                Assert.True(Samples(rssi, 6000).Distinct().Count() >= 2, "RSSI does not change");

                // Page 0 stops the requests: the bar keeps its last value.
                View(app, 2);
                // Two clicks from page 3 pass page 4 and wrap round to page 0.
                Assert.Equal(0, tabs.SelectedIndex);
                AppDriver.Pump(1500);
                // 2500 ms gives 10 samples, and all of them must be equal.
                Assert.Single(Samples(rssi, 2500).Distinct());

                // A measurement started from page 0 with online enabled (iWrap, the default) shows
                // page 4 and streams to it.
                // The dialog reads the device info first; Start is usable afterwards.
                AppDriver.OnShown<StartMeasurementForm>(delegate(StartMeasurementForm form)
                {
                    AppDriver.WaitFor(() => AppDriver.Field<Button>(form, "_btnStart").Enabled);
                    AppDriver.Click(form, "_btnStart");
                });
                app.Click("_btnStart");
                Assert.True(AppDriver.WaitFor(() => tabs.SelectedIndex == 4), app.Info);
                object online = AppDriver.Field<object>(app.Form, "_online");
                // With 0 ms, Samples pumps nothing and reads once; the wait ends when the online
                // bar is above 0.
                Assert.True(AppDriver.WaitFor(() => Samples(online, 0).Single() > 0), app.Info);
                List<float> values = Samples(online, 4000);
                // 4 s gives 16 samples, each above 0 and not all of them equal.
                Assert.True(values.Distinct().Count() >= 2 && values.All(v => v > 0), string.Join(" ", values));

                Assert.True(app.Form.IsMeasuring);
                app.Click("_btnStart");
                Assert.True(AppDriver.WaitFor(() => !app.Form.IsMeasuring), app.Info);
                // Stopping returns the view to page 0.
                Assert.Equal(0, tabs.SelectedIndex);
            }
        }

        [Fact]
        public void BluetoothLoggerViewNeverReachesRssiAndOnlinePages()
        {
            using (AppDriver app = new AppDriver())
            {
                Select(app, "eTuber-BT-0815");
                HeadlessTabControl tabs = AppDriver.Field<HeadlessTabControl>(app.Form, "_tabCtrlMain");
                List<int> pages = new List<int>();
                for (int click = 0; click < 4; click++)
                {
                    View(app, 1);
                    pages.Add(tabs.SelectedIndex);
                }
                // Single clicks run 1, 2, 0, 1, so the Bluetooth logger cycles over three pages
                // and skips pages 3 and 4.
                Assert.Equal(new[] { 1, 2, 0, 1 }, pages);
            }
        }

        private static void Select(AppDriver app, string name)
        {
            SelectLoggerTests.InLoggerList(app, list => SelectLoggerTests.Pick(list, name));
            // A battery value other than NaN shows that the device info has been read.
            Assert.True(AppDriver.WaitFor(() => AppDriver.Field<Button>(app.Form, "_btnView").Enabled && app.Form.CurrentlySelectedLogger != null
                && !float.IsNaN(AppDriver.Field<float>(AppDriver.Field<object>(app.Form, "_crntState"), "_currentBatteryState"))), app.Info);
            AppDriver.Pump(300);
        }

        private static void View(AppDriver app, int clicks)
        {
            for (int click = 0; click < clicks; click++)
            {
                app.Click("_btnView");
                AppDriver.Pump(50);
            }
        }

        /// <summary>
        /// The values the bar of an RSSI or online control showed, read every 250 ms (once for 0 ms).
        /// </summary>
        private static List<float> Samples(object control, int milliseconds)
        {
            IDictionary bars = AppDriver.Field<IDictionary>(AppDriver.Field<object>(control, "_barChart"), "_bars");
            List<float> values = new List<float>();
            int time = 0;
            do
            {
                // Math.Min keeps a 0 ms call to one read with no pump.
                AppDriver.Pump(System.Math.Min(milliseconds, 250));
                values.Add(AppDriver.Field<float>(bars[0], "Value"));
            }
            while ((time += 250) < milliseconds);
            return values;
        }
    }
}
