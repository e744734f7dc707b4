/*
 * Code-behind for a MAUI page that shows device information through a DeviceInformationVM set as
 * its BindingContext. The constructor creates the view model and sets its title from the stored
 * variant and the active device. It then follows size changes so the column count tracks the
 * window width. While the page is visible, the view model listens for app theme changes; on
 * leaving, the page unsubscribes it and calls CheckChange. Each step catches its own exceptions
 * and logs them under a tag naming the method.
 */
using XamarinDatalayerPCL.Misc;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Helpers;

namespace INTspector5MAUI.Pages;
using Misc = XamarinDatalayerPCL.Misc;

public partial class DeviceInformation : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.DeviceInformation";
    private GridItemsLayout _grid;
    private ViewModels.DeviceInformationVM viewModel;
    /// <summary>
    /// Resolved from the data central's current device when the page is constructed, before the
    /// constructor body runs.
    /// </summary>
    private XamarinDatalayerPCL.DAO.DAODeviceSimpleNew dBDevice = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());
    private List<string> buttonsDocumentation = new List<string>();
    private List<string> buttonsLink = new List<string>();
    public DeviceInformation()
    {
     
        try
        {
            // BuildPage must run before SetUp and ChangeSize, because both dereference viewModel;
            // if it were missing, SetUp's null access would be caught and logged there, while
            // ChangeSize's would reach this catch.
            InitializeComponent();
            BuildPage();
            SetUp();
            SizeChanged += OnSizeChanged;
            ChangeSize();
        }
        catch (Exception ex)
        {
            Misc.INTError.ErrEintrag(TAG + ".DeviceInformation", ex);
        }
    }

    void OnSizeChanged(object sender, EventArgs e)
    {
        ChangeSize();
    }
    void ChangeSize()
    {
        int columns;
        // On Android and iOS the layout is always one column. Elsewhere a width of 800 gives 2 and
        // 720 gives 1; before the first layout Width is still -1, so the first call yields 1.
        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            columns = 1;
        }
        else
        {
            columns = Width > 720 ? 2 : 1;
        }
        viewModel.Columns = columns;
    }
    void BuildPage()
    {
        try
        {
            // The guard keeps BuildPage and OnAppearing from replacing a view model that already
            // holds state.
            if (viewModel == null)
                BindingContext = viewModel = new ViewModels.DeviceInformationVM();
         }
        catch (Exception ex)
        {
            Misc.INTError.ErrEintrag(TAG + ".BuildPage", ex);
        }
    }

    void SetUp()
    {
        try
        {
           
            Helpers.DocumentationHelper dokuHelper = new Helpers.DocumentationHelper();
            XamarinDatalayerPCL.DAO.DAODeviceSimpleNew dAOSimpleNew = App.mDataCentral.GetActiveDAODeviceSimple();
            int variante = Preferences.Get(App.keyVariante, App.VarianteDefault);
            switch (variante)
            {
                case Variante.DRASATOR_INTEGRATION:
                    // Only this variant adds article and serial number to the title, and only on
                    // Windows or tablets. Variants not listed in the switch leave the title
                    // unchanged.
                    if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.WinUI || Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
                    {
                        viewModel.Title = App.mDataCentral.GetLocalizedString("b_DeviceInformation") + " - " + dAOSimpleNew.ArticleNr + " : " + dAOSimpleNew.dAODevice.Seriennr.ToString();
                    }
                    else
                    {
                        viewModel.Title = App.mDataCentral.GetLocalizedString("b_DeviceInformation");
                    }
                    break;
                case Variante.RENTADEX_ORIGINAL:           
                case Variante.AIR_SENSOR:           
                case Variante.MONITORING_ACTUAL:            
                case Variante.PERFECT_INTsPECTOR:
                    viewModel.Title = App.mDataCentral.GetLocalizedString("b_DeviceInformation");
                    break;
            }
 
        }
        catch (Exception ex)
        {
            Misc.INTError.ErrEintrag(TAG + ".SetUp", ex);
        }
    }

    protected override void OnAppearing()
    {
        try
        {
            // The handler is added on every appearance and removed in OnDisappearing, so it stays
            // attached only once while the page is shown.
            if (viewModel == null)
                BindingContext = viewModel = new ViewModels.DeviceInformationVM();

            // registrieren, damit auf Wechsel des ThemesTyps reagiert werden kann
            Microsoft.Maui.Controls.Application.Current.RequestedThemeChanged += viewModel.OnAppThemeChanged;

            base.OnAppearing();
        }
        catch (Exception ex)
        {
            Misc.INTError.ErrEintrag(TAG + ".OnAppearing", ex);
        }

    }

    protected override void OnDisappearing()
    {
        try
        {
            // Abbestellen der Eventverarbeitung bevor die Page verlassen wird
            Microsoft.Maui.Controls.Application.Current.RequestedThemeChanged -= viewModel.OnAppThemeChanged;

            base.OnDisappearing();
            // The pattern match skips CheckChange if BindingContext is null or has been replaced
            // by another type.
            if (BindingContext is ViewModels.DeviceInformationVM info)
            {
                info.CheckChange();
            }
        }
        catch (Exception ex)
        {
            Misc.INTError.ErrEintrag(TAG + ".OnDisappearing", ex);

        }

    }

}
