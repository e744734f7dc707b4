/*
 * Rebuilds the LiveChart series whenever the view's binding context changes, charting a
 * DiagnosticLiveDataItem and emptying the chart for any other context, including null.
 */
using Microsoft.Maui.Controls;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages.PopupPages;

namespace INTspector5MAUI.ContentViews;

public partial class LiveDataItemView : ContentView
{
    public LiveDataItemView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is DiagnosticLiveDataItem item)
        {
            LiveChartSeriesBuilder.BuildChart(LiveChart, item);
        }
        else
        {
            // Without this, series built for an earlier item would stay on the chart.
            LiveChart.Series.Clear();
        }
    }

}
