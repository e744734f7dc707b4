// Stand-in for Microsoft.Maui.Controls.NavigationPage: a stack of pages, the top one shown.
namespace Microsoft.Maui.Controls
{
    public class NavigationPage : Page
    {
        readonly List<Page> stack = new();

        // The title view belongs to its page: it takes the page's BindingContext.
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null,
            propertyChanged: (b, o, n) =>
            {
                if (b is not Element page) return;
                if (o is View old) page.RemoveLogicalChild(old);
                if (n is View view) page.InsertLogicalChild(0, view);
            });
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), null);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), null);

        public NavigationPage() { }

        public NavigationPage(Page root)
        {
            stack.Add(root);
            AddLogicalChild(root);
        }

        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Page CurrentPage => stack.LastOrDefault();

        public Page RootPage => stack.FirstOrDefault();

        internal IReadOnlyList<Page> Stack => stack.ToList();

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        internal override IEnumerable<Page> ShownPages()
        {
            var current = CurrentPage;
            if (current != null) yield return current;
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated argument is ignored, and the returned task is already complete. In MAUI the
        /// push can animate, and the task completes when the navigation has finished.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (stack.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
            var old = CurrentPage;
            if (HasAppeared) old?.SendDisappearing();
            stack.Add(page);
            AddLogicalChild(page);
            if (HasAppeared) page.SendAppearing();
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            page.SendRemoved();
            RemoveLogicalChild(page);
            if (HasAppeared) CurrentPage?.SendAppearing();
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        /// <summary>
        /// The animated argument is ignored, and the task is already complete. In MAUI, popping to
        /// the root can animate, and the task completes after the navigation.
        /// </summary>
        public Task PopToRootAsync(bool animated)
        {
            if (stack.Count <= 1) return Task.CompletedTask;
            var top = CurrentPage;
            var removed = stack.Skip(1).ToList();
            stack.RemoveRange(1, stack.Count - 1);
            top.SendRemoved();
            foreach (var page in removed)
            {
                if (page != top) page.SendRemoved();
                RemoveLogicalChild(page);
            }
            if (HasAppeared) CurrentPage?.SendAppearing();
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        internal void RemovePage(Page page)
        {
            if (page == CurrentPage && stack.Count > 1)
            {
                PopAsync(false);
                return;
            }
            if (!stack.Remove(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            page.SendRemoved();
            RemoveLogicalChild(page);
        }

        internal void InsertPageBefore(Page page, Page before)
        {
            int index = stack.IndexOf(before);
            if (index < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            stack.Insert(index, page);
            InsertLogicalChild(index, page);
        }

        protected override bool OnBackButtonPressed()
        {
            var current = CurrentPage;
            if (current != null && current.SendBackButtonPressed()) return true;
            if (stack.Count > 1)
            {
                PopAsync();
                return true;
            }
            return false;
        }
    }
}
