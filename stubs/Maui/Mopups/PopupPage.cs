// Stand-in for Mopups.Pages.PopupPage: a page shown over the window's pages.
using Mopups.Services;

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public event EventHandler BackgroundClicked;

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // The person clicked beside the popup.
        public async Task SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked()) await MopupService.Instance.RemovePageAsync(this);
        }
    }
}
