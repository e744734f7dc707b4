// Stand-in for Mopups.Services.MopupService and Mopups.Interfaces.IPopupNavigation: the stack of popups.
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Interfaces
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Mopups.Services
{
    public class MopupService : IPopupNavigation
    {
        static IPopupNavigation instance;
        readonly List<PopupPage> stack = new();

        public static IPopupNavigation Instance => instance ??= new MopupService();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToList(); }
        }

        /// <summary>
        /// The animate argument is ignored: the page is marked shown and gets Appearing at once,
        /// and a finished task is returned, with no platform popup as in Mopups.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (stack)
            {
                if (stack.Contains(page)) throw new InvalidOperationException("This Page is already pushed");
                stack.Add(page);
            }
            page.IsPopupShown = true;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0) throw new InvalidOperationException("No Page in PopupStack");
                page = stack[stack.Count - 1];
            }
            return RemovePageAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            List<PopupPage> pages;
            lock (stack) pages = stack.ToList();
            if (pages.Count == 0) throw new InvalidOperationException("No Page in PopupStack");
            pages.Reverse();
            foreach (var page in pages) await RemovePageAsync(page, animate);
        }

        /// <summary>
        /// Removal is also immediate, with animate ignored and no platform work done.
        /// </summary>
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (stack)
            {
                if (!stack.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            page.SendRemoved();
            page.IsPopupShown = false;
            return Task.CompletedTask;
        }
    }
}
