/*
 * Holds the caption and result key for one popup button.
 */
namespace INTspector5MAUI.Pages.PopupPages
{
    public sealed class ButtonItem
    {
        public string Text { get; set; }
        public string Key { get; set; }
    }
}
