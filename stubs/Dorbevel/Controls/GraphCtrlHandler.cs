// Stand-in for the maker's library (Dorbevel): common handling of a ZedGraph graph control.
using System;
using System.Drawing;
using ZedGraph;

namespace Dorbevel.Controls
{
    /// <summary>
    /// Base of the program's graph handlers: titles, axis formats, point tooltips, axes shown or hidden and zooming
    /// of one ZedGraphControl.
    /// </summary>
    public class GraphCtrlHandler
    {
        private const double ZoomFactor = 0.5;

        protected ZedGraphControl _graphCtrl;

        private string _pointDateFormat = "g";
        private string _pointValueFormat = "g";

        public GraphCtrlHandler(ZedGraphControl graphCtrl)
        {
            _graphCtrl = graphCtrl;
            _graphCtrl.PointValueEvent += new ZedGraphControl.PointValueHandler(OnPointValue);
        }

        /// <summary>
        /// Format of the X value (a date on a date axis) in the point tooltips.
        /// </summary>
        public string PointDateFormat
        {
            set { _pointDateFormat = value; }
        }

        /// <summary>
        /// Format of the Y value in the point tooltips.
        /// </summary>
        public string PointValueFormat
        {
            set { _pointValueFormat = value; }
        }

        public string Title
        {
            set
            {
                _graphCtrl.GraphPane.Title.Text = value ?? string.Empty;
                _graphCtrl.Invalidate();
            }
        }

        public string XAxisTitle
        {
            set
            {
                _graphCtrl.GraphPane.XAxis.Title.Text = value ?? string.Empty;
                _graphCtrl.Invalidate();
            }
        }

        public string YAxisTitle
        {
            get { return _graphCtrl.GraphPane.YAxis.Title.Text ?? string.Empty; }
            set
            {
                _graphCtrl.GraphPane.YAxis.Title.Text = value ?? string.Empty;
                _graphCtrl.Invalidate();
            }
        }

        /// <summary>
        /// Makes the X axis a date axis with this format.
        /// </summary>
        public string XAxisFormat
        {
            set
            {
                _graphCtrl.GraphPane.XAxis.Type = AxisType.Date;
                _graphCtrl.GraphPane.XAxis.Scale.Format = value;
                _graphCtrl.Invalidate();
            }
        }

        public bool ShowAxes
        {
            set
            {
                _graphCtrl.GraphPane.XAxis.IsVisible = value;
                _graphCtrl.GraphPane.YAxis.IsVisible = value;
                _graphCtrl.Invalidate();
            }
        }

        /// <summary>
        /// Sets the pane up: fixed font sizes, grid lines, no border.
        /// </summary>
        public virtual void CreateDiagram()
        {
            GraphPane pane = _graphCtrl.GraphPane;
            pane.IsFontsScaled = false;
            pane.IsPenWidthScaled = false;
            pane.Border.IsVisible = false;
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.MajorGrid.Color = Color.LightGray;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.Color = Color.LightGray;
            _graphCtrl.AxisChange();
            _graphCtrl.Invalidate();
        }

        /// <summary>
        /// Removes all curves and graphic objects.
        /// </summary>
        public virtual void ClearControl()
        {
            _graphCtrl.GraphPane.CurveList.Clear();
            _graphCtrl.GraphPane.GraphObjList.Clear();
            _graphCtrl.GraphPane.ZoomStack.Clear();
            _graphCtrl.Invalidate();
        }

        /// <summary>
        /// Zooms into the middle of the shown range (half the range on both axes).
        /// </summary>
        public virtual void ZoomIn()
        {
            Zoom(ZoomFactor);
        }

        /// <summary>
        /// Zooms out around the middle of the shown range (twice the range on both axes).
        /// </summary>
        public virtual void ZoomOut()
        {
            Zoom(1 / ZoomFactor);
        }

        /// <summary>
        /// Shows everything: the axes are autoscaled to all added items.
        /// </summary>
        public virtual void ZoomOutAll()
        {
            GraphPane pane = _graphCtrl.GraphPane;
            pane.ZoomStack.Clear();
            foreach (Axis axis in new Axis[] { pane.XAxis, pane.YAxis })
            {
                axis.Scale.MinAuto = true;
                axis.Scale.MaxAuto = true;
                axis.Scale.MajorStepAuto = true;
                axis.Scale.MinorStepAuto = true;
            }
            _graphCtrl.AxisChange();
            _graphCtrl.Invalidate();
        }

        /// <summary>
        /// The colour with another alpha value.
        /// </summary>
        protected Color GetAlphaColor(Color color, int alpha)
        {
            return Color.FromArgb(alpha, color);
        }

        /// <summary>
        /// A darker shade of the colour.
        /// </summary>
        protected Color GetDarkColor(Color color)
        {
            return Color.FromArgb(color.A, color.R * 6 / 10, color.G * 6 / 10, color.B * 6 / 10);
        }

        private void Zoom(double factor)
        {
            GraphPane pane = _graphCtrl.GraphPane;
            pane.ZoomStack.Push(pane, ZoomState.StateType.Zoom);
            foreach (Axis axis in new Axis[] { pane.XAxis, pane.YAxis })
            {
                double centre = (axis.Scale.Min + axis.Scale.Max) / 2;
                double half = (axis.Scale.Max - axis.Scale.Min) / 2 * factor;
                axis.Scale.Min = centre - half;
                axis.Scale.Max = centre + half;
                axis.Scale.MajorStepAuto = true;
                axis.Scale.MinorStepAuto = true;
            }
            _graphCtrl.AxisChange();
            _graphCtrl.Invalidate();
        }

        private string OnPointValue(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            PointPair point = curve[iPt];
            string x;
            try
            {
                x = pane.XAxis.Type == AxisType.Date ? DateTime.FromOADate(point.X).ToString(_pointDateFormat) : point.X.ToString();
            }
            catch (Exception)
            {
                x = point.X.ToString();
            }
            return String.Format("{0}\n{1}\n{2}", curve.Label.Text, x, point.Y.ToString(_pointValueFormat));
        }
    }
}
