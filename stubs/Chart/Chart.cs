// Stand-in for the framework's Chart control (System.Windows.Forms.DataVisualization) under Mono,
// written for this project: Mono's own copy throws NotImplementedException once an area or a series
// is added. Only what the program uses; it draws axes, a dashed grid, numeric labels and line and
// point series, and repaints when points or properties change.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line }
    public enum ChartDashStyle { Solid, DashDot }
    public enum GradientStyle { None, TopBottom }

    public class ChartElement
    {
        internal Action changed = () => { };
        protected void Set<T>(ref T field, T value) { field = value; changed(); }
    }

    public class ElementCollection<T> : Collection<T> where T : ChartElement
    {
        readonly Action changed;
        internal ElementCollection(Action changed) { this.changed = changed; }
        protected override void InsertItem(int i, T item) { item.changed = changed; base.InsertItem(i, item); changed(); }
        protected override void SetItem(int i, T item) { item.changed = changed; base.SetItem(i, item); changed(); }
        protected override void RemoveItem(int i) { base.RemoveItem(i); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    public class Grid : ChartElement
    {
        Color line_color = Color.Black; ChartDashStyle dash = ChartDashStyle.Solid;
        public Color LineColor { get => line_color; set => Set(ref line_color, value); }
        public ChartDashStyle LineDashStyle { get => dash; set => Set(ref dash, value); }
    }

    public class LabelStyle : ChartElement
    {
        Color fore_color = Color.Black; bool end_visible = true;
        public Color ForeColor { get => fore_color; set => Set(ref fore_color, value); }
        public bool IsEndLabelVisible { get => end_visible; set => Set(ref end_visible, value); }
    }

    public class Axis : ChartElement
    {
        Color line_color = Color.Black;
        public Color LineColor { get => line_color; set => Set(ref line_color, value); }
        public Grid MajorGrid { get; } = new Grid();
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Axis() { MajorGrid.changed = LabelStyle.changed = () => changed(); }
    }

    public class ChartArea : ChartElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public ChartArea() { AxisX.changed = AxisY.changed = () => changed(); }
    }

    public class DataPoint : ChartElement
    {
        internal double x, y;
        string label = "";
        public string Label { get => label; set => Set(ref label, value ?? ""); }
    }

    public class DataPointCollection : ElementCollection<DataPoint>
    {
        internal DataPointCollection(Action changed) : base(changed) { }
        public void AddXY(double x, double y) { Add(new DataPoint { x = x, y = y }); }
    }

    public class Series : ChartElement
    {
        /// <summary>
        /// A new Series here defaults to a Line chart, unlike the framework, where it defaults to
        /// Column.
        /// </summary>
        SeriesChartType type = SeriesChartType.Line; Color color, label_color = Color.Black;
        int border_width = 1; GradientStyle gradient;
        public SeriesChartType ChartType { get => type; set => Set(ref type, value); }
        public Color Color { get => color; set => Set(ref color, value); }
        public Color LabelForeColor { get => label_color; set => Set(ref label_color, value); }
        public int BorderWidth { get => border_width; set => Set(ref border_width, value); }
        /// <summary>
        /// BackGradientStyle is stored but never read when drawing, whereas the framework paints
        /// the gradient.
        /// </summary>
        public GradientStyle BackGradientStyle { get => gradient; set => Set(ref gradient, value); }
        public DataPointCollection Points { get; }
        public Series() { Points = new DataPointCollection(() => changed()); }
    }

    public class Chart : Control
    {
        static readonly Color[] palette = { Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105) };
        public ElementCollection<ChartArea> ChartAreas { get; }
        public ElementCollection<Series> Series { get; }

        public Chart()
        {
            ChartAreas = new ElementCollection<ChartArea>(Invalidate);
            Series = new ElementCollection<Series>(Invalidate);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        // Round range that holds lo..hi (and 0, as the framework's axes start from zero) in about five steps.
        static void Scale(double lo, double hi, out double min, out double max, out double step)
        {
            lo = Math.Min(lo, 0); hi = Math.Max(hi, 0);
            if (hi - lo < 1e-9) hi = lo + 1;
            double raw = (hi - lo) / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double n = raw / mag;
            step = (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
            min = Math.Floor(lo / step + 1e-9) * step; max = Math.Ceiling(hi / step - 1e-9) * step;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Only the first area is drawn, and every series goes into it; the framework draws
            // each area and places series by their ChartArea name.
            ChartArea area = ChartAreas[0];
            double x_lo = double.MaxValue, x_hi = double.MinValue, y_lo = double.MaxValue, y_hi = double.MinValue;
            foreach (Series s in Series)
                foreach (DataPoint p in s.Points)
                {
                    x_lo = Math.Min(x_lo, p.x); x_hi = Math.Max(x_hi, p.x);
                    y_lo = Math.Min(y_lo, p.y); y_hi = Math.Max(y_hi, p.y);
                }
            if (x_lo > x_hi) { x_lo = y_lo = 0; x_hi = y_hi = 10; }
            double x0, x1, xs, y0, y1, ys;
            Scale(x_lo, x_hi, out x0, out x1, out xs);
            Scale(y_lo, y_hi, out y0, out y1, out ys);

            // Plot rectangle: room for the Y labels on the left and the X labels below.
            float fh = Font.GetHeight(g), lw = 0;
            for (double v = y0; v <= y1 + ys / 2; v += ys) lw = Math.Max(lw, g.MeasureString(v.ToString("G6"), Font).Width);
            RectangleF r = new RectangleF(lw + 6, fh, Width - lw - 6 - g.MeasureString(x1.ToString("G6"), Font).Width / 2 - 4, Height - 2.5f * fh - 4);
            if (r.Width < 10 || r.Height < 10) return;
            Func<double, float> px = v => r.Left + (float)((v - x0) / (x1 - x0)) * r.Width;
            Func<double, float> py = v => r.Bottom - (float)((v - y0) / (y1 - y0)) * r.Height;

            using (Pen gx = GridPen(area.AxisX.MajorGrid), gy = GridPen(area.AxisY.MajorGrid))
            using (Brush bx = new SolidBrush(area.AxisX.LabelStyle.ForeColor), by = new SolidBrush(area.AxisY.LabelStyle.ForeColor))
            {
                for (double v = x0; v <= x1 + xs / 2; v += xs)
                {
                    string t = v.ToString("G6");
                    g.DrawLine(gx, px(v), r.Top, px(v), r.Bottom);
                    g.DrawString(t, Font, bx, px(v) - g.MeasureString(t, Font).Width / 2, r.Bottom + 3);
                }
                for (double v = y0; v <= y1 + ys / 2; v += ys)
                {
                    string t = v.ToString("G6");
                    g.DrawLine(gy, r.Left, py(v), r.Right, py(v));
                    g.DrawString(t, Font, by, r.Left - 3 - g.MeasureString(t, Font).Width, py(v) - fh / 2);
                }
            }
            using (Pen ax = new Pen(area.AxisX.LineColor), ay = new Pen(area.AxisY.LineColor))
            {
                g.DrawLine(ax, r.Left, r.Bottom, r.Right, r.Bottom);
                g.DrawLine(ay, r.Left, r.Top, r.Left, r.Bottom);
            }

            for (int i = 0; i < Series.Count; i++)
            {
                Series s = Series[i];
                Color c = s.Color.IsEmpty ? palette[i % palette.Length] : s.Color;
                PointF[] pts = new PointF[s.Points.Count];
                for (int j = 0; j < pts.Length; j++) pts[j] = new PointF(px(s.Points[j].x), py(s.Points[j].y));
                if (s.ChartType == SeriesChartType.Line && pts.Length > 1)
                    using (Pen pen = new Pen(c, Math.Max(1, s.BorderWidth))) g.DrawLines(pen, pts);
                else if (s.ChartType == SeriesChartType.Point)
                    using (Brush b = new SolidBrush(c)) foreach (PointF p in pts) g.FillEllipse(b, p.X - 3.5f, p.Y - 3.5f, 7, 7);
                using (Brush lb = new SolidBrush(s.LabelForeColor))
                    for (int j = 0; j < pts.Length; j++)
                    {
                        // Only #VALY is expanded here; the framework also expands other keywords
                        // such as #VALX and #SER.
                        string t = s.Points[j].Label.Replace("#VALY", s.Points[j].y.ToString("G"));
                        if (t.Length == 0) continue;
                        SizeF sz = g.MeasureString(t, Font);
                        float lx = Math.Max(0, Math.Min(pts[j].X + 5, Width - sz.Width)), ly = Math.Max(0, Math.Min(pts[j].Y - sz.Height - 2, Height - sz.Height));
                        g.DrawString(t, Font, lb, lx, ly);
                    }
            }
        }

        static Pen GridPen(Grid grid)
        {
            return new Pen(grid.LineColor) { DashStyle = grid.LineDashStyle == ChartDashStyle.DashDot ? DashStyle.DashDot : DashStyle.Solid };
        }
    }
}
