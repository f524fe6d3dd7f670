// Stand-in for the commercial Steema TeeChart control (a chart renderer, not rebuilt): the chart keeps its
// series' points in lists; nothing is drawn but a line of text with the number of points and the last values.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;

namespace Steema.TeeChart
{
    public enum AxisLabelAlign { Default, Opposite }

    public class Title
    {
        public string Text { get; set; }
        public int CustomSize { get; set; }
    }

    public class AxisLabels
    {
        public int Separation { get; set; }
        public AxisLabelAlign Align { get; set; }
        public string DateTimeFormat { get; set; }
    }

    public class Axis
    {
        public double Minimum { get; set; }
        public bool MinimumRound { get; set; }
        public bool MaximumRound { get; set; }
        public double MinAxisIncrement { get; set; }
        public int MinimumOffset { get; set; }
        public int MaximumOffset { get; set; }
        public AxisLabels Labels { get; } = new AxisLabels();
        public Title Title { get; } = new Title();
    }

    public class Axes
    {
        public Axis Left { get; } = new Axis();
        public Axis Right { get; } = new Axis();
        public Axis Bottom { get; } = new Axis();
    }

    public class Legend
    {
        public bool Visible { get; set; }
    }

    public class Aspect
    {
        public bool View3D { get; set; }
    }

    public class Gradient
    {
        public bool Visible { get; set; }
    }

    public class Panel
    {
        public Gradient Gradient { get; } = new Gradient();
        public bool Transparent { get; set; }
        public System.Drawing.Color Color { get; set; }
    }

    public class Chart
    {
        public Title Title { get; } = new Title();
    }

    public class SeriesCollection : List<Styles.Series>
    {
    }

    public class TChart : Android.Views.View
    {
        public TChart(Context context) : base(context) { }

        public Legend Legend { get; } = new Legend();
        public Chart Chart { get; } = new Chart();
        public Aspect Aspect { get; } = new Aspect();
        public Panel Panel { get; } = new Panel();
        public Axes Axes { get; } = new Axes();
        public SeriesCollection Series { get; } = new SeriesCollection();

        protected override void OnDraw(Canvas canvas)
        {
            var letzte = new List<string>();
            foreach (Styles.Series s in Series)
                letzte.Add(s.Count == 0 || double.IsNaN(s.YWerte[s.Count - 1]) ? "-" : s.YWerte[s.Count - 1].ToString(CultureInfo.CurrentCulture));
            canvas.DrawText("Diagramm: " + (Series.Count == 0 ? 0 : Series[0].Count) + " Punkte, zuletzt " + string.Join("; ", letzte), 0, 0, new Paint());
        }
    }
}

namespace Steema.TeeChart.Styles
{
    public enum TreatNullsStyle { Skip, DoNotPaint, Ignore }

    public class ValueList
    {
        public bool DateTime { get; set; }
    }

    public class ChartPen
    {
        public int Width { get; set; }
    }

    public class Series
    {
        readonly List<System.DateTime> xWerte = new List<System.DateTime>();
        internal readonly List<double> YWerte = new List<double>();

        public ValueList XValues { get; } = new ValueList();
        public System.Drawing.Color Color { get; set; }
        public Axis CustomVertAxis { get; set; }
        public int Count { get { return YWerte.Count; } }

        public int Add(System.DateTime x, double y)
        {
            xWerte.Add(x);
            YWerte.Add(y);
            return YWerte.Count - 1;
        }

        public void Delete(int index)
        {
            xWerte.RemoveAt(index);
            YWerte.RemoveAt(index);
        }

        public void SetNull(int index)
        {
            // Null is stored as NaN, which loses the Y value, while TeeChart keeps the value and
            // only marks the point as null.
            YWerte[index] = double.NaN;
        }

        public void SetNull(int index, bool isNull)
        {
            if (isNull)
                SetNull(index);
        }

        public void Clear()
        {
            xWerte.Clear();
            YWerte.Clear();
        }
    }

    public class Line : Series
    {
        readonly List<Series> quellen = new List<Series>();

        public ChartPen LinePen { get; } = new ChartPen();

        public void Add(Series source)
        {
            // The source is kept but none of its points are added, so Count is unchanged, whereas
            // TeeChart's Add(Series) copies the source's points.
            quellen.Add(source);
        }
    }

    public class FastLine : Series
    {
        public TreatNullsStyle TreatNulls { get; set; }
        public bool IgnoreNulls { get; set; }
    }
}

namespace Steema.TeeChart.Themes
{
    public class TeeChartTheme
    {
        public TeeChartTheme(Chart chart) { }
        /// <summary>
        /// Does nothing, so no theme is applied, while TeeChart's Apply restyles the chart.
        /// </summary>
        public void Apply() { }
    }
}

namespace Steema.TeeChart.Drawing { sealed class Namensraum { } }
