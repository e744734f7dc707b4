// The platform head's part: starts the app on the UI thread and carries out the user's commands there.
using System.Globalization;
using System.Reflection;
using Mopups.Services;

namespace INTspector5.Host
{
    public sealed class Session
    {
        const string AppAssembly = "INTspector5MAUI";
        const string AppStart = "INTspector5MAUI.MauiProgram";
        static readonly TimeSpan Settling = TimeSpan.FromMilliseconds(300);
        static readonly TimeSpan UiTimeout = TimeSpan.FromSeconds(30);

        readonly ConsoleUser user;
        INTspector5.Device.StandInDevice plugged;
        List<Target> targets = new();
        VisualElement focused;

        public Session(ConsoleUser user) => this.user = user;

        #region Start
        // Starts the app as a platform head does: MauiProgram.CreateMauiApp(), the App, its window, OnStart.
        public bool Start()
        {
            var start = Assembly.Load(AppAssembly).GetType(AppStart)?.GetMethod("CreateMauiApp", BindingFlags.Public | BindingFlags.Static);
            if (start == null)
            {
                Console.WriteLine($"{AppStart}.CreateMauiApp() is not in the app ({AppAssembly}): the app has no start yet.");
                return false;
            }
            // The app's start may take long (its database): it is waited for without a limit.
            bool started = Ui(() =>
            {
                var mauiApp = (MauiApp)start.Invoke(null, null);
                var platform = new PlatformApplication(mauiApp.Services);
                IPlatformApplication.Current = platform;
                platform.Application = mauiApp.Services.GetService(typeof(IApplication)) as IApplication;
                if (platform.Application == null)
                {
                    Console.WriteLine("The MauiApp has no Application.");
                    return false;
                }
                platform.Application.CreateWindow(null);
                return true;
            }, Timeout.InfiniteTimeSpan);
            if (started)
                Settle();
            return started;
        }

        // Closes the app's window as the platform does when the user closes it.
        public void Close() => Ui(() => { foreach (var window in Application.Current?.Windows ?? new List<Window>()) ((IWindow)window).Destroying(); return true; });
        #endregion

