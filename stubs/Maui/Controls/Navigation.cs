// Stand-in for Microsoft.Maui.Controls.INavigation: the page stack of the nearest NavigationPage and the
// modal stack of the window.
namespace Microsoft.Maui.Controls
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    internal sealed class NavigationProxy : INavigation
    {
        readonly Element owner;

        public NavigationProxy(Element owner) => this.owner = owner;

        NavigationPage NavigationPage
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                    if (e is NavigationPage nav) return nav;
                // An element outside the window's tree (a page not shown yet, the window itself) uses the window's navigation.
                var window = Window;
                var top = window?.TopPage;
                while (top != null)
                {
                    if (top is NavigationPage nav) return nav;
                    top = top is FlyoutPage flyout ? flyout.Detail : null;
                }
                return null;
            }
        }

        Window Window
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                    if (e is Window w) return w;
                return Application.Current?.Windows.FirstOrDefault();
            }
        }

        NavigationPage RequireNavigationPage()
            => NavigationPage ?? throw new InvalidOperationException("PushAsync is not supported globally on Windows, please use a NavigationPage.");

        Window RequireWindow() => Window ?? throw new InvalidOperationException("The page has no window.");

        public IReadOnlyList<Page> NavigationStack => NavigationPage?.Stack ?? (IReadOnlyList<Page>)Array.Empty<Page>();

        public IReadOnlyList<Page> ModalStack => Window?.Modals ?? (IReadOnlyList<Page>)Array.Empty<Page>();

        public void InsertPageBefore(Page page, Page before) => RequireNavigationPage().InsertPageBefore(page, before);

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated) => RequireNavigationPage().PopAsync(animated);

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        /// <summary>
        /// The animated flag is dropped on both modal calls in this stub, while MAUI passes it on
        /// to animate the modal transition.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated) => RequireWindow().PopModalAsync();

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated) => RequireNavigationPage().PopToRootAsync(animated);

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated) => RequireNavigationPage().PushAsync(page, animated);

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated) => RequireWindow().PushModalAsync(page);

        public void RemovePage(Page page) => RequireNavigationPage().RemovePage(page);
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) => Page = page;
        public Page Page { get; }
    }
}
