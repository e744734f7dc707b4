// Stand-in for Microsoft.Maui.IVisualTreeElement (Microsoft.Maui.Core).
namespace Microsoft.Maui
{
    public interface IVisualTreeElement
    {
        IReadOnlyList<IVisualTreeElement> GetVisualChildren();
        IVisualTreeElement GetVisualParent();
    }
}
