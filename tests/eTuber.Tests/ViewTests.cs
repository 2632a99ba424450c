/*
 * Tests opening files and the graph, statistics and table views. HandMadeFile builds a DataTable
 * with CSVConverter.CreateTable, adds statistics, one iteration and one marker, and writes it with
 * ETuberFile.CreateFile into the driver's folder. Open loads a file by clicking _btnOpen, while
 * AnswerFileDialog fills in the file dialog that appears. Views are reached as private fields
 * through AppDriver.Field. CSV files saved from the graph or the table are opened again, and the
 * reloaded points or rows are compared with what was visible or selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbevel.Controls;
using Dorbevel.Logger.Communication;
using Dorbevel.Logger.Objects;
using eTuber.Configuration.Controls;
using Xunit;
using ZedGraph;

namespace eTuber.Tests
{
    /// <summary>
    /// Opening files and the graph, table and statistics views, on a hand-made
    /// eTuber file with two channels, an iteration and a time marker.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// Base time of the hand-made file. Its rows lie at Start plus 0, 10, 20 and 30 s, so the
        /// full x range spans 30 s.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 5, 3, 10, 0, 0);

        [Fact]
        public void OpenShowsTheFileInCaptionGraphAndTable()
        {
            using (AppDriver app = new AppDriver())
            {
                Open(app, HandMadeFile(app));

                Assert.Contains("Hand-made", app.Form.Text);
                // Green means a successful open of an eTuber file; a failed open shows red and a
                // CSV open black.
                Assert.Equal(Color.Green, app.InfoColor);
                GraphPane pane = Graph(app).GraphPane;
                Assert.Equal(new[] { "Load", "Force" }, pane.CurveList.Select(c => c.Label.Text));
                Assert.Equal(new double[] { 5, 10, 15, 35 }, Points(pane.CurveList[0]).Select(p => p.Y));
                Assert.Single(pane.GraphObjList.OfType<BoxObj>());
                Assert.Single(pane.GraphObjList.OfType<ArrowObj>());

                // Data rows (3) with the iteration start (1), the time marker (2) and the
                // iteration end (0) between them; the rows of the iteration are tinted.
                DataGridView grid = Grid(app);
                // Two clicks on _btnView go from the graph through the statistics to the table
                // tab.
                app.Click("_btnView");
                app.Click("_btnView");
                Assert.Equal("Measurement data", AppDriver.Field<Control>(AppDriver.Field<object>(app.Form, "_loggerTable"), "_lblTableTitle").Text);
                // Data rows lie at 0, 10, 20 and 30 s. The iteration start (5 s), the marker (15
                // s) and the iteration end (25 s) fall between them, which gives 3,1,3,2,3,0,3.
                Assert.Equal(new[] { 3, 1, 3, 2, 3, 0, 3 }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataGridViewTextAndImageCell)r.Cells[0]).ImageIndex));
                // Row 0 (0 s) lies before the iteration and stays white. Row 2 is the data row at
                // 10 s, inside the iteration, so it is tinted.
                Assert.Equal(Color.White, grid.Rows[0].Cells[4].Style.BackColor);
                Assert.NotEqual(Color.White, grid.Rows[2].Cells[4].Style.BackColor);
            }
        }

        [Fact]
        public void OpenOfAFileThatIsNoETuberFileShowsTheRedErrorAndKeepsTheData()
        {
            using (AppDriver app = new AppDriver())
            {
                Open(app, HandMadeFile(app));
                // The name ends in .xml but the content is plain text, so loading it as an eTuber
                // file fails.
                string notes = Path.Combine(app.Folder, "notes.xml");
                File.WriteAllText(notes, "some notes, renamed from .txt");

                Open(app, notes);

                Assert.Equal(Color.Red, app.InfoColor);
                Assert.Contains("could not be loaded", app.Info);
                // The caption and both curves of the earlier file remain, so a failed open leaves
                // the loaded data in place.
                Assert.Contains("Hand-made", app.Form.Text);
                Assert.Equal(2, Graph(app).GraphPane.CurveList.Count);
            }
        }

        [Fact]
        public void GraphZoomsHidesAChannelAndSavesTheVisibleRowsAsCsvThatOpenShowsAgain()
        {
            using (AppDriver app = new AppDriver())
            {
                Open(app, HandMadeFile(app));
                ZedGraphControl graph = Graph(app);
                LoggerGraphicCtrl view = AppDriver.Field<LoggerGraphicCtrl>(app.Form, "_loggerGraphic");
                // x is the pane's own Scale object, so Min and Max are read again after each
                // click.
                Scale x = graph.GraphPane.XAxis.Scale;
                double fullWidth = x.Max - x.Min;
                AppDriver.Field<ToolStripButton>(view, "_toolStripBtnZoomIn").PerformClick();
                Assert.True(x.Max - x.Min < fullWidth * 0.9);
                AppDriver.Field<ToolStripButton>(view, "_toolStripBtnZoomOut").PerformClick();
                Assert.True(x.Max - x.Min > fullWidth * 0.9);
                AppDriver.Field<ToolStripButton>(view, "_toolStripBtnRestoreScale").PerformClick();
                // Absolute x values are OLE Automation dates, so the restored range must cover
                // Start through Start plus 30 s in that unit.
                Assert.True((x.Min <= Start.ToOADate()) && (x.Max >= Start.AddSeconds(30).ToOADate()));

                // Clicking a channel's name in the context menu hides that curve.
                ClickGraphMenu(graph, "Force");
                Assert.False(graph.GraphPane.CurveList["Force"].IsVisible);
                Assert.True(graph.GraphPane.CurveList["Load"].IsVisible);

                // The points are captured before saving, to compare them with the curve rebuilt
                // from the CSV.
                PointPairList load = Points(graph.GraphPane.CurveList["Load"]);
                string csv = Path.Combine(app.Folder, "graph.csv");
                // Only the visible Load curve is saved, so the reopened file shows one curve.
                AnswerFileDialog(csv, delegate { ClickGraphMenu(graph, "Save selection"); });
                Open(app, csv);

                Assert.Equal(Color.Black, app.InfoColor);
                Assert.Equal(new[] { "Load" }, graph.GraphPane.CurveList.Select(c => c.Label.Text));
                // Points are compared as "X/Y" strings, so each pair must match on both
                // coordinates in order.
                Assert.Equal(load.Select(p => p.X + "/" + p.Y), Points(graph.GraphPane.CurveList[0]).Select(p => p.X + "/" + p.Y));
            }
        }

        [Fact]
        public void RelativeTimeStartsTheAxisAtZeroAndSavesTheVisibleRows()
        {
            using (AppDriver app = new AppDriver())
            {
                Open(app, HandMadeFile(app));
                ZedGraphControl graph = Graph(app);

                // The item is labeled "Absolute time". Clicking it here switches to relative time;
                // the second click at the end switches back.
                ClickGraphMenu(graph, "Absolute time");

                Assert.Equal(0, graph.GraphPane.XAxis.Scale.Min);
                // x values are in days, so 30 s is compared as a fraction of a day to 9 decimal
                // places.
                Assert.Equal(TimeSpan.FromSeconds(30).TotalDays, graph.GraphPane.XAxis.Scale.Max, 9);
                Assert.Equal(0, graph.GraphPane.CurveList[0].Points[0].X);

                // The saved rows are those of the visible (relative) range: all four.
                string csv = Path.Combine(app.Folder, "relative.csv");
                AnswerFileDialog(csv, delegate { ClickGraphMenu(graph, "Save selection"); });
                // Five lines: the header line and all four data rows.
                Assert.Equal(5, File.ReadAllLines(csv).Length);

                ClickGraphMenu(graph, "Absolute time");
                Assert.Equal(Start.ToOADate(), graph.GraphPane.XAxis.Scale.Min, 9);
            }
        }

        [Fact]
        public void TableSavesTheSelectedDataRowsAsCsvThatOpenShowsAgain()
        {
            using (AppDriver app = new AppDriver())
            {
                // Data row 2 has no Force value.
                Open(app, HandMadeFile(app, table => table.Rows[1][6] = DBNull.Value));
                // View: graph -> statistics -> table.
                app.Click("_btnView");
                app.Click("_btnView");
                // Index 2 is the table tab, after the graph (0) and the statistics (1).
                Assert.Equal(2, AppDriver.Field<TabControl>(app.Form, "_tabCtrlMain").SelectedIndex);
                DataGridView grid = Grid(app);
                // Rows 1..4: iteration start, data row 2, time marker, data row 3.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    row.Selected = (row.Index >= 1) && (row.Index <= 4);
                }
                // The reopened grid must hold exactly these two data rows, so the selected
                // iteration start and marker rows are not saved as rows of their own.
                string[] selected = { Cells(grid.Rows[2]), Cells(grid.Rows[4]) };

                string csv = Path.Combine(app.Folder, "table.csv");
                ContextMenuStrip menu = AppDriver.Field<ContextMenuStrip>(AppDriver.Field<object>(app.Form, "_loggerTable"), "_contextMenuStrip");
                // The first item of the table's context menu saves the selected rows.
                AnswerFileDialog(csv, delegate { menu.Items[0].PerformClick(); });
                Open(app, csv);

                Assert.Equal(Color.Black, app.InfoColor);
                Assert.Equal(selected, grid.Rows.Cast<DataGridViewRow>().Select(Cells));

                // A data row without its timestamp gets no row of its own and breaks nothing.
                Open(app, HandMadeFile(app, table => table.Rows[1][4] = DBNull.Value));
                Assert.Equal(Color.Green, app.InfoColor);
                // Only three of the four data rows remain, and the file still opens green.
                Assert.Equal(3, grid.Rows.Cast<DataGridViewRow>().Count(r => ((DataGridViewTextAndImageCell)r.Cells[0]).ImageIndex == 3));
            }
        }

        [Fact]
        public void StatisticsShowTheShareOfEachLoadClassAndFollowTheSettings()
        {
            using (AppDriver app = new AppDriver())
            {
                ZedGraphControl graph = AppDriver.Field<ZedGraphControl>(AppDriver.Field<object>(app.Form, "_loggerStatistics"), "_graphCtrl");
                // The data store lives for the process: a program start holds no data.
                DeviceDataManager.Clear();
                // Without data a change of the load classes leaves the chart empty.
                AppDriver.OnShown<ConfigForm>(form => AppDriver.Click(form, "_btnOK"));
                app.Click("_btnConfig");
                Assert.Empty(graph.GraphPane.CurveList);
                // Recalculating the statistics without data must not show an error.
                Assert.NotEqual(Color.Red, app.InfoColor);

                Open(app, HandMadeFile(app));
                app.Click("_btnView");
                Assert.Equal(1, AppDriver.Field<TabControl>(app.Form, "_tabCtrlMain").SelectedIndex);
                // Values 5, 10, 15, 35; a class holds its minimum, not its maximum.
                Assert.Equal(new[] { "0 - 10", "10 - 20", "20 - 40", "40 - 100" }, graph.GraphPane.XAxis.Scale.TextLabels);
                // Values 5, 10, 15 and 35 fall in classes 0-10, 10-20, 10-20 and 20-40. That gives
                // counts 1, 2, 1 and 0, which are 25, 50, 25 and 0 percent of 4.
                Assert.Equal(new double[] { 25, 50, 25, 0 }, Bars(graph));
                Assert.Equal(new[] { "1", "2", "1", "0" }, graph.GraphPane.GraphObjList.OfType<TextObj>().Select(t => t.Text));
                // The count labels are painted over the chart's fill.
                GraphPane bare = graph.GraphPane.Clone();
                bare.GraphObjList.Clear();
                Assert.True(ChartDiffers(graph.GraphPane, bare));

                // The first class up to 16 takes 5, 10 and 15 at once; a class added shows at once.
                AppDriver.OnShown<ConfigForm>(form =>
                {
                    LoadClassesConfigPage page = AppDriver.Field<List<IConfigPage>>(form, "_pages").OfType<LoadClassesConfigPage>().Single();
                    // The page's category is selected first, so the load classes page is the one
                    // shown.
                    AppDriver.Field<ListBox>(form, "_lstCategories").SelectedItem = page.Category;
                    AppDriver.Field<ListBox>(page, "_lstBxClasses").SelectedIndex = 0;
                    // Class 0 gets a maximum of 16. Add then starts a new class, whose name and
                    // maximum are typed into the same boxes.
                    AppDriver.Field<TextBox>(page, "_txtBxMax").Text = "16";
                    AppDriver.Click(page, "_btnAdd");
                    AppDriver.Field<TextBox>(page, "_txtBxName").Text = "100 - 200";
                    AppDriver.Field<TextBox>(page, "_txtBxMax").Text = "200";
                    AppDriver.Click(form, "_btnOK");
                });
                app.Click("_btnConfig");
                // 5, 10 and 15 fall below 16, which is 3 of 4, or 75%. 35 stays in 20-40 at 25%.
                // The new class is empty.
                Assert.Equal(new double[] { 75, 0, 25, 0, 0 }, Bars(graph));
                Assert.Equal(new[] { "3", "0", "1", "0", "0" }, graph.GraphPane.GraphObjList.OfType<TextObj>().Select(t => t.Text));
                // With five classes the x axis ends at 5.5.
                Assert.Equal(5.5, graph.GraphPane.XAxis.Scale.Max);
            }
        }

        private static bool ChartDiffers(GraphPane pane, GraphPane other)
        {
            // Both panes are rendered to bitmaps of the same layout, so their pixels can be
            // compared position by position.
            using (Bitmap image = pane.GetImage())
            using (Bitmap otherImage = other.GetImage())
            {
                RectangleF chart = pane.Chart.Rect;
                // The chart rectangle is in pane coordinates; moving it by the pane's origin gives
                // image coordinates.
                chart.Offset(-pane.Rect.X, -pane.Rect.Y);
                // The outer pixel on each side is skipped, so only the inside of the chart is
                // compared. The loop returns at the first differing pixel.
                for (int x = (int)chart.Left + 1; x < (int)chart.Right - 1; x++)
                {
                    for (int y = (int)chart.Top + 1; y < (int)chart.Bottom - 1; y++)
                    {
                        if (image.GetPixel(x, y) != otherImage.GetPixel(x, y))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        private static IEnumerable<double> Bars(ZedGraphControl graph)
        {
            // Each class has its own BarItem, and item i's value is read from its point i. So item
            // i must hold at least i+1 points.
            return graph.GraphPane.CurveList.OfType<BarItem>().Select((bar, i) => bar.Points[i].Y);
        }

        private static string Cells(DataGridViewRow row)
        {
            // Only visible columns are joined. Convert.ToString turns DBNull and null into an
            // empty string, so a missing value still takes its place between separators.
            return string.Join(";", row.Cells.Cast<DataGridViewCell>().Where(c => c.OwningColumn.Visible).Select(c => Convert.ToString(c.Value)));
        }

        private static PointPairList Points(CurveItem curve)
        {
            // The curve's points are gathered by index into a PointPairList, so the tests can
            // query them with LINQ.
            PointPairList points = new PointPairList();
            for (int i = 0; i < curve.Points.Count; i++)
            {
                points.Add(curve.Points[i]);
            }
            return points;
        }

        private static ZedGraphControl Graph(AppDriver app)
        {
            return AppDriver.Field<ZedGraphControl>(AppDriver.Field<object>(app.Form, "_loggerGraphic"), "_graphCtrl");
        }

        private static DataGridView Grid(AppDriver app)
        {
            return AppDriver.Field<DataGridView>(AppDriver.Field<object>(app.Form, "_loggerTable"), "_dataGrid");
        }

        /// <summary>
        /// Opens the graph's context menu (built by its ContextMenuBuilder) and clicks an item.
        /// </summary>
        private static void ClickGraphMenu(ZedGraphControl graph, string item)
        {
            ContextMenuStrip menu = graph.ContextMenuStrip;
            // The menu is shown and messages are pumped, so its items exist and carry their texts.
            menu.Show(graph, new Point(50, 50));
            AppDriver.Pump(100);
            ToolStripItem menuItem = menu.Items.Cast<ToolStripItem>().First(i => i.Text == item);
            // The menu is closed before the click, so it does not stay open while the item's
            // action runs and possibly opens a file dialog.
            menu.Close();
            menuItem.PerformClick();
            AppDriver.Pump(100);
        }

        /// <summary>
        /// Runs the action and answers the file dialog it opens (Mono's own dialog form) with the
        /// path, as a user types it.
        /// </summary>
        private static void AnswerFileDialog(string path, Action action)
        {
            // A Windows Forms timer ticks on the UI thread. Its ticks also arrive while the modal
            // dialog's message loop runs inside action.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The dialog is found as a visible open form whose type name is DialogForm.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (dialog != null)
                {
                    // The timer is stopped first, so a later tick cannot answer the dialog a
                    // second time.
                    timer.Stop();
                    // The combo box with DropDown style is the editable file name box. The path is
                    // typed there and the accept button is pressed.
                    Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is stopped and disposed even if action throws or no dialog appeared,
                // so it cannot answer a later dialog.
                timer.Stop();
                timer.Dispose();
            }
            // Pumping afterwards lets the program finish handling the chosen file before the
            // caller checks the result.
            AppDriver.Pump(100);
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Depth-first walk that yields each control before its children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        private static void Open(AppDriver app, string path)
        {
            // The path is the assertion message, so a missing file is named in the failure.
            Assert.True(File.Exists(path), path);
            AnswerFileDialog(path, delegate { app.Click("_btnOpen"); });
        }

        /// <summary>
        /// Writes an eTuber file: rows every 10 s from Start with Load 5, 10, 15, 35 and Force, the
        /// iteration 1 from 10:00:05 to 10:00:25 and the time marker 1 at 10:00:15; change may alter
        /// the rows first.
        /// </summary>
        private static string HandMadeFile(AppDriver app, Action<DataTable> change = null)
        {
            DataTable table = CSVConverter.CreateTable(new string[] { "Load", "Force" });
            double[] load = { 5, 10, 15, 35 };
            for (int i = 0; i < load.Length; i++)
            {
                DateTime time = Start.AddSeconds(10 * i);
                // Columns are index, date, time text, "1", timestamp, Load and Force. Force runs
                // 100.5, 101.5, 102.5 and 103.5.
                table.Rows.Add(i + 1, time.Date, time.ToString("HH:mm:ss"), "1", time, load[i], 100.5 + i);
            }
            Dictionary<ushort, MeasurementStatistics> statistics = new Dictionary<ushort, MeasurementStatistics>();
            // The sum 65 is 5+10+15+35, and the maximum is 35, from the four Load values.
            statistics[5] = new MeasurementStatistics(5, "Load") { CountOfMeasurements = 4, MaxMeasurement = 35, SumOfMeasurements = 65 };
            Dictionary<ushort, PeriodEvent> iterations = new Dictionary<ushort, PeriodEvent>();
            // The iteration runs from 5 s to 25 s and the marker is at 15 s, so both lie between
            // the data rows.
            iterations[1] = new PeriodEvent(1, true, Start.AddSeconds(5), Start.AddSeconds(25));
            Dictionary<ushort, SingleEvent> markers = new Dictionary<ushort, SingleEvent>();
            markers[1] = new SingleEvent(1, true, Start.AddSeconds(15));
            if (change != null)
            {
                // change runs after the rows are built and before writing, so a test can blank
                // single cells.
                change(table);
            }
            string path = Path.Combine(app.Folder, "hand-made.xml");
            // The file name is fixed, so a second call in the same folder overwrites the first
            // file. CreateFile must report success.
            Assert.True(new ETuberFile(String.Empty, path).CreateFile(table, "Hand-made", "1", Start, statistics, iterations, markers));
            return path;
        }
    }
}
