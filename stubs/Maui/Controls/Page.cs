// Stand-in for Microsoft.Maui.Controls.Page, TemplatedPage and ContentPage: lifecycle and the dialogs
// that the person in front of the program answers.
namespace Microsoft.Maui.Controls
{
    public class Page : VisualElement
    {
        bool appeared;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        // Whether the page is the one shown (a top page of a window, navigation, modal or flyout detail).
        internal bool HasAppeared => appeared;

        // The page is shown as a popup (over the window, outside its tree).
        internal bool IsPopupShown { get; set; }

        protected virtual void OnAppearing() { }

        protected virtual void OnDisappearing() { }

        protected virtual bool OnBackButtonPressed() => false;

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public void SendAppearing()
        {
            if (appeared) return;
            appeared = true;
            SendLoaded();
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var page in ShownPages()) page.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!appeared) return;
            foreach (var page in ShownPages()) page.SendDisappearing();
            appeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        // The page has left the navigation for good.
        internal void SendRemoved()
        {
            SendDisappearing();
            foreach (var page in ShownPages()) page.SendRemoved();
            SendUnloaded();
        }

        // Pages inside this one that are shown with it.
        internal virtual IEnumerable<Page> ShownPages() => Enumerable.Empty<Page>();

        /// <summary>
        /// The question goes to HostUser.AskAsync instead of appearing as a platform alert dialog,
        /// as it does in MAUI.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
            => HostUser.AskAsync("alert", title, message, null, cancel, null);

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            string answer = await HostUser.AskAsync("alert", title, message, accept, cancel, null);
            return answer != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var options = new List<string>();
            if (destruction != null) options.Add(destruction);
            if (buttons != null) options.AddRange(buttons);
            return HostUser.AskAsync("actionsheet", title, null, null, cancel, options.ToArray());
        }

        /// <summary>
        /// The placeholder, maxLength and keyboard arguments are ignored here. MAUI applies them to
        /// the prompt's entry field.
        /// </summary>
        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
            => HostUser.AskAsync("prompt", title, message, accept, cancel, string.IsNullOrEmpty(initialValue) ? null : new[] { initialValue });
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (b, o, n) => ((TemplatedPage)b).templateHost.TemplateChanged((ControlTemplate)n));

        internal readonly TemplateHost templateHost;

        public TemplatedPage() => templateHost = new TemplateHost(this);

        public ControlTemplate ControlTemplate
        {
            get => (ControlTemplate)GetValue(ControlTemplateProperty);
            set => SetValue(ControlTemplateProperty, value);
        }

        protected object GetTemplateChild(string name) => templateHost.FindInTemplate(name);
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).templateHost.ContentChanged((View)o, (View)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

    }
}
