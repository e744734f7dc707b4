// The screen as text: the window's page, the modal pages and popups over it and any open question,
// each visible element on a line, indented by depth, [n] before each one that can be used.
using System.Globalization;
using System.Text;
using Mopups.Pages;
using Mopups.Services;

namespace INTspector5.Host
{
    // An element that a command can use, with the list item it stands for.
    public sealed class Target
    {
        public string Kind;          // button, tap, item, check, switch, entry, search, picker, slider
        public Element Element;
        public object Item;          // for a list item: the item of the list (Element is the list)
        public int Index;            // for a list item: its index in the list
    }

    sealed class Node
    {
        public string Text;
        public Target Target;
        public bool Disabled;
        public bool Joinable;        // its plain children may be written on its own line
        public readonly List<Node> Children = new();

        public bool IsPlain => Target == null && Children.Count == 0;
    }

    public sealed class Screen
    {
        const int MaxText = 300;
        const int MaxJoined = 110;
        const int MaxOptions = 12;

        readonly StringBuilder text = new();
        public readonly List<Target> Targets = new();

        public override string ToString() => text.ToString();

        // Builds the screen; runs on the UI thread.
        public static Screen Build(ConsoleUser user)
        {
            var screen = new Screen();
            var app = Application.Current;
            var page = app?.Windows.FirstOrDefault()?.Page ?? app?.MainPage;
            if (page == null)
            {
                screen.text.AppendLine("(no window)");
                return screen;
            }

            var layers = new List<Page> { page };
            layers.AddRange(page.Navigation.ModalStack);
            layers.AddRange(MopupService.Instance.PopupStack);
            var question = user.Current;

            for (int i = 0; i < layers.Count; i++)
            {
                // Only the top layer can be used, and nothing while a question is open.
                bool usable = i == layers.Count - 1 && question == null;
                var node = screen.PageNode(layers[i]);
                if (i > 0)
                    node.Text = (layers[i] is PopupPage ? "popup " : "modal ") + node.Text;
                screen.Write(node, 0, usable);
            }
            if (question != null)
                screen.WriteQuestion(question, user.OpenCount);
            return screen;
        }

        #region Tree
        Node PageNode(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                {
                    var node = new Node { Text = Name(page) };
                    if (flyout.Flyout != null)
                    {
                        var part = PageNode(flyout.Flyout);
                        part.Text = "Flyout: " + part.Text;
                        node.Children.Add(part);
                    }
                    if (flyout.Detail != null)
                    {
                        var part = PageNode(flyout.Detail);
                        part.Text = "Detail: " + part.Text;
                        node.Children.Add(part);
                    }
                    return node;
                }
                case NavigationPage navigation:
                {
                    var current = navigation.CurrentPage;
                    int depth = navigation.Navigation.NavigationStack.Count;
                    if (current == null)
                        return new Node { Text = "NavigationPage (empty)" };
                    var node = PageNode(current);
                    node.Text = "NavigationPage: " + node.Text + (depth > 1 ? $" (page {depth}, back)" : "");
                    return node;
                }
                default:
                {
                    var node = new Node { Text = Name(page) };
                    node.Children.AddRange(ChildNodes(page, true));
                    return node;
                }
            }
        }

        // The lines of one element: its own line with its children under it, or (for a plain
        // container) the lines of its children.
        List<Node> Nodes(Element element, bool enabled)
        {
            var nodes = new List<Node>();
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                    return nodes;
                enabled &= visual.IsEnabled;
            }
            if (element is Page page)
            {
                nodes.Add(PageNode(page));
                return nodes;
            }

            var node = Describe(element, out bool leaf);
            if (element is View view && HasTap(view))
            {
                node ??= new Node { Text = TypeName(element), Joinable = true };
                node.Target ??= new Target { Kind = "tap", Element = element };
            }
            if (node?.Target != null)
                node.Disabled = !enabled;
            if (leaf)
            {
                if (node != null) nodes.Add(node);
                return nodes;
            }

