/*
 * Reads measurement series out of simulated loggers and checks what the read-out leaves behind:
 * the status box, the main window's table, the static results of DeviceDataManager and the files
 * in the data folder. ReadSeries arms a handler for the modal read dialog before clicking Read.
 * That handler waits for the listed series, asks the test for one and selects it, or closes the
 * dialog when given null. The first test measures first with MeasurementTests' helpers, so the
 * logger lists one series more.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbevel.Logger.Objects;
using Xunit;

namespace eTuber.Tests
{
    /// <summary>
    /// Reading a measurement series out of the logger.
    /// </summary>
    public class ReadOutTests
    {
        [Fact]
        public void ReadOutListsUpdatesAndReadsASeriesWithItsEvents()
        {
            using (AppDriver app = new AppDriver())
            {
                MeasurementTests.SelectLogger(app, "eTuber-BT-0815");
                int before = 0;
                // Returning null closes the dialog after counting, which gives the baseline for
                // the new series.
                ReadSeries(app, delegate(ListView list) { before = list.Items.Count; return null; });

                MeasurementTests.StartMeasurement(app, delegate(StartMeasurementForm f) { AppDriver.Field<TextBox>(f, "_txtBxThreshold").Text = "10"; });
                app.Click("_btnIteration");
                app.Click("_btnTimemarker");
                // The measurement runs on between the events and stops after about 3 s.
                AppDriver.Pump(1500);
                app.Click("_btnIteration");
                AppDriver.Pump(1500);
                app.Click("_btnStart");
                Assert.True(AppDriver.WaitFor(() => app.Info == "Measurement stopped."), app.Info);

                string[] names = null;
                ReadSeries(app, delegate(ListView list)
                {
                    // The measurement that just stopped adds one series to the list.
                    Assert.Equal(before + 1, list.Items.Count);
                    // Update lists the series anew; the wait lets the list refill and Select come
                    // back before the names are read.
                    AppDriver.Click(list.FindForm(), "_btnUpdate");
                    AppDriver.WaitFor(() => AppDriver.Field<Button>(list.FindForm(), "_btnSelect").Enabled && list.Items.Count > 0);
                    // The second column holds the series name.
                    names = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                    return list.SelectedItems[0];
                });
                Assert.Equal(before + 1, names.Length);
                Assert.Contains("Long run", names);

                MeasurementStatistics stats = DeviceDataManager.LatestStatistics[5];
                Assert.True(stats.CountOfMeasurements > 0);
                // The status shows the count and, to two decimals, the maximum and the mean from
                // the statistics the read-out produced, in green.
                Assert.Equal(string.Format("Measurements: {0}, maximum: {1:0.00}, mean: {2:0.00}", stats.CountOfMeasurements, stats.MaxMeasurement, stats.ArithmeticMean), app.Info);
                Assert.Equal(Color.Green, app.InfoColor);
                Assert.False(AppDriver.Field<ToolStripProgressBar>(app.Form, "_statusStripProgressBar").Visible);
                Assert.Equal(3, DeviceDataManager.LatestPeriodEvents.Count);
                Assert.Equal(1, DeviceDataManager.LatestSingleEvents.Count);
                // Each iteration adds its start and end row to the table, each time marker one row.
                DataGridView grid = AppDriver.Field<DataGridView>(AppDriver.Field<object>(app.Form, "_loggerTable"), "_dataGrid");
                // Two iterations and one time marker give 4 + 1 = 5 event rows, and the 7 holds 2
                // more.
                Assert.Equal((int)stats.CountOfMeasurements + 7, grid.Rows.Count);

                // The series file is the one not ending in _events.xml; its events file has the
                // same name with _events before .xml.
                string file = Directory.GetFiles(app.DataFolder, "eTuber-BT-0815_*.xml").Single(f => !f.EndsWith("_events.xml"));
                Assert.True(File.Exists(file.Replace(".xml", "_events.xml")));
                DataTable table;
                string logger, serie;
                DateTime timestamp, from, to;
                Dictionary<ushort, MeasurementStatistics> statistics;
                Dictionary<ushort, PeriodEvent> periods;
                Dictionary<ushort, SingleEvent> singles;
                // Reading the written file back with both event flags set must give the logger
                // name, the same row count and the same event counts as the read-out.
                Assert.True(new ETuberFile(string.Empty, file).ReadFile(out table, out logger, out serie, out timestamp, out statistics, true, out periods, true, out singles, out from, out to));
                Assert.Equal("eTuber-BT-0815", logger);
                Assert.Equal((int)stats.CountOfMeasurements, table.Rows.Count);
                Assert.Equal(3, periods.Count);
                Assert.Equal(1, singles.Count);
            }
        }

        [Fact]
        public void ReadIsAbortedByReadAndAnEmptySeriesWritesNoFile()
        {
            using (AppDriver app = new AppDriver())
            {
                MeasurementTests.SelectLogger(app, "eTuber-BT-0815");
                // wait is false so that the read can be interrupted while it runs.
                ReadSeries(app, delegate(ListView list) { return list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "Long run"); }, false);
                Assert.True(AppDriver.WaitFor(() => app.Info.StartsWith("Reading rows")), app.Info);
                // Clicking Read during a read-out aborts it.
                app.Click("_btnRead");
                Assert.True(AppDriver.WaitFor(() => !app.Form.IsReading, 5000));
                Assert.Equal("Read-out aborted.", app.Info);

                // A series with no data finishes with its own message, and neither read leaves an
                // xml file.
                ReadSeries(app, delegate(ListView list) { return list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "Idle crane"); });
                Assert.Equal("Read-out finished: the logger holds no data.", app.Info);
                Assert.Empty(Directory.GetFiles(app.DataFolder, "*.xml"));
            }
        }

        /// <summary>
        /// Opens the read dialog, waits for its list and reads the item chosen (none: closes the
        /// dialog); waits for the read-out's end unless told not to.
        /// </summary>
        private static void ReadSeries(AppDriver app, Func<ListView, ListViewItem> choose, bool wait = true)
        {
            AppDriver.OnShown<ReadMeasRowsForm>(delegate(ReadMeasRowsForm f)
            {
                ListView list = AppDriver.Field<ListView>(f, "_listViewRows");
                // The list fills after the dialog has read the logger, and choose sees it only
                // then.
                AppDriver.WaitFor(() => AppDriver.Field<Button>(f, "_btnSelect").Enabled && list.Items.Count > 0);
                ListViewItem item = choose(list);
                if (item == null)
                {
                    f.Close();
                    return;
                }
                item.Selected = true;
                AppDriver.Click(f, "_btnSelect");
            });
            app.Click("_btnRead");
            if (wait)
            {
                Assert.True(AppDriver.WaitFor(() => !app.Form.IsReading), app.Info);
            }
        }
    }
}
