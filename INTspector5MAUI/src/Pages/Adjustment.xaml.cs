using Microsoft.Maui.Controls;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Get index from CheckBoxExtended for MVVM functionality
/// </summary>
public class CheckBoxExtended : CheckBox
{
    #region InneralFunctions
    /// <summary>
    /// Starts at 0, so a box whose SetIndex was never called reads as index 0.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Set index for CheckBoxExtended
    /// </summary>
    public void SetIndex(int Value) {
        index = Value;
    }

    /// <summary>
    /// Get index for CheckBoxExtended
    /// </summary>
    public int GetIndex() {
        return index;
    }
    #endregion InneralFunctions
}
