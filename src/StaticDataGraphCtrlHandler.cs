/*
 * Draws the measurement and event data held by DeviceDataManager onto a ZedGraph control, for all
 * data or only new or old items, and optionally limits it to a time window. The public DrawData
 * and DrawNewData overloads walk every device, turn its table rows into line or bar curves and its
 * period and single events into boxes, arrows and labels, then set the X-axis range and build the
 * Y-axis title from channel column names. Each curve is tagged "device,data,name" so
 * SetGraphVisibility can find it again. The SQL date format, X-axis title format and elapsed-time
 * switch are read during each draw, so set them first; the zoom overrides keep the X-axis title in
 * step with the visible range.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dorbevel.Controls;
using ZedGraph;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Dorbevel.Logger.Objects;

namespace eTuber
{

    public class StaticDataGraphCtrlHandler : GraphCtrlHandler
    {
        /// <summary>
        /// Callback signature taking a curve tag string and a visibility flag; an instance can be
        /// stored through InvertGraphCallback.
        /// </summary>
        public delegate void InvertGraphVisibilityCallback(string taggedParams, bool enable);

        /// <summary>
        /// Set only through the InvertGraphCallback setter; stays null until then.
        /// </summary>
        InvertGraphVisibilityCallback _invertGraphVisibilityCallback = null;
        /// <summary>
        /// Composite format for the X-axis title, with {0} as the visible start and {1} as the
        /// visible end; while it is empty the X-axis title is left unchanged.
        /// </summary>
        string _xAxisTitleFormat = String.Empty;
        /// <summary>
        /// Date format used to turn the from/to bounds into strings for the DataTable filter; while
        /// it is empty a time-windowed draw selects no measurement rows.
        /// </summary>
        string _sqlDateFormat = String.Empty;
        /// <summary>
        /// When true, measurement X values become time elapsed since each device's first
        /// timestamped row instead of the row's own timestamp.
        /// </summary>
        bool _recalculateTimestampsToAbsoluteTime = false;

        public StaticDataGraphCtrlHandler(ZedGraphControl graphCtrl) : base(graphCtrl)
        {
            // Cluster lets bar items be drawn side by side from their own values rather than
            // stacked.
            _graphCtrl.GraphPane.BarSettings.Type = BarType.Cluster;
        }

        /// <summary>
        /// Flips the elapsed-time switch; it only affects curves built by the next draw call.
        /// </summary>
        public void InvertRecalculateTimestampsToAbsoluteTime()
        {
            _recalculateTimestampsToAbsoluteTime = !_recalculateTimestampsToAbsoluteTime;
        }

        /// <summary>
        /// Adds one line curve whose symbols use GetDarkColor of the line colour; an empty name or
        /// Color.Empty adds nothing. AxisChange and Refresh run after every curve, so each new
        /// curve is rescaled and repainted at once.
        /// </summary>
        private void AddGraph(string deviceName, string dataName, string graphName, PointPairList listOfChData, Color colorGraph, bool enabled)
        {
            if ((!String.IsNullOrEmpty(graphName)) && (colorGraph != Color.Empty))
            {
                Color darkColorGraph = GetDarkColor(colorGraph);
                LineItem myCurve = _graphCtrl.GraphPane.AddCurve(graphName, listOfChData, colorGraph);
                myCurve.Line.Width = 2;
                myCurve.Line.IsAntiAlias = true;
                myCurve.Line.IsSmooth = false;
                myCurve.IsVisible = enabled;
                myCurve.Symbol = new Symbol(SymbolType.Square, darkColorGraph);
                myCurve.Symbol.Fill = new Fill(darkColorGraph);
                myCurve.Symbol.Size = 2;
                // This "device,data,name" tag is the exact key SetGraphVisibility looks up, so the
                // format must match the tags callers pass.
                myCurve.Tag = String.Format("{0},{1},{2}", deviceName, dataName, graphName);
                _graphCtrl.AxisChange();
                _graphCtrl.Refresh();
            }
        }

        /// <summary>
        /// Adds a bar item using the same tag format and guards as AddGraph; the constructor's
        /// Cluster setting places bars side by side.
        /// </summary>
        private void AddBar(string deviceName, string dataName, string barName, PointPairList listOfChData, Color barColor, bool enabled)
        {
            if ((!String.IsNullOrEmpty(barName)) && (barColor != Color.Empty))
            {
                BarItem myCurve = _graphCtrl.GraphPane.AddBar(barName, listOfChData, barColor);
                myCurve.Bar.Border.Color = barColor;
                myCurve.IsVisible = enabled;
                myCurve.Tag = String.Format("{0},{1},{2}", deviceName, dataName, barName);
                _graphCtrl.AxisChange();
                _graphCtrl.Refresh();
            }
        }

        /// <summary>
        /// Adds a filled rectangle in axis coordinates; boxName only gates the add and is not
        /// stored on the box.
        /// </summary>
        private void AddBox(string deviceName, string boxName, double x, double y, double width, double height, Color color, bool enabled)
        {
            if ((!String.IsNullOrEmpty(boxName)) && (color != Color.Empty))
            {
                // Fill comes from GetAlphaColor with 70 and overrides the fill colour passed to
                // the constructor below; Color.Empty there leaves the border uncoloured.
                Color fillColor = GetAlphaColor(color, 70);
                BoxObj box = new BoxObj(x, y, width, height, Color.Empty, color);
                box.Location.CoordinateFrame = CoordType.AxisXYScale;
                box.Fill = new Fill(fillColor);
                box.IsClippedToChartRect = true;
                // Left/Top alignment makes (x, y) the top-left corner, so the box runs from y down
                // to y minus height; for example y 110 and height 110 cover 0 to 110 on the Y
                // axis.
                box.Location.AlignH = AlignH.Left;
                box.Location.AlignV = AlignV.Top;
                box.ZOrder = ZOrder.C_BehindChartBorder;
                _graphCtrl.GraphPane.GraphObjList.Add(box);
            }
        }

        /// <summary>
        /// Adds an arrow from (x1, y1) to (x2, y2) in axis coordinates; identifier only gates the
        /// add and is not stored.
        /// </summary>
        private void AddArrow(string identifier, float size, double x1, double y1, double x2, double y2, Color color)
        {
            if ((!String.IsNullOrEmpty(identifier)) && (color != Color.Empty))
            {
                ArrowObj arrow = new ArrowObj(color, size, x1, y1, x2, y2);
                arrow.Location.CoordinateFrame = CoordType.AxisXYScale;
                arrow.IsClippedToChartRect = true;                
                _graphCtrl.GraphPane.GraphObjList.Add(arrow);
            }
        }

        /// <summary>
        /// Adds a borderless, unfilled label at (x, y); an empty string adds nothing.
        /// </summary>
        private void AddTextObj(string info, double x, double y, int fontSize)
        {
            if (!String.IsNullOrEmpty(info))
            {
                TextObj text = new TextObj(info, x, y);
                text.IsClippedToChartRect = true;
                text.FontSpec.Size = fontSize;
                text.FontSpec.Border.IsVisible = false;
                text.FontSpec.Fill.IsVisible = false;
                _graphCtrl.GraphPane.GraphObjList.Add(text);
            }
        }

        /// <summary>
        /// Full redraw of all device data with no time window; DateTime.MinValue serves as "no
        /// bound".
        /// </summary>
        public void DrawData()
        {
            DrawData(DateTime.MinValue, DateTime.MinValue, false);
        }

        /// <summary>
        /// Full redraw limited to from..to; either bound may be DateTime.MinValue to leave that
        /// side of the axis at its zoomed-out value.
        /// </summary>
        public void DrawData(DateTime from, DateTime to)
        {
            DrawData(from, to, true);
        }

        /// <summary>
        /// Clears the control first, so every curve and object is rebuilt from DeviceDataManager on
        /// each call.
        /// </summary>
        private void DrawData(DateTime from, DateTime to, bool selectFromTo)
        {
            ClearControl();

            ShowAxes = true;

            // Used as a set of value-column names from all devices; the values are always null and
            // only the keys are read.
            Dictionary<string, object> yAxisContent = new Dictionary<string, object>();

            // Start at the opposite extremes so the first device always replaces them; if no
            // device is seen they stay unchanged and the axis keeps its zoomed-out range.
            DateTime minTimestamp = DateTime.MaxValue;
            DateTime maxTimestamp = DateTime.MinValue;

            foreach (KeyValuePair<string, DeviceData> deviceNameDataPair in DeviceDataManager.AllDevicesData())
            {
                DrawFromDataPair(deviceNameDataPair, from, to, selectFromTo, yAxisContent);

                if (!selectFromTo)
                {
                    DetermineMinMaxTimestamp(deviceNameDataPair, ref minTimestamp, ref maxTimestamp);
                }
            }

            // The base ZoomOutAll is called rather than the override so the X-axis title is built
            // once, after the explicit Min and Max below are in place.
            base.ZoomOutAll();

            if (selectFromTo)
            {
                if (from != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Min = from.ToOADate();

                if (to != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Max = to.ToOADate();
            }
            else
            {
                if (minTimestamp != DateTime.MaxValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Min = _recalculateTimestampsToAbsoluteTime ? 0 : minTimestamp.ToOADate();

                if (maxTimestamp != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Max = _recalculateTimestampsToAbsoluteTime ? new DateTime(maxTimestamp.Ticks - minTimestamp.Ticks).ToOADate() : maxTimestamp.ToOADate();
            }

            // Rebuilds the Y-axis title from scratch as a comma-separated list of every drawn
            // channel name.
            YAxisTitle = String.Join(", ", new List<String>(yAxisContent.Keys).ToArray());
            PassCurrentZoomSettingsToXAxisTitle();
        }

        public void DrawNewData()
        {
            DrawNewData(DateTime.MinValue, DateTime.MinValue, false, true);
        }

        public void DrawNewData(DateTime from, DateTime to)
        {
            DrawNewData(from, to, true, true);
        }
        

        /// <summary>
        /// Unlike DrawData this does not clear the control, so curves are added on top of what is
        /// already drawn. newOrOldItemsOnly is passed to DeviceDataManager to choose which items
        /// come back, and the X axis here always uses real timestamps.
        /// </summary>
        private void DrawNewData(DateTime from, DateTime to, bool selectFromTo, bool newOrOldItemsOnly)
        {
            ShowAxes = true;

            Dictionary<string, object> yAxisContent = new Dictionary<string,object>();

            DateTime minTimestamp = DateTime.MaxValue;
            DateTime maxTimestamp = DateTime.MinValue;

            foreach (KeyValuePair<string, DeviceData> deviceNameDataPair in DeviceDataManager.AllDevicesNewOrOldData(newOrOldItemsOnly))
            {
                DrawFromDataPair(deviceNameDataPair, from, to, selectFromTo, yAxisContent);

                if (!selectFromTo)
                {
                    DetermineMinMaxTimestamp(deviceNameDataPair, ref minTimestamp, ref maxTimestamp);
                }
            }

            base.ZoomOutAll();

            if (selectFromTo)
            {
                if (from != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Min = from.ToOADate();

                if (to != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Max = to.ToOADate();
            }
            else
            {
                if (minTimestamp != DateTime.MaxValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Min = minTimestamp.ToOADate();

                if (maxTimestamp != DateTime.MinValue)
                    _graphCtrl.GraphPane.XAxis.Scale.Max = maxTimestamp.ToOADate();
            }

            // Merges new channel names into the existing Y-axis title; for example "Temp" plus
            // keys Temp and Pressure gives "Temp, Pressure". The check is a substring test on the
            // whole title, so a name already contained in a longer name is not appended again.
            StringBuilder sb = new StringBuilder(YAxisTitle);
            
            foreach (KeyValuePair<string,object> yAxisEntry in yAxisContent)
            {
                if (!YAxisTitle.Contains(yAxisEntry.Key))
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.Append(yAxisEntry.Key);
                }
            }

            YAxisTitle = sb.ToString();
            PassCurrentZoomSettingsToXAxisTitle();

        }

        /// <summary>
        /// Widens min and max to take in one device's MinTimestamp and MaxTimestamp; it reads the
        /// device's stored bounds, not the selected rows.
        /// </summary>
        private void DetermineMinMaxTimestamp(KeyValuePair<string, DeviceData> deviceNameDataPair, ref DateTime min, ref DateTime max)
        {
            if (deviceNameDataPair.Value.MinTimestamp < min)
            {
                min = deviceNameDataPair.Value.MinTimestamp;
            }
            if (deviceNameDataPair.Value.MaxTimestamp > max)
            {
                max = deviceNameDataPair.Value.MaxTimestamp;
            }
        }

        /// <summary>
        /// Draws a device's measurement curves first, then its events.
        /// </summary>
        private void DrawFromDataPair(KeyValuePair<string, DeviceData> deviceNameDataPair, DateTime from, DateTime to, bool selectFromTo, Dictionary<string, object> yAxisContent)
        {
            DrawMeasurementData(deviceNameDataPair, from, to, selectFromTo, yAxisContent);
            DrawEventData(deviceNameDataPair, from, to, selectFromTo, yAxisContent);
        }

        /// <summary>
        /// Builds one point list per value column of the device's table and draws each as a line or
        /// bar, following the channel's graph type. The table layout is fixed by position: the
        /// column at index 4 holds the timestamp, every column from index 5 on is a channel, and
        /// index 1 is the column filtered and sorted on for time windows.
        /// </summary>
        private void DrawMeasurementData(KeyValuePair<string, DeviceData> deviceNameDataPair, DateTime from, DateTime to, bool selectFromTo, Dictionary<string, object> yAxisContent)
        {
            DataRow[] selectedItems = null;

            if (selectFromTo)
            {
                if ((deviceNameDataPair.Value.Data.Columns.Count >= 1) && (!String.IsNullOrEmpty(_sqlDateFormat)))
                {
                    // Filters the column at index 1 between the two bounds written with
                    // _sqlDateFormat, and sorts the result by that column.
                    selectedItems = deviceNameDataPair.Value.Data.Select(String.Format("{0} >= '{1}' AND {2} <= '{3}'", deviceNameDataPair.Value.Data.Columns[1].ToString(), from.ToString(_sqlDateFormat), deviceNameDataPair.Value.Data.Columns[1].ToString(), to.ToString(_sqlDateFormat)), deviceNameDataPair.Value.Data.Columns[1].ColumnName);
                }
            }
            else
            {
                selectedItems = deviceNameDataPair.Value.Data.Select();
            }

            // Columns before index 5 are not channels; for example an 8-column table gives 3
            // channels, from columns 5, 6 and 7.
            int valueColumns = deviceNameDataPair.Value.Data.Columns.Count - 5;
            // A null or empty selection, or a table with no channel columns, draws no curves for
            // this device.
            if ((selectedItems != null) && (selectedItems.Length > 0) && (valueColumns > 0))
            {
                //creates pair points
                PointPairList[] listOfChData = new PointPairList[valueColumns];
                for (int j = 0; j < valueColumns; ++j)
                {
                    listOfChData[j] = new PointPairList();
                    // Registers the channel name for the Y-axis title even if that channel later
                    // turns out to have no points or no drawable graph type.
                    yAxisContent[deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName] = null;
                }

                //recalculate timestamp to get the difference between start and every timestamp
                if (_recalculateTimestampsToAbsoluteTime)
                {
                    DateTime referenceTimestamp = DateTime.MinValue;
                    foreach (DataRow dr in selectedItems)
                    {
                        // A row without a timestamp has no place on the time axis.
                        if (dr[4].Equals(DBNull.Value))
                            continue;

                        // The first row that has a timestamp becomes the reference, so its points
                        // sit at X = 0; a row 30 seconds later maps to 30/86400 ≈ 0.000347 in OA
                        // days.
                        if (referenceTimestamp == DateTime.MinValue)
                            referenceTimestamp = Convert.ToDateTime(dr[4]);

                        DateTime elapsed = new DateTime(Convert.ToDateTime(dr[4]).Ticks - referenceTimestamp.Ticks);

                        for (int j = 0; j < valueColumns; ++j)
                        {
                            if (!dr[5 + j].Equals(DBNull.Value))
                                listOfChData[j].Add(new PointPair(elapsed.ToOADate(), (double)dr[5 + j]));
                        }
                    }
                }
                //use real timestamp
                else
                {
                    foreach (DataRow dr in selectedItems)
                    {
                        if (dr[4].Equals(DBNull.Value))
                            continue;

                        DateTime timeStamp = (DateTime)dr[4];

                        for (int j = 0; j < valueColumns; ++j)
                        {
                            if (!dr[5 + j].Equals(DBNull.Value))
                                listOfChData[j].Add(new PointPair(timeStamp.ToOADate(), (double)dr[5 + j]));
                        }
                    }
                }

                // Graph types other than those listed fall through without drawing, so their point
                // lists are discarded.
                for (int j = 0; j < valueColumns; ++j)
                {
                    switch (deviceNameDataPair.Value.GetChannelGraphType(deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName))
                    {
                        case MeasurementChannel.GraphType.LINEAR_GRAPH:
                        case MeasurementChannel.GraphType.Expansion:
                            AddGraph(deviceNameDataPair.Key, deviceNameDataPair.Value.DataIdentifier, deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName, listOfChData[j], deviceNameDataPair.Value.GetChannelColor(deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName), deviceNameDataPair.Value.GetChannelEnabled(deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName));
                            break;
                        case MeasurementChannel.GraphType.BAR_GRAPH:
                            AddBar(deviceNameDataPair.Key, deviceNameDataPair.Value.DataIdentifier, deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName, listOfChData[j], deviceNameDataPair.Value.GetChannelColor(deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName), deviceNameDataPair.Value.GetChannelEnabled(deviceNameDataPair.Value.Data.Columns[5 + j].ColumnName));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws each period event as a box and each single event as an arrow plus a label showing
        /// its id.
        /// </summary>
        private void DrawEventData(KeyValuePair<string, DeviceData> deviceNameDataPair, DateTime from, DateTime to, bool selectFromTo, Dictionary<string, object> yAxisContent)
        {

            foreach (KeyValuePair<ushort, PeriodEvent> idPeriodEventPair in deviceNameDataPair.Value.PeriodEventsEnum())
            {
                // Both bounds must be set and overlap the event for the box to be clipped to the
                // overlap, using Y 110 and height 110. Otherwise, including a window that misses
                // the event, the full event span is drawn with 65535 for both Y and height.
                if ((from != DateTime.MinValue) && (to != DateTime.MinValue) && GetIntersectionFromDates(from, to, idPeriodEventPair.Value.From, idPeriodEventPair.Value.To, out DateTime intersectionFrom, out DateTime intersectionTo))
                {
                    AddBox(deviceNameDataPair.Key, idPeriodEventPair.Key.ToString(), intersectionFrom.ToOADate(), 110, intersectionTo.ToOADate() - intersectionFrom.ToOADate(), 110, idPeriodEventPair.Value.EventColor, true);
                }
                else
                {
                    AddBox(deviceNameDataPair.Key, idPeriodEventPair.Key.ToString(), idPeriodEventPair.Value.From.ToOADate(), 65535, idPeriodEventPair.Value.To.ToOADate() - idPeriodEventPair.Value.From.ToOADate(), 65535, idPeriodEventPair.Value.EventColor, true);
                }
            }

            foreach (KeyValuePair<ushort, SingleEvent> idSingleEventPair in deviceNameDataPair.Value.SingleEventsEnum())
            {
                // Vertical arrow at the event time from Y 1 to Y 0, with the id written at Y 20 in
                // 14-point text.
                AddArrow(idSingleEventPair.Key.ToString(), 10, idSingleEventPair.Value.Timestamp.ToOADate(), 1, idSingleEventPair.Value.Timestamp.ToOADate(), 0, Color.Black);
                AddTextObj(idSingleEventPair.Key.ToString(), idSingleEventPair.Value.Timestamp.ToOADate(), 20, 14);
            }
        }

        /// <summary>
        /// The overlap runs from the later start to the earlier end and is valid only if it is not
        /// reversed; for example 10:00–12:00 and 11:00–13:00 give 11:00–12:00 and true, while
        /// 10:00–12:00 and 13:00–14:00 give 13:00–12:00 and false.
        /// </summary>
        private bool GetIntersectionFromDates(DateTime from1, DateTime to1, DateTime from2, DateTime to2, out DateTime intersectionFrom, out DateTime intersectionTo)
        {
            intersectionFrom = from1 > from2 ? from1 : from2;
            intersectionTo = to1 < to2 ? to1 : to2;
            return (intersectionFrom <= intersectionTo);
        }

        /// <summary>
        /// format uses {0} for the latest device identifier and {1} for the latest data identifier;
        /// if the format is empty, no data is held or either identifier is empty, defaultTitle is
        /// used instead.
        /// </summary>
        public void ResetGraphicTitle(string format, string defaultTitle)
        {
            if ((!String.IsNullOrEmpty(format)) && DeviceDataManager.ContainsData && (!String.IsNullOrEmpty(DeviceDataManager.LatestDeviceIdentifier)) && (!String.IsNullOrEmpty(DeviceDataManager.LatestDataIdentifier)))
            {
                Title = String.Format(format, DeviceDataManager.LatestDeviceIdentifier, DeviceDataManager.LatestDataIdentifier);
            }
            else
            {
                Title = defaultTitle;
            }
        }

        /// <summary>
        /// The tag must match a curve's "device,data,name" tag exactly; an empty tag or one with no
        /// match changes nothing and skips the repaint.
        /// </summary>
        public void SetGraphVisibility(string tag, bool enable)
        {
            if (!String.IsNullOrEmpty(tag))
            {
                int curveIndex = _graphCtrl.GraphPane.CurveList.IndexOfTag(tag);
                if (curveIndex > -1)
                {
                    _graphCtrl.GraphPane.CurveList[curveIndex].IsVisible = enable;
                    _graphCtrl.Refresh();
                }
            }
        }

        /// <summary>
        /// Writes the visible X range into the X-axis title, formatting both ends with the axis's
        /// own date format; it runs only when both formats are set, but the control is always
        /// refreshed.
        /// </summary>
        public void PassCurrentZoomSettingsToXAxisTitle()
        {
             if ((!String.IsNullOrEmpty(_xAxisTitleFormat)) && (!String.IsNullOrEmpty(_graphCtrl.GraphPane.XAxis.Scale.Format)))
             {
                
                // A scale minimum before the fixed cutoff date in the code is shown as that date
                // instead; in elapsed-time mode Min is 0 (the OA epoch), so the start always
                // prints as the cutoff date.
                XAxisTitle = String.Format(_xAxisTitleFormat, new DateTime(1970,1,1).ToOADate() > _graphCtrl.GraphPane.XAxis.Scale.Min ? (new DateTime(1970,1,1).ToString(_graphCtrl.GraphPane.XAxis.Scale.Format)) :  DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Min).ToString(_graphCtrl.GraphPane.XAxis.Scale.Format), DateTime.FromOADate(_graphCtrl.GraphPane.XAxis.Scale.Max).ToString(_graphCtrl.GraphPane.XAxis.Scale.Format));
             }
            _graphCtrl.Refresh();
        }

        /// <summary>
        /// Each zoom override lets the base class change the scale first, then refreshes the X-axis
        /// title from the new Min and Max.
        /// </summary>
        public override void ZoomOutAll()
        {
            base.ZoomOutAll();
            PassCurrentZoomSettingsToXAxisTitle();
        }

        public override void ZoomIn()
        {
            base.ZoomIn();
            PassCurrentZoomSettingsToXAxisTitle();
        }

        public override void ZoomOut()
        {
            base.ZoomOut();
            PassCurrentZoomSettingsToXAxisTitle();
        }

        /// <summary>
        /// Write-only; the stored callback is not invoked by any of these members.
        /// </summary>
        public InvertGraphVisibilityCallback InvertGraphCallback
        {
            set { _invertGraphVisibilityCallback = value; }
        }
        
        /// <summary>
        /// Write-only; takes effect the next time the X-axis title is refreshed by a draw or zoom.
        /// </summary>
        public string XAxisTitleFormat
        {
            set { _xAxisTitleFormat = value; }
        }

        /// <summary>
        /// Write-only; must be non-empty for a time-windowed draw to select any measurement rows.
        /// </summary>
        public string SqlDateFormat
        {
            set { _sqlDateFormat = value; }
        }

        /// <summary>
        /// Same switch that InvertRecalculateTimestampsToAbsoluteTime flips; read only by DrawData
        /// and the measurement point building.
        /// </summary>
        public bool RecalculateTimestampsToAbsoluteTime
        {
            get { return _recalculateTimestampsToAbsoluteTime; }
            set { _recalculateTimestampsToAbsoluteTime = value; }
        }
    }
}