            var children = element is ItemsView || element is ListView ? ItemNodes((View)element, enabled) : ChildNodes(element, enabled);
            if (node == null)
            {
                // A plain container: its children stand in its place; a short row of texts is one line.
                if (element is Layout && children.Count >= 2 && children.Count <= 4 && children.All(c => c.IsPlain)
                    && children.Sum(c => c.Text.Length + 2) <= MaxJoined)
                    nodes.Add(new Node { Text = string.Join("  ", children.Select(c => c.Text)) });
                else
                    nodes.AddRange(children);
                return nodes;
            }
            node.Children.AddRange(children);
            nodes.Add(node);
            return nodes;
        }

        List<Node> ChildNodes(Element element, bool enabled)
        {
            var nodes = new List<Node>();
            if (element is IVisualTreeElement tree)
                foreach (var child in tree.GetVisualChildren())
                    if (child is Element childElement)
                        nodes.AddRange(Nodes(childElement, enabled));
            return nodes;
        }

        // A list: a line with its count, then each item as its template made it.
        List<Node> ItemNodes(View list, bool enabled)
        {
            var source = list is ItemsView itemsView ? itemsView.ItemsSource : ((ListView)list).ItemsSource;
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            bool selectable = list is ListView
                || list is SelectableItemsView selectableList && selectableList.SelectionMode != SelectionMode.None;
            var head = new Node { Text = TypeName(list) + (items.Count == 0 ? " (empty)" : $" ({items.Count} items)") };
            var nodes = head.Children;
            foreach (var child in ((IVisualTreeElement)list).GetVisualChildren().OfType<Element>())
            {
                object item = list is ItemsView view ? (child is View childView ? view.GetItemForView(childView) : null) : child.BindingContext;
                int index = item == null ? -1 : items.IndexOf(item);
                if (index < 0)
                {
                    nodes.AddRange(Nodes(child, enabled));    // header, footer, empty view
                    continue;
                }
                if (child is VisualElement { IsVisible: false })
                    continue;
                var node = new Node { Text = "item " + (index + 1) + (IsSelected(list, item) ? " (selected)" : ""), Joinable = true, Disabled = !enabled };
                if (selectable)
                    node.Target = new Target { Kind = "item", Element = list, Item = item, Index = index };
                node.Children.AddRange(Nodes(child, enabled));
                nodes.Add(node);
            }
            return new List<Node> { head };
        }

        static bool IsSelected(View list, object item) => list switch
        {
            ListView listView => Equals(listView.SelectedItem, item),
            SelectableItemsView { SelectionMode: SelectionMode.Multiple } multiple => multiple.SelectedItems?.Contains(item) == true,
            SelectableItemsView single => Equals(single.SelectedItem, item),
            _ => false,
        };

        // The line of an element that shows something; null for a plain container.
        // leaf: its children are not walked.
        Node Describe(Element element, out bool leaf)
        {
            leaf = true;
            switch (element)
            {
                case Label label:
                    return string.IsNullOrEmpty(label.Text) && !HasTap(label) ? null : new Node { Text = Quote(label.Text) };
                case Button button:
                    return new Node { Text = "Button " + Quote(button.Text), Target = new Target { Kind = "button", Element = button } };
                case SearchBar search:
                    return new Node { Text = "SearchBar " + Input(search.Text, search.Placeholder), Target = new Target { Kind = "search", Element = search } };
                case Entry entry:
                    return new Node
                    {
                        Text = "Entry " + (entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "\"***\"" : Input(entry.Text, entry.Placeholder)),
                        Target = entry.IsReadOnly ? null : new Target { Kind = "entry", Element = entry },
                    };
                case Switch toggle:
                    return new Node { Text = "Switch " + (toggle.IsToggled ? "on" : "off"), Target = new Target { Kind = "switch", Element = toggle } };
                case CheckBox check:
                    return new Node { Text = "CheckBox " + (check.IsChecked ? "[x]" : "[ ]"), Target = new Target { Kind = "check", Element = check } };
                case Picker picker:
                    return new Node { Text = "Picker " + PickerText(picker), Target = new Target { Kind = "picker", Element = picker } };
                case ProgressBar progress:
                    return new Node { Text = $"ProgressBar {progress.Progress * 100:0}%" };
                case Slider slider:
                    return new Node { Text = string.Format(CultureInfo.InvariantCulture, "Slider {0:0.##} ({1:0.##}..{2:0.##})", slider.Value, slider.Minimum, slider.Maximum), Target = new Target { Kind = "slider", Element = slider } };
                case Image image:
                    return image.Source == null || image.Source.IsEmpty ? null : new Node { Text = "Image " + Quote(image.Source.ToString()) };
                case ActivityIndicator activity:
                    return activity.IsRunning ? new Node { Text = "ActivityIndicator (busy)" } : null;
                case BoxView:
                    return null;
                case GraphicsView graphics:
                    return new Node { Text = TypeName(graphics) };
                default:
                    leaf = false;
                    return null;
            }
        }

        static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static string PickerText(Picker picker)
        {
            var options = PickerItems(picker);
            string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count
                ? Quote(options[picker.SelectedIndex])
                : "(" + (string.IsNullOrEmpty(picker.Title) ? "none" : picker.Title) + ")";
            var shown = options.Take(MaxOptions).Select((o, i) => i + ":" + Clip(o, 30));
            return selected + " [" + string.Join(" ", shown) + (options.Count > MaxOptions ? $" ... {options.Count - 1}" : "") + "]";
        }

        public static List<string> PickerItems(Picker picker)
        {
            if (picker.Items != null && picker.Items.Count > 0)
                return picker.Items.ToList();
            return picker.ItemsSource?.Cast<object>().Select(o => o?.ToString() ?? "").ToList() ?? new List<string>();
        }

        #endregion

        #region Text
        void Write(Node node, int depth, bool usable)
        {
            var line = new StringBuilder();
            line.Append(' ', depth * 2);
            if (node.Target != null && usable && !node.Disabled)
            {
                Targets.Add(node.Target);
                line.Append('[').Append(Targets.Count).Append("] ");
            }
            line.Append(node.Text);
            if (node.Target != null && node.Disabled)
                line.Append(" (disabled)");

            var children = node.Children;
            if (node.Joinable && children.Count > 0 && children.All(c => c.IsPlain)
                && children.Sum(c => c.Text.Length + 2) <= MaxJoined)
            {
                line.Append(": ").Append(string.Join("  ", children.Select(c => c.Text)));
                children = new List<Node>();
            }
            text.AppendLine(line.ToString());
            foreach (var child in children)
                Write(child, depth + 1, usable);
        }

        void WriteQuestion(Question question, int count)
        {
            string waiting = count > 1 ? $" ({count - 1} more waiting)" : "";
            switch (question.Kind)
            {
                case "alert":
                case "actionsheet":
                    text.AppendLine($"{question.Kind} {Quote(question.Title)}{waiting}");
                    if (!string.IsNullOrEmpty(question.Message))
                        text.AppendLine("  " + Quote(question.Message));
                    text.AppendLine("  answer: " + string.Join(" | ", question.Choices.Select(Quote)));
                    break;
                case "prompt":
                    text.AppendLine($"prompt {Quote(question.Title)}{waiting}");
                    if (!string.IsNullOrEmpty(question.Message))
                        text.AppendLine("  " + Quote(question.Message));
                    if (question.Options != null && question.Options.Length > 0)
                        text.AppendLine("  initial: " + Quote(question.Options[0]));
                    text.AppendLine("  answer TEXT (answer alone cancels)");
                    break;
                default:
                    string what = question.Kind switch { "pickfile" => "file picker", "savefile" => "save file", "pickphoto" => "photo picker", _ => question.Kind };
                    text.AppendLine($"{what} {Quote(question.Title)}{waiting}");
                    if (!string.IsNullOrEmpty(question.Message))
                        text.AppendLine("  in " + Quote(question.Message));
                    if (question.Options != null && question.Options.Length > 0)
                        text.AppendLine("  types: " + string.Join(" ", question.Options));
                    text.AppendLine("  answer PATH (answer alone cancels)");
                    break;
            }
        }

        static string Name(Page page) => TypeName(page) + (string.IsNullOrEmpty(page.Title) ? "" : " " + Quote(page.Title));

        static string TypeName(object element) => element.GetType().Name;

        static string Input(string value, string placeholder)
            => !string.IsNullOrEmpty(value) || string.IsNullOrEmpty(placeholder) ? Quote(value ?? "") : "(" + Clip(placeholder, 60) + ")";

        static string Quote(string value) => "\"" + Clip(value ?? "", MaxText) + "\"";

        static string Clip(string value, int max)
        {
            value = value.Replace("\r\n", "\n").Replace("\n", " / ").Replace('\r', ' ').Replace('\t', ' ');
            return value.Length <= max ? value : value.Substring(0, max) + "...";
        }
        #endregion
    }
}
