/*
 * Draws a bar chart of load classes on a ZedGraph control: one bar per class, a measurement-count
 * label above each bar and the class names as x-axis texts. CreateDiagram sets up the pane's look
 * and axis types. DrawData clears the pane, adds the bars, recomputes the scale and repaints, and
 * only then places the labels, because their heights come from the current scale. The title is
 * built from DeviceDataManager's latest identifiers, and the zoom overrides repaint right after
 * the base zoom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorbevel.Controls;
using ZedGraph;
using Dorbevel.Logger.Objects;
using Dorbevel.Logger.Communication;


namespace eTuber
{
  public class StatisticDataGraphCtrlHandler : GraphCtrlHandler
  {
    string _barLabelFormat = string.Empty;

    #region Constructors/Destructors

    public StatisticDataGraphCtrlHandler(ZedGraphControl graphCtrl):base(graphCtrl)
    {
    }

    #endregion

    public override void CreateDiagram()
    {
      _graphCtrl.GraphPane.IsFontsScaled = false;
      _graphCtrl.GraphPane.IsPenWidthScaled = false;
      _graphCtrl.GraphPane.Title.IsVisible = false;
      _graphCtrl.GraphPane.Title.Text = string.Empty;
      _graphCtrl.GraphPane.Border.IsVisible = false;
      _graphCtrl.GraphPane.XAxis.MajorGrid.IsVisible = true;
      _graphCtrl.GraphPane.XAxis.MajorGrid.Color = Color.LightGray;
      _graphCtrl.GraphPane.XAxis.Scale.FormatAuto = false;
      _graphCtrl.GraphPane.XAxis.Type = AxisType.Text;

      // With overlay, all series share each x slot; since every series is zero outside its own
      // slot, one visible bar per class results.
      _graphCtrl.GraphPane.BarSettings.Type = BarType.Overlay;

      // Leaves extra room above the highest bar, where the count labels are placed.
      _graphCtrl.GraphPane.YAxis.Scale.MaxGrace = 0.2;
    }

    public void DrawData(List<LoadClass> loadClasses)
    {
      // The scale must be recalculated and the control refreshed before the labels are placed,
      // because the label positions are derived from the current scale. The labels and axis
      // texts are then drawn by one more repaint.
      ClearControl();
      ShowAxes = true;
      DrawBars(loadClasses);
      _graphCtrl.AxisChange();
      _graphCtrl.Refresh();
      DrawLabelsAndAxes(loadClasses);
      _graphCtrl.Invalidate();
    }

    private void DrawBars(List<LoadClass> loadClasses)
    {
      // Each class becomes its own series so each bar can carry its own name and color. Example:
      // with three classes and the second at 40, the second series is (0,0), (1,40), (2,0).
      PointPairList[] listOfChData = new PointPairList[loadClasses.Count];
      int index = 0;
      foreach (LoadClass loadClass in loadClasses)
      {
        listOfChData[index] = new PointPairList();
        for (int loop = 0; loop < loadClasses.Count; loop++)
        {
          if (loop == index)
          {
            listOfChData[index].Add(new PointPair(index, loadClass.Percentage));
          }
          else
          {
            listOfChData[index].Add(new PointPair(loop, 0));
          }
        }
        // Classes with an empty name or Color.Empty get no bar here, but DrawLabelsAndAxes still
        // gives them a label and an axis text.
        AddBar(loadClass.Name, listOfChData[index], loadClass.BarColor);
        index++;
      }
    }

    private void DrawLabelsAndAxes(List<LoadClass> loadClasses)
    {
      List<string> xAxisLabels = new List<string>();

      for (int loop = 0; loop < loadClasses.Count; loop++)
      {
        // Converts the bar top to pixels, moves it 15 pixels up (screen Y grows downward) and
        // converts back, so the label keeps a fixed pixel gap above the bar at any zoom.
        PointF pnt = Location.Transform(_graphCtrl.GraphPane, 0, loadClasses[loop].Percentage, CoordType.AxisXYScale);
        pnt.Y -= 15;
        double xCoord, yCoord;
        _graphCtrl.GraphPane.ReverseTransform(pnt, out xCoord, out yCoord);
        // The format receives the measurement count as {0}; the x position loop + 1 follows the
        // text axis, whose slots start at 1.
        TextObj label = new TextObj(string.Format(_barLabelFormat, loadClasses[loop].CntOfMeasurements), loop + 1, yCoord, CoordType.AxisXYScale, AlignH.Center, AlignV.Center);
        label.ZOrder = ZOrder.A_InFront;
        label.FontSpec.Border.IsVisible = false;
        label.FontSpec.Fill.IsVisible = false;
        _graphCtrl.GraphPane.GraphObjList.Add(label);
        xAxisLabels.Add(loadClasses[loop].Name);
      }
      // Axis texts are in the same order as the bars.
      _graphCtrl.GraphPane.XAxis.Scale.TextLabels = xAxisLabels.ToArray();
    }

    private void AddBar(string barName, PointPairList listOfChData, Color barColor)
    {
      if (string.IsNullOrEmpty(barName) || barColor == Color.Empty) return;
      BarItem barItem = _graphCtrl.GraphPane.AddBar(barName, listOfChData, barColor);
      barItem.Bar.Border.Color = barColor;
      barItem.Tag = barName;
    }
    
    public override void ClearControl()
    {
      _graphCtrl.GraphPane.CurveList.Clear();
      _graphCtrl.GraphPane.GraphObjList.Clear();
      // Clearing the texts keeps names from an earlier draw from showing on the axis.
      _graphCtrl.GraphPane.XAxis.Scale.TextLabels = null;
    }

    public void ResetGraphicTitle(string format, string defaultTitle)
    {
      // The format gets the device identifier as {0} and the data identifier as {1}; if any of
      // these is missing, the default title is shown.
      if (!string.IsNullOrEmpty(format) && DeviceDataManager.ContainsData && !string.IsNullOrEmpty(DeviceDataManager.LatestDeviceIdentifier) && !string.IsNullOrEmpty(DeviceDataManager.LatestDataIdentifier))
      { Title = string.Format(format, DeviceDataManager.LatestDeviceIdentifier, DeviceDataManager.LatestDataIdentifier); }
      else
      { Title = defaultTitle; }
    }
    #region Gemeinsame Zoom-Methoden

    public override void ZoomOutAll()
    {
      base.ZoomOutAll();
      // Repaints at once so the new zoom range is visible immediately.
      _graphCtrl.Refresh();
    }

    public override void ZoomIn()
    {
      base.ZoomIn();
      _graphCtrl.Refresh();
    }

    public override void ZoomOut()
    {
      base.ZoomOut();
      _graphCtrl.Refresh();
    }

    #endregion

    #region Gemeinsame Eigenschaften

    /// <summary>
    /// A new format only takes effect at the next DrawData.
    /// </summary>
    public string BarLabelFormat
    {
      get { return _barLabelFormat; }
      set { _barLabelFormat = value; }
    }
    #endregion
  }
}
