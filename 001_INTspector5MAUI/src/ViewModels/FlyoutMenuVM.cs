using System.Collections.ObjectModel;
using System.Windows.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Das Menü der App: die Einstiege Geräteauswahl, Demodaten und Datenverwaltung
    /// </summary>
    public class FlyoutMenuVM : BaseVM
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.FlyoutMenuVM";

        private bool _IsVisibleListView = true;
        /// <summary>
        /// Die Einträge sind nur auf den Seiten sichtbar, die das Menü zulassen (Startseite und Auswahlseiten)
        /// </summary>
        public bool IsVisibleListView
        {
            get { return this._IsVisibleListView; }
            set
            {
                try { SetProperty(ref this._IsVisibleListView, value); }
                catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".IsVisibleListView", ex); }
            }
        }

        /// <summary>
        /// Einträge des Menüs; Key ist der Name der Seite (EnumPages)
        /// </summary>
        public ObservableCollection<ButtonOverviewItem> MenuItems { get; } = new ObservableCollection<ButtonOverviewItem>();

        public ICommand MenuTappedCommand { get; }

        public FlyoutMenuVM()
        {
            try
            {
                this.Title = "INTspector5";

                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DeviceSelection"), Key = nameof(EnumPages.DeviceSelection) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DemodataSelection"), Key = nameof(EnumPages.DemodataSelection) });
                this.MenuItems.Add(new ButtonOverviewItem { Title = App.mDataCentral.GetLocalizedString("b_DataManagement"), Key = nameof(EnumPages.Datamanagement) });

                this.MenuTappedCommand = new Command<string>(this.OnMenuTapped);
            }
            catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".FlyoutMenuVM", ex); }
        }

        private async void OnMenuTapped(string key)
        {
            try
            {
                if (Application.Current.MainPage is FlyoutPage flyoutPage)
                {
                    flyoutPage.IsPresented = false;
                }

                switch (Enum.Parse<EnumPages>(key))
                {
                    case EnumPages.DeviceSelection:
                        await App.Navigation.PushAsync(new DeviceSelection());
                        break;
                    case EnumPages.DemodataSelection:
                        if (Preferences.Get(App.keyVariante, App.VarianteDefault) == Variante.DRASATOR)
                        {
                            await App.Navigation.PushAsync(new DemodataSelectionDRASATOR());
                        }
                        else
                        {
                            await App.Navigation.PushAsync(new DemodataSelection());
                        }
                        break;
                    case EnumPages.Datamanagement:
                        List<EnumDatamanagementOpenShow> listOpen =
                            [
                                EnumDatamanagementOpenShow.kdd,
                                EnumDatamanagementOpenShow.kpd,
                                EnumDatamanagementOpenShow.kpf
                            ];
                        await App.Navigation.PushAsync(new DatamanagementFile(listOpen, null));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { INTError.ErrEintrag(FlyoutMenuVM.TAG + ".OnMenuTapped", ex); }
        }
    }
}
