using Plugin.BLE.Abstractions;

namespace INTspector5MAUI.View.PopupPages;
using CommunityToolkit.Maui.Views;

public partial class PopupSensortypeChoose{}
