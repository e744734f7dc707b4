namespace INTspector5MAUI.Pages.PopupPages;

public partial class PopupSensortypeChoose{}
