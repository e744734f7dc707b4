/*
 * Rebuilds a Syncfusion cartesian chart from a live-data view model. It clears the chart's series
 * and axes, then adds one category X axis and two numeric Y axes. It then adds one fast line
 * series for each legend item. Both overloads run the same steps for their two view model types.
 * Each series binds to its legend item's Values through the X and Y property paths. A
 * PropertyChanged handler keeps each series linked to its item, so later changes to the item's
 * checked state or colour reach the chart.
 */
using INTspector5MAUI.TemplateSelectors;

namespace INTspector5MAUI.ContentViews
{
    /// <summary>
    /// Builds Syncfusion chart axes and series from a diagnostic live-data chart VM.
    /// </summary>
    public static class LiveChartSeriesBuilder
    {
        /// <summary>
        /// Replaces whatever the chart showed before with axes and series taken from this view
        /// model.
        /// </summary>
        public static void BuildChart(Syncfusion.Maui.Charts.SfCartesianChart chart, DiagnosticLiveDataItem vm)
        {
            ArgumentNullException.ThrowIfNull(chart);
            ArgumentNullException.ThrowIfNull(vm);

            // Clearing first lets repeated calls on the same chart rebuild it instead of stacking
            // extra series and axes.
            chart.Series.Clear();
            chart.XAxes.Clear();
            chart.YAxes.Clear();

            // AutoScrollingDelta 600 with mode End keeps the view on the newest 600 categories as
            // samples arrive. Interval 3 labels every third category, and the labels are rotated
            // 30 degrees.
            var xAxis = new Syncfusion.Maui.Charts.CategoryAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                Name = "primaryX",
                AutoScrollingDelta = 600,
                AutoScrollingMode = Syncfusion.Maui.Charts.ChartAutoScrollingMode.End,
                Interval = 3,
                LabelRotation = 30
            };
            // SetAppTheme picks the light or dark text colour to follow the app theme, so labels
            // stay readable in both.
            xAxis.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);

            chart.XAxes.Add(xAxis);

            // Series refer to Y axes by name, so "primaryY" and "secondaryY" must match the
            // YAxisName values assigned in the loop below.
            var yAxis = new Syncfusion.Maui.Charts.NumericalAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                RangePadding = (Syncfusion.Maui.Charts.NumericalPadding)4,
                Name = "primaryY",
            };
            yAxis.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            chart.YAxes.Add(yAxis);

            var yAxis2 = new Syncfusion.Maui.Charts.NumericalAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                RangePadding = (Syncfusion.Maui.Charts.NumericalPadding)4,
                Name = "secondaryY",
                CrossesAt = double.MaxValue,
            };
            yAxis2.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            chart.YAxes.Add(yAxis2);

            yAxis.Title.Text = vm.yAxisPrimary;
            yAxis.Title.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            // The secondary title text is also scanned in the loop below to decide which series
            // move onto this axis.
            yAxis2.Title.Text = vm.yAxisSecondary;
            yAxis2.Title.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);

            // The legend index i gives a one-based series number, i + 1, which the secondary-axis
            // test matches.
            for (int i = 0; i < vm.LegendItems.Count; i++)
            {
                var li = vm.LegendItems[i];
                var series = new Syncfusion.Maui.Charts.FastLineSeries
                {
                    ItemsSource = li.Values,
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    Fill = li.LegendColor,
                    IsVisible = li.LegendChecked,
                    StrokeWidth = 2,
                    YAxisName = "primaryY",
                };

                // If yAxisSecondary is "Pressure (2)", the series at index 1 matches "(2)" and is
                // plotted against the secondary axis. A null or empty title leaves every series on
                // the primary axis.
                if (!string.IsNullOrEmpty(vm.yAxisSecondary) && vm.yAxisSecondary.Contains($"({i + 1})"))
                    series.YAxisName = "secondaryY";

                // The handler captures this item and this series. A later toggle or colour change
                // then updates only this line, without a rebuild.
                li.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(li.LegendChecked))
                        MainThread.BeginInvokeOnMainThread(() => series.IsVisible = li.LegendChecked);
                    if (e.PropertyName == nameof(li.LegendColor))
                        MainThread.BeginInvokeOnMainThread(() => series.Fill = li.LegendColor);
                };

                // Series are added in legend order, so the chart's series index matches the legend
                // index.
                chart.Series.Add(series);
            }
        }

        /// <summary>
        /// Same steps as the other overload, applied to the additional live-data view model.
        /// </summary>
        public static void BuildChart(Syncfusion.Maui.Charts.SfCartesianChart chart, DiagnosticLiveDataAdditionalItem vm)
        {
            ArgumentNullException.ThrowIfNull(chart);
            ArgumentNullException.ThrowIfNull(vm);

            chart.Series.Clear();
            chart.XAxes.Clear();
            chart.YAxes.Clear();

            var xAxis = new Syncfusion.Maui.Charts.CategoryAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                Name = "primaryX",
                AutoScrollingDelta = 600,
                AutoScrollingMode = Syncfusion.Maui.Charts.ChartAutoScrollingMode.End,
                Interval = 3,
                LabelRotation = 30
            };
            xAxis.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);

            chart.XAxes.Add(xAxis);

            var yAxis = new Syncfusion.Maui.Charts.NumericalAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                RangePadding = (Syncfusion.Maui.Charts.NumericalPadding)4,
                Name = "primaryY",
            };
            yAxis.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            chart.YAxes.Add(yAxis);

            var yAxis2 = new Syncfusion.Maui.Charts.NumericalAxis
            {
                Title = new Syncfusion.Maui.Charts.ChartAxisTitle(),
                RangePadding = (Syncfusion.Maui.Charts.NumericalPadding)4,
                Name = "secondaryY",
                CrossesAt = double.MaxValue,
            };
            yAxis2.LabelStyle.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            chart.YAxes.Add(yAxis2);

            yAxis.Title.Text = vm.yAxisPrimary;
            yAxis.Title.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);
            yAxis2.Title.Text = vm.yAxisSecondary;
            yAxis2.Title.SetAppTheme(Syncfusion.Maui.Charts.ChartLabelStyle.TextColorProperty, Helpers.UIResources.TextColorLight, Helpers.UIResources.TextColorDark);

            for (int i = 0; i < vm.LegendItems.Count; i++)
            {
                var li = vm.LegendItems[i];
                var series = new Syncfusion.Maui.Charts.FastLineSeries
                {
                    ItemsSource = li.Values,
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    Fill = li.LegendColor,
                    IsVisible = li.LegendChecked,
                    StrokeWidth = 2,
                    YAxisName = "primaryY",
                };

                // Same one-based "(n)" match as above: a series moves to the secondary axis when
                // its number appears in the secondary title.
                if (!string.IsNullOrEmpty(vm.yAxisSecondary) && vm.yAxisSecondary.Contains($"({i + 1})"))
                    series.YAxisName = "secondaryY";

                li.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(li.LegendChecked))
                        MainThread.BeginInvokeOnMainThread(() => series.IsVisible = li.LegendChecked);
                    if (e.PropertyName == nameof(li.LegendColor))
                        MainThread.BeginInvokeOnMainThread(() => series.Fill = li.LegendColor);
                };

                chart.Series.Add(series);
            }
        }
    }
}
