/*
 * The states an LED indicator can take: off, or one of three colors.
 */
namespace INTspector5MAUI.Pages;

public enum LedColor
{
    Off,
    Red,
    Yellow,
    Green
}