        #region Commands
        // Carries out one command and prints the screen; false ends the program.
        public bool Execute(string line)
        {
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1);
            string error;
            switch (command)
            {
                case "show":
                    error = null;
                    break;
                case "tap":
                    error = WithTarget(rest, out var tapped, out _) ?? Tap(tapped);
                    break;
                case "type":
                    error = WithTarget(rest, out var typed, out string text) ?? Type(typed, text);
                    break;
                case "pick":
                    error = WithTarget(rest, out var picked, out string index) ?? Pick(picked, index);
                    break;
                case "back":
                    error = Back();
                    break;
                case "answer":
                    error = user.Answer(rest);
                    break;
                case "wait":
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) || seconds < 0)
                        error = "wait SECONDS";
                    else
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(seconds));
                        error = null;
                    }
                    break;
                case "plug":
                    error = Plug(rest.Trim());
                    break;
                case "unplug":
                    error = Unplug();
                    break;
                case "quit":
                case "exit":
                    return false;
                default:
                    error = "commands: show, tap n, type n TEXT, pick n INDEX, back, answer TEXT, wait SECONDS, plug [FILE], unplug, quit";
                    break;
            }
            if (error != null)
            {
                Console.WriteLine(error);
                return true;
            }
            Settle();
            Show();
            return true;
        }

        string WithTarget(string rest, out Target target, out string argument)
        {
            target = null;
            argument = "";
            if (user.Current != null)
                return "answer the open question first (answer TEXT)";
            rest = rest.TrimStart();
            int space = rest.IndexOf(' ');
            string number = space < 0 ? rest : rest.Substring(0, space);
            argument = space < 0 ? "" : rest.Substring(space + 1);
            if (!int.TryParse(number, out int n) || n < 1 || n > targets.Count)
                return targets.Count == 0 ? "nothing on the screen can be used" : $"use a number from 1 to {targets.Count}";
            target = targets[n - 1];
            return null;
        }

        string Tap(Target target)
        {
            return Ui(() =>
            {
                LeaveFocus(target.Element);
                switch (target.Kind)
                {
                    // SendClicked alone stands for the tap here; on a device the platform raises
                    // Pressed and Released before Clicked.
                    case "button":
                        ((Button)target.Element).SendClicked();
                        break;
                    case "tap":
                        var view = (View)target.Element;
                        // Every TapGestureRecognizer on the view gets one tap, whatever its
                        // NumberOfTapsRequired; on a device a recognizer fires only after its
                        // number of taps.
                        foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            recognizer.SendTapped(view);
                        break;
                    case "item":
                        if (target.Element is ListView listView)
                            listView.NotifyRowTapped(target.Index);
                        else
                            ((SelectableItemsView)target.Element).SelectItem(target.Item);
                        break;
                    case "check":
                        var check = (CheckBox)target.Element;
                        check.IsChecked = !check.IsChecked;
                        break;
                    case "switch":
                        var toggle = (Switch)target.Element;
                        toggle.IsToggled = !toggle.IsToggled;
                        break;
                    case "entry":
                    case "search":
                        Focus((VisualElement)target.Element);
                        break;
                    case "picker":
                        return "pick n INDEX chooses in a picker";
                    case "slider":
                        return "type n VALUE sets a slider";
                }
                return null;
            });
        }

        string Type(Target target, string text)
        {
            return Ui(() =>
            {
                LeaveFocus(target.Element);
                switch (target.Kind)
                {
                    case "entry":
                        var entry = (Entry)target.Element;
                        Focus(entry);
                        // The whole text arrives in one change and Completed always follows; on a
                        // device Text changes with each keystroke and Completed comes only when
                        // the user presses the return key.
                        entry.Text = text;
                        entry.SendCompleted();
                        LeaveFocus(null);
                        return null;
                    case "search":
                        var search = (SearchBar)target.Element;
                        Focus(search);
                        // As with an entry, the text is set at once and the search is always sent,
                        // as if the user had pressed the search key.
                        search.Text = text;
                        search.OnSearchButtonPressed();
                        LeaveFocus(null);
                        return null;
                    case "slider":
                        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                            return "type n VALUE (a number)";
                        ((Slider)target.Element).Value = value;
                        return null;
                    default:
                        return "type n TEXT is for an entry or a search bar";
                }
            });
        }

        string Pick(Target target, string argument)
        {
            if (target.Kind != "picker")
                return "pick n INDEX is for a picker";
            if (!int.TryParse(argument.Trim(), out int index))
                return "pick n INDEX (a number)";
            return Ui(() =>
            {
                var picker = (Picker)target.Element;
                int count = Screen.PickerItems(picker).Count;
                // -1 is let through and clears the choice, which a user cannot do from a picker's
                // list on a device.
                if (index < -1 || index >= count)
                    return $"the picker has the indexes 0 to {count - 1}";
                LeaveFocus(picker);
                picker.SelectedIndex = index;
                return null;
            });
        }

        // The back button: the top popup, then the top modal page, then the navigation stack.
        string Back()
        {
            if (user.Current != null)
                return "answer the open question first (answer TEXT)";
            return Ui(() =>
            {
                LeaveFocus(null);
                var popups = MopupService.Instance.PopupStack;
                if (popups.Count > 0)
                {
                    if (!popups[popups.Count - 1].SendBackButtonPressed())
                        Observe(MopupService.Instance.PopAsync());
                    return null;
                }
                var app = Application.Current;
                var page = app?.Windows.FirstOrDefault()?.Page ?? app?.MainPage;
                if (page == null)
                    return "no window";
                var modal = page.Navigation.ModalStack;
                var top = modal.Count > 0 ? modal[modal.Count - 1] : page;
                if (!top.SendBackButtonPressed())
                {
                    if (modal.Count > 0)
                        Observe(page.Navigation.PopModalAsync());
                    else
                        return "nothing to go back to";
                }
                return null;
            });
        }

        // The platform's part when a USB adapter is plugged in: the stand-in device with its memory file (the default
        // file without a path) is handed to the app; pulled out, the app is told so.
        string Plug(string file)
        {
            if (plugged != null)
                return "a device is plugged in already (unplug)";
            if (file.Length > 0 && !File.Exists(file))
                return "no device file " + file;
            try
            {
                plugged = new INTspector5.Device.StandInDevice(file.Length > 0 ? file : null);
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                return "not a device file: " + ex.Message;
            }
            return Ui(() =>
            {
                Observe(INTspector5MAUI.App.USBDeviceAttached(plugged));
                return (string)null;
            });
        }

        string Unplug()
        {
            if (plugged == null)
                return "no device is plugged in";
            plugged = null;
            return Ui(() =>
            {
                INTspector5MAUI.App.USBDeviceDetached();
                return (string)null;
            });
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            element.Focus();
            focused = element;
        }

        // Takes the focus from the element that has it, unless the next action is on that element.
        void LeaveFocus(Element next)
        {
            if (focused == null || focused == next)
                return;
            var element = focused;
            focused = null;
            element.Unfocus();
        }
        #endregion

        #region Screen
        public void Show()
        {
            var screen = Ui(() => Screen.Build(user));
            foreach (var note in user.TakeNotes())
                Console.WriteLine(note);
            if (screen == null)
                return;
            targets = screen.Targets;
            Console.Write(screen.ToString());
            Console.WriteLine();
        }
        #endregion

        #region UI thread
        // Lets the UI thread finish what a command started: handlers, awaited continuations, timers due.
        static void Settle()
        {
            var until = DateTime.UtcNow + Settling;
            do
            {
                Ui(() => true);
                Thread.Sleep(20);
            }
            while (DateTime.UtcNow < until);
        }

        void Observe(Task task)
        {
            task.ContinueWith(t => user.Note("(error: " + t.Exception?.GetBaseException().Message + ")"), TaskContinuationOptions.OnlyOnFaulted);
        }

        static T Ui<T>(Func<T> func) => Ui(func, UiTimeout);

        static T Ui<T>(Func<T> func, TimeSpan timeout)
        {
            var task = MainThread.InvokeOnMainThreadAsync(func);
            try
            {
                if (task.Wait(timeout))
                    return task.Result;
                Console.WriteLine("(the UI thread is busy)");
            }
            catch (AggregateException ex)
            {
                Console.WriteLine("(error: " + ex.GetBaseException() + ")");
            }
            return default;
        }
        #endregion
    }
}
