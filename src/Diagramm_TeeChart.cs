/*
 * Shows up to four measurement series over time in a TeeChart line chart hosted inside a
 * LinearLayout. Each constructor runs the same setup, which configures the chart, binds each
 * series to the left or right vertical axis and adds the chart as a child view. Callers then
 * append one sample per series with setWert, rebuild all series from a block of stored samples
 * with setWerte, or fill a gap with null points through setPause. NaN values become null points,
 * which break the line at that time. wertAnzahl, set from outside, bounds how many points each
 * series keeps.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Drawing;
using Android.Util;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Themes;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace A550
{
    class Diagramm_TeeChart : LinearLayout
    {
        Context context;
        TChart tChart1;
        Steema.TeeChart.Axis leftAxis, rightAxis, bottomAxis;
        /// <summary>
        /// Series 0 and 2 are drawn against the left axis and series 1 and 3 against the right;
        /// index n in the werte and color arrays always maps to lines[n].
        /// </summary>
        Line[] lines = new Line[4];
        FastLine[] fastLines = new FastLine[4];

        /// <summary>
        /// Number of points each series is trimmed toward. It starts at 0, which leaves setWert
        /// with one point per series and setWerte with none until a caller sets it.
        /// </summary>
        public int wertAnzahl;
        

        public Diagramm_TeeChart(Context context) : base(context)
        {
            Initialize(context);
        }
        public Diagramm_TeeChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }
        public Diagramm_TeeChart(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            this.context = context;
            createLayout();
        }
        LinearLayout createLayout()
        {
            LinearLayout LL = this;

            tChart1 = new TChart(context);
            tChart1.LayoutParameters = (new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            tChart1.Legend.Visible = false;
            //Display the title 
            tChart1.Chart.Title.Text = string.Empty;

            //Evaluate whether to display chart in 2-D or 3-D 
            tChart1.Aspect.View3D = false;

            // The chart panel styling 
            tChart1.Panel.Gradient.Visible = false;
            setAxis();
            setSeries();
            // The theme is applied after the axes and series are set up. The panel settings below
            // come after it, so they take effect over whatever the theme sets.
            TeeChartTheme theme = new TeeChartTheme(tChart1.Chart);
            theme.Apply();
       
            tChart1.Panel.Gradient.Visible = false;
            tChart1.Panel.Transparent = false;
            tChart1.Panel.Color = System.Drawing.Color.FromArgb(255, 217, 217, 217);
            LL.AddView(tChart1);
            return LL;
        }

        private void setAxis()
        {

            leftAxis = tChart1.Axes.Left;
            rightAxis = tChart1.Axes.Right;
            bottomAxis = tChart1.Axes.Bottom;

            //Axis min and max
            leftAxis.Minimum = 0;
            leftAxis.MinimumRound = true;
            leftAxis.MaximumRound = true;
            leftAxis.MinAxisIncrement = 1;
            leftAxis.Labels.Separation = 400;

            rightAxis.MinimumOffset = 0;
            rightAxis.MinimumRound = true;
            rightAxis.MaximumRound = true;
            rightAxis.MinimumOffset = 0;        // kleinster Wert wird Minimum
            rightAxis.MaximumOffset = 0;        // größter Wert wird Maximum
            rightAxis.MinAxisIncrement = 1;
            rightAxis.Labels.Align = Steema.TeeChart.AxisLabelAlign.Default;
            rightAxis.Labels.Separation = 400;
            rightAxis.Title.CustomSize = 600;

            bottomAxis.Labels.DateTimeFormat = "HH:mm:ss";
        }
        private void setSeries()
        {
            for (int n = 0; n < lines.Length; n++)
            {
                lines[n] = new Line();
                lines[n].XValues.DateTime = false;
                lines[n].LinePen.Width = 5;

                fastLines[n] = new FastLine();
                fastLines[n].TreatNulls = TreatNullsStyle.DoNotPaint;
                fastLines[n].IgnoreNulls = false;

                // The FastLine, configured not to paint null points, is passed to the line's Add,
                // and the line is then added to the chart, so chart series order matches array
                // order.
                lines[n].Add(fastLines[n]);
                tChart1.Series.Add(lines[n]);
            }
            lines[0].CustomVertAxis = leftAxis;
            lines[2].CustomVertAxis = leftAxis;
            lines[1].CustomVertAxis = rightAxis;
            lines[3].CustomVertAxis = rightAxis;
        }
        /// <summary>
        /// Appends one sample at time to each series, using werte[n] for lines[n]; values beyond
        /// the fourth are ignored. Old points are removed from the front while the count exceeds
        /// wertAnzahl, so after the add a series holds at most wertAnzahl + 1 points, e.g. 101 when
        /// wertAnzahl is 100.
        /// </summary>
        public void setWert(double[] werte, DateTime time)
        {
            for (int n = 0; n < werte.Length && n < lines.Length; n++)
            {
                while (lines[n].Count > wertAnzahl)
                    lines[n].Delete(0);
                lines[n].Add(time, werte[n]);
                // A NaN sample is still added to keep its time slot, then marked null so no line
                // is drawn through it.
                if (double.IsNaN(werte[n]))
                    lines[n].SetNull(lines[n].Count-1);
            }
        }
        /// <summary>
        /// Replaces each series with the most recent samples of werte, whose first index selects
        /// the series and second the sample. time[k] gives the X value for column k, so time needs
        /// at least as many entries as werte has columns.
        /// </summary>
        public void setWerte(double[,] werte,DateTime[] time)
        {    
            for (int n = 0; n < werte.GetLength(0) && n < lines.Length; n++)
            {
                lines[n].Clear();
                int end = werte.GetLength(1);
                // The window starts wertAnzahl samples before the end but never before 0 or
                // Log_mrw.diagramm_anfang: with 500 columns, wertAnzahl 300 and diagramm_anfang
                // 250, columns 250 to 499 are drawn.
                int start = end - wertAnzahl;
                if (start < 0) start = 0;
                if (start < Log_mrw.diagramm_anfang)
                    start = Log_mrw.diagramm_anfang;
                for (int k = start; k < end; k++)
                {
                    lines[n].Add(time[k], werte[n,k]);
                    if (double.IsNaN(werte[n, k]))
                        lines[n].SetNull(lines[n].Count - 1);
                }
            }
        }
        /// <summary>
        /// Fills a gap after a pause. For each whole second since Log_mrw.wert.measTime, capped at
        /// six, every series gets a null point one second apart starting at that time, so 10
        /// seconds elapsed yields null points at +0 to +5 s. A start time in the future gives no
        /// points.
        /// </summary>
        public void setPause()
        {
            System.DateTime startTime;
            int i, k, sec;
            startTime = Log_mrw.wert.measTime;
            sec = (int)(System.DateTime.Now - startTime).TotalSeconds;
            if (sec > 6)
                sec = 6;
            for(k=0;k<sec;k++)
            {
                for (i = 0; i < lines.Length; i++)
                {
                    while (lines[i].Count > wertAnzahl)
                        lines[i].Delete(0);
                    lines[i].Add(startTime + TimeSpan.FromSeconds(k), double.NaN);
                    lines[i].SetNull(lines[i].Count-1,true);

                }
            }
        }
        public void clear()
        {
            for (int n = 0; n < lines.Length; n++)
                    lines[n].Clear();
        }
        /// <summary>
        /// Colors are assigned by index up to the shorter of the two arrays; series without a
        /// matching entry keep their current color.
        /// </summary>
        public void setColor(System.Drawing.Color[] color)
        {
            for (int n = 0; n < lines.Length && n < color.Length; n++)
                lines[n].Color = color[n];
        }
    }
}
