// Stand-in for Microsoft.Maui.Controls.Window: the window's page and its modal pages.
namespace Microsoft.Maui.Controls
{
    public class Window : NavigableElement, IWindow
    {
        readonly List<Page> modals = new();
        Page page;
        bool activated;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Window), null);

        public Window() { }

        public Window(Page page) => Page = page;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Page Page
        {
            get => page;
            set
            {
                if (ReferenceEquals(page, value)) return;
                var old = page;
                if (old != null)
                {
                    if (activated && modals.Count == 0) old.SendRemoved();
                    RemoveLogicalChild(old);
                }
                page = value;
                if (value != null)
                {
                    if (value.Parent is Element p && !ReferenceEquals(p, this)) p.RemoveLogicalChild(value);
                    AddLogicalChild(value);
                    if (activated && modals.Count == 0) value.SendAppearing();
                }
                OnPropertyChanged(nameof(Page));
            }
        }

        internal IReadOnlyList<Page> Modals => modals.ToList();

        internal bool IsActivated => activated;

        // The page shown on top: the last modal page, or the window's page.
        internal Page TopPage => modals.Count > 0 ? modals[modals.Count - 1] : page;

        // The platform has shown the window.
        internal void Activate()
        {
            if (activated) return;
            activated = true;
            TopPage?.SendAppearing();
        }

        // The platform closes the window: the page shown disappears.
        void IWindow.Destroying()
        {
            if (!activated) return;
            TopPage?.SendDisappearing();
            activated = false;
        }

        /// <summary>
        /// Pushing and popping change the list and send the page events at once, then return
        /// finished tasks, with no animation or platform navigation as in MAUI.
        /// </summary>
        internal Task PushModalAsync(Page modal)
        {
            if (modal == null) throw new ArgumentNullException(nameof(modal));
            if (activated) TopPage?.SendDisappearing();
            modals.Add(modal);
            AddLogicalChild(modal);
            if (activated) modal.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModalAsync()
        {
            if (modals.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            modal.SendRemoved();
            RemoveLogicalChild(modal);
            if (activated) TopPage?.SendAppearing();
            return Task.FromResult(modal);
        }
    }
}
