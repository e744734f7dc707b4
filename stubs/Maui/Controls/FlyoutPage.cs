// Stand-in for Microsoft.Maui.Controls.FlyoutPage: a flyout beside a detail page.
namespace Microsoft.Maui.Controls
{
    public class FlyoutPage : Page
    {
        Page flyout;
        Page detail;

        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false);

        public Page Flyout
        {
            get => flyout;
            // Any value is accepted here, and null just clears the flyout, unlike MAUI, which
            // throws for a null flyout or for one without a Title.
            set
            {
                if (flyout != null) RemoveLogicalChild(flyout);
                flyout = value;
                if (value != null) AddLogicalChild(value);
            }
        }

        public Page Detail
        {
            get => detail;
            set
            {
                var old = detail;
                if (old != null)
                {
                    if (HasAppeared) old.SendDisappearing();
                    RemoveLogicalChild(old);
                }
                detail = value;
                if (value != null)
                {
                    AddLogicalChild(value);
                    if (HasAppeared) value.SendAppearing();
                }
            }
        }

        public bool IsPresented
        {
            get => (bool)GetValue(IsPresentedProperty);
            set => SetValue(IsPresentedProperty, value);
        }

        internal override IEnumerable<Page> ShownPages()
        {
            if (detail != null) yield return detail;
        }

        protected override bool OnBackButtonPressed() => detail != null && detail.SendBackButtonPressed();
    }
}
