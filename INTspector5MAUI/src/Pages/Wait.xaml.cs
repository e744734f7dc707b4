using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Warteseite, während die Datenschicht ein Gerät aufbaut (Geräteauswahl, Demodaten, Datei) oder eine
/// Parameterübertragung läuft.
/// <br/>Ist das Gerät noch nicht vollständig, wartet sie, bis DataCentral die Gerätedaten vollständig meldet, und
/// ersetzt sich dann durch das Gerätemenü. War das Gerät schon vollständig, wartet sie, bis die Übertragung endet,
/// und schließt sich dann, sofern sie noch oben liegt.
/// </summary>
public partial class Wait : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.Wait";

    private IDispatcherTimer WaitTimer;
    private readonly bool isDeviceComplete;
    private bool isDone;

    public Wait()
    {
        try
        {
            InitializeComponent();

            // die Titelleiste der Warteseite bietet nichts an, bis die Seite sich schließt
            BindingContext = new ViewModels.BaseVM { IsEnbTappedHome = false };

            // Read once here, this decides for the page's whole lifetime which of the two waits
            // the timer runs.
            this.isDeviceComplete = App.mDataCentral.GetDataComplete(App.mDataCentral.GetActualDevice());
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".Wait", ex);
        }
    }

    protected override void OnAppearing()
    {
        try
        {
            // OnAppearing runs again whenever a page above this one is popped. The null check
            // keeps a single timer, and isDone stops a finished page from starting a new one.
            if (WaitTimer == null && !isDone)
            {
                WaitTimer = Application.Current.Dispatcher.CreateTimer();
                WaitTimer.Interval = TimeSpan.FromMilliseconds(500);
                WaitTimer.IsRepeating = true;
                WaitTimer.Tick += WaitTimer_Tick;
                WaitTimer.Start();
            }

            base.OnAppearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnAppearing", ex);
        }
    }

    private async void WaitTimer_Tick(object sender, EventArgs e)
    {
        try
        {
            // A tick can still arrive after Stop, for example one that was already queued. isDone
            // turns such ticks into no-ops.
            if (isDone)
            {
                return;
            }

            if (!isDeviceComplete)
            {
                if (App.mDataCentral.GetDataComplete(App.mDataCentral.GetActualDevice()))
                {
                    // Stop runs before the await, so ticks that fire during PushAsync return early
                    // and do not push a second menu.
                    Stop();
                    App.mDataCentral.cC.IsWaitActive = false;   // die Live-Parameter der Seiten werden nun gelesen

                    // das Gerätemenü ersetzt die Warteseite
                    await App.Navigation.PushAsync(new DeviceMenu());
                    // The page is removed only after the menu is on the stack, so Back from the
                    // menu does not return to the wait page.
                    App.Navigation.RemovePage(this);
                }
            }
            else
            {
                EnumFlowControl flowControl = App.mDataCentral.cC.GetFlowControl();
                // These three flow states mean the transfer is still running. Any other state ends
                // the wait.
                if (flowControl != EnumFlowControl.STARTPARAMETERISING
                    && flowControl != EnumFlowControl.READPASSWORT
                    && flowControl != EnumFlowControl.READLIVEPASSWORT)
                {
                    Stop();

                    // The user may have navigated on in the meantime. Popping is done only while
                    // this page is on top, otherwise PopAsync would close a different page.
                    if (App.Navigation.NavigationStack.LastOrDefault() == this)
                    {
                        await App.Navigation.PopAsync();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".WaitTimer_Tick", ex);
        }
    }

    private void Stop()
    {
        isDone = true;
        WaitTimer?.Stop();
    }

    protected override void OnDisappearing()
    {
        try
        {
            // While the wait is not done, the timer keeps running even when the page is covered,
            // so the wait can still finish.
            if (isDone)
            {
                WaitTimer?.Stop();
            }

            base.OnDisappearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnDisappearing", ex);
        }
    }
}
