// Stand-in for Syncfusion.Maui.Charts: the chart keeps its axes, series and their ItemsSource; drawing is the renderer's.
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Charts
{
    public abstract class ChartBase : View
    {
        internal const string UnlicensedMessage = "This application was built using a trial version of Syncfusion Essential Studio. "
            + "To remove the license validation message permanently, a valid license key must be included.";

        protected ChartBase()
        {
            // Without a licence the chart says so.
            if (!Syncfusion.Licensing.SyncfusionLicenseProvider.IsLicensed)
                AddLogicalChild(new Label { Text = UnlicensedMessage });
        }
    }

    public class SfCartesianChart : ChartBase
    {
        public static readonly BindableProperty ZoomPanBehaviorProperty = BindableProperty.Create(nameof(ZoomPanBehavior), typeof(ChartZoomPanBehavior), typeof(SfCartesianChart), null);

        public SfCartesianChart()
        {
            Series = new ChartCollection<CartesianSeries>(this);
            XAxes = new ChartCollection<ChartAxis>(this);
            YAxes = new ChartCollection<RangeAxisBase>(this);
        }

        public ObservableCollection<CartesianSeries> Series { get; }
        public ObservableCollection<ChartAxis> XAxes { get; }
        public ObservableCollection<RangeAxisBase> YAxes { get; }

        public ChartZoomPanBehavior ZoomPanBehavior
        {
            get => (ChartZoomPanBehavior)GetValue(ZoomPanBehaviorProperty);
            set => SetValue(ZoomPanBehaviorProperty, value);
        }
    }

    // Axes and series of a chart take its BindingContext.
    internal sealed class ChartCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;

        public ChartCollection(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.AddLogicalChild(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            owner.RemoveLogicalChild(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items) owner.RemoveLogicalChild(item);
        }
    }

    public enum ZoomMode
    {
        X,
        Y,
        XY,
    }

    public class ChartBehavior : BindableObject
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableDoubleTap { get; set; } = true;
        public bool EnableSelectionZooming { get; set; }
        public bool EnableDirectionalZooming { get; set; }
        public bool EnablePinchZooming { get; set; } = true;
        public bool EnablePanning { get; set; } = true;
        public ZoomMode ZoomMode { get; set; } = ZoomMode.XY;
    }

    public class ChartLabelStyle : Element
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ChartLabelStyle), null);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }

    public class ChartAxisLabelStyle : ChartLabelStyle
    {
    }

    public class ChartAxisTitle : ChartLabelStyle
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartAxisTitle), string.Empty);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public enum ChartAutoScrollingMode
    {
        Start,
        End,
    }

    public abstract class ChartAxis : Element
    {
        public string Name { get; set; }
        public ChartAxisTitle Title { get; set; }
        public ChartAxisLabelStyle LabelStyle { get; set; } = new ChartAxisLabelStyle();
        public double AutoScrollingDelta { get; set; } = double.NaN;
        public ChartAutoScrollingMode AutoScrollingMode { get; set; } = ChartAutoScrollingMode.End;
        public double LabelRotation { get; set; }
        public object CrossesAt { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
        public double Interval { get; set; } = double.NaN;
    }

    public enum NumericalPadding
    {
        Auto,
        Additional,
        Normal,
        Round,
        None,
        RoundStart,
        RoundEnd,
        PrependInterval,
        AppendInterval,
    }

    public abstract class RangeAxisBase : ChartAxis
    {
    }

    public class NumericalAxis : RangeAxisBase
    {
        public NumericalPadding RangePadding { get; set; } = NumericalPadding.Auto;
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public abstract class ChartSeries : Element
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries), null);
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(ChartSeries), null);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ChartSeries), true);

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

    }

    public abstract class CartesianSeries : ChartSeries
    {
        /// <summary>
        /// This is a plain property here, so it cannot take a binding; in Syncfusion XBindingPath
        /// is bindable.
        /// </summary>
        public string XBindingPath { get; set; }
        public string YAxisName { get; set; }
    }

    public abstract class XYDataSeries : CartesianSeries
    {
        public string YBindingPath { get; set; }
    }

    public class FastLineSeries : XYDataSeries
    {
        public double StrokeWidth { get; set; } = 1;
    }
}
