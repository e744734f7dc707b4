/*
 * Contract for a titled block of module items, with waiting and title-visibility flags.
 */
using System.Collections.ObjectModel;

namespace INTspector5MAUI.TemplateSelectors;

public interface IModuleBlock
{
    string Title { get; set; }
    bool IsWaiting { get; set; }
    bool IsTitleVisible { get; set; }
    ObservableCollection<ModuleItem> Items { get; set; }
}
