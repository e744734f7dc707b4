/*
 * Shows a list of parameter registers chosen for transfer, bound to a view model built from that
 * list and the transfer type, and lays the list out in one or two columns. When the page
 * disappears it restores the device link. With a connection, it reloads live parameters and
 * restarts parameter loading without flow control. It then resets the link's identification fields
 * for access level 0, and for passkey-pairing devices it sets flow control again according to the
 * connection type.
 */
using System;
using System.Collections.Generic;
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using XamarinDatalayerPCL.Enums;
using DAO = XamarinDatalayerPCL.DAO;
using Microsoft.Maui.Devices;
using XamarinDatalayerPCL.Misc;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI;

namespace INTspector5MAUI.Pages
{
    public partial class ParameterTransfer : ContentPage
    {
        private static string TAG = "INTspector5MAUI.Pages.ParameterTransfer";
        private GridItemsLayout _grid;

        public ParameterTransfer(
            System.Collections.Generic.List<XamarinDatalayerPCL.DAO.DAOParaRegister> toTransfer,
            INTspector5MAUI.ViewModels.ParaTransferTyp typ)
        {
            InitializeComponent();
            BindingContext = new ParameterTransferVM(toTransfer, typ);
            // die Titelleiste der Übertragung bietet nichts an; ParameterTransferVM hat keine Befehle der Titelleiste
            NavigationPage.GetTitleView(this).BindingContext = new BaseVM { IsEnbTappedHome = false };

            _grid = cvItems.ItemsLayout as GridItemsLayout;
            // The list starts with one column until a size change recomputes the span.
            _grid.Span = 1;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            ChangeSize();
        }

        private void ChangeSize()
        {
            // The grid stays null when the list's layout is not a GridItemsLayout, and then the
            // span is left alone.
            if (_grid == null) return;

            if (DeviceInfo.Platform == DevicePlatform.Android ||
                DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _grid.Span = 1;
                return;
            }

            // Only desktop platforms get here; a width of 720 keeps one column, while 721 or more
            // gives two.
            _grid.Span = Width <= 720 ? 1 : 2;
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Live-Parameter und Parameter werden nur über eine Verbindung zum Gerät wieder gelesen
                if (DataCentral.comm != null)
                {
                    // Flow control is switched off before parameter loading restarts, so the
                    // reload runs without it.
                    App.mDataCentral.cC.ResetLiveParaRefreshCounter();
                    App.mDataCentral.cC.UpdateLiveParameter(App.mDataCentral.GetActualDevice());
                    App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WITHOUT);
                    App.mDataCentral.cC.ParaStart(XamarinDatalayerPCL.Misc.Helpers.PARASTATUS.DATENLADEN, EnumFlowControl.WITHOUT, "");
                }

                // With no stored preference, the level comes from App.AccessLevelDefault; level 0
                // gets fixed identification, start and check values.
                if (Preferences.Get("AccessLevel", App.AccessLevelDefault) == 0)
                {
                    App.mDataCentral.cC.KENNUNG = "E";
                    App.mDataCentral.cC.STARTPARA = "6351E77D6E";
                    App.mDataCentral.cC.PRUEFPARA = "BF";
                }

                if (App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.XBLE_PAIRING_WITH_PASSKEY) ||
                    App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.XBLE_PAIRING_WITH_PASSKEY_WORKAROUND))
                {
                    // An MQTT connection stays without flow control; other connection types switch
                    // to XON flow control and resynchronize real time.
                    if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.MQTT)
                        App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WITHOUT);
                    else
                    {
                        App.mDataCentral.cC.SetFlowControl(EnumFlowControl.XON_FC);
                        App.mDataCentral.cC.RealTimeSync();
                    }
                }

                base.OnDisappearing();
            }
            catch (Exception err)
            {
                // Any exception is logged under this page's tag and not rethrown.
                INTError.ErrEintrag(TAG + ".OnDisappearing", err);
            }
        }
    }
}
