using INTspector5MAUI.TemplateSelectors;

namespace INTspector5MAUI.ContentViews;

/// <summary>
/// Einfache Vorlage für zusätzliche Daten Diagramme. Verzichtet u.a. auf Trigger und Messmarker.
/// </summary>
public partial class LiveDataAdditionalItemView : ContentView
{
    #region Initialize
    public LiveDataAdditionalItemView() => InitializeComponent();
    #endregion
    #region Set data
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Any other context, including null, clears the series, so a reused view never keeps the
        // previous item's chart.
        if (BindingContext is DiagnosticLiveDataAdditionalItem item)
            LiveChartSeriesBuilder.BuildChart(LiveChart, item);
        else
            LiveChart.Series.Clear();
    }
    #endregion
}
