/*
 * Shows a popup of picker columns for editing a time-like parameter value and reports the chosen
 * text back through a callback. The constructor loads the XAML, keeps the callback and the
 * starting value, and then GetMask picks one layout from the parameter's format string, its
 * GetEinheit() value and its Multiplikator/Divisor ratio. Each layout resets the grid's columns
 * with SetupColumns, adds a label and a bound Picker per column with AddPickerColumn, and finally
 * creates TimePickerPopupVm and makes it the BindingContext that those bindings resolve against.
 * When the popup disappears, OnDisappearing passes the view model's SelectedText to the callback,
 * or the starting value if there is none.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Mopups.Pages;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;
using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimePickerPopup : PopupPage
    {
        /// <summary>
        /// Created by whichever GetMask branch matches and also set as the page's BindingContext;
        /// it stays null when the format or ratio matches no branch, which OnDisappearing handles
        /// by falling back to _startValue.
        /// </summary>
        private TimePickerPopupVm vm;
        /// <summary>
        /// Pickers for grid columns 0 to 3, filled left to right by the chosen layout; fields for
        /// columns that a layout does not create stay null.
        /// </summary>
        private Picker _pFirst;
        private Picker _pSecond;
        private Picker _pThird;
        private Picker _pFourth;
        /// <summary>
        /// Receives the result text each time OnDisappearing runs.
        /// </summary>
        private readonly Action<string> _onResult;
        /// <summary>
        /// pd.Value as it was when the popup opened, handed back unchanged when there is no view
        /// model or it gives no SelectedText.
        /// </summary>
        private readonly string _startValue;

        public TimePickerPopup(DAODisplayParameter pd, Action<string> onResult)
        {
            // InitializeComponent builds the page from its XAML, and GetMask adds views to grid,
            // so it has to run after this call.
            InitializeComponent();

            _onResult = onResult;
            _startValue = pd.Value;
            // GetMask both builds the picker columns and assigns vm, so the popup has its layout
            // and BindingContext before it is shown.
            GetMask(pd);
        }

        /// <summary>
        /// Chooses a layout from three inputs: the string from GetFormatierung, the value of
        /// GetEinheit(), and the ratio Multiplikator / Divisor. The case label selects the group;
        /// in most z-format groups GetEinheit() == 1 is tested first and wins whatever the ratio
        /// is, and otherwise the ratio picks the branch. Inputs that match no case, or no branch
        /// inside a case, leave the grid and vm untouched.
        /// </summary>
        private void GetMask(DAODisplayParameter pd)
        {
            // una holds the format string, compared below as an exact, case-sensitive string
            // against the case labels.
            string una = pd.dAOParaRegister.GetFormatierung();
            double multi = 3;
            // When the two are equal the ratio is set to 1 without dividing, which also covers
            // both being zero.
            if (pd.dAOParaRegister.paraObj.Multiplikator != pd.dAOParaRegister.paraObj.Divisor) 
            {
                // Example: Multiplikator 1 and Divisor 100 give 0.01. The division is done in
                // double, so 1 / 10 yields the same double as the literal 0.1 and the exact ==
                // tests below match it; a ratio such as 1 / 4 = 0.25, or infinity from a zero
                // Divisor with a nonzero Multiplikator, matches no branch.
                multi = (Convert.ToDouble(pd.dAOParaRegister.paraObj.Multiplikator) / Convert.ToDouble(pd.dAOParaRegister.paraObj.Divisor));
            }
            else { multi = 1; }
            
            // Example trace: format "%4z", GetEinheit() not 1, ratio 0.01 leads to the 0.01 branch
            // of that case, which builds an s column and an ms column and creates the view model
            // with 99 and 99.
            switch (una)
            {
                // %2z: one column when GetEinheit() is 1 or the ratio is 1, two columns at ratio
                // 0.1; ratios 0.01 and 0.001 build nothing here.
                case "%2z":
                    // Checked before the ratio: when it is 1, the min column is built whatever
                    // multi is.
                    if (pd.dAOParaRegister.GetEinheit() == 1)           //Zeit Eingabe min
                    {
                        SetupColumns(grid, 1);
                        // nameof is evaluated at compile time, so naming the member through vm
                        // while vm is still null is harmless; the bindings only take effect once
                        // BindingContext is set on the next line.
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        // Assigning BindingContext after the pickers exist lets their earlier
                        // SetBinding calls resolve against the new view model, which the pickers
                        // inherit from the page.
                        BindingContext = vm = new TimePickerPopupVm(pd, 99);
                    }
                    else if (multi == 1) // Zeit Eingabe Sekund
                    {
                        SetupColumns(grid, 1);
                        // At ratio 1 the single column carries the label s instead of min.
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99);
                        
                    }
                    else if (multi == 0.1) // Zeit Eingabe Sekund 10 ms
                    {
                        // Ratio 0.1 under %2z gives two columns, both labelled s.
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 9);
                    }
                    // Each case ends in break after its if/else chain, so at most one branch per
                    // call builds the layout.
                    break;
                // %3z: h and min columns when GetEinheit() is 1; otherwise ratio 1 gives min and
                // s, ratios 0.1 and 0.01 give s and ms.
                case "%3z":
                    if (pd.dAOParaRegister.GetEinheit() == 1)           //Zeit Eingabe h.min
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59);
                    }
                    else if (multi == 1) // Zeit Eingabe min.s
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 99);
                    }
                    break;
                // %4z: the same GetEinheit() check, then ratios 1, 0.1, 0.01 and 0.001; here 0.1
                // is the only branch with separate min, s and ms columns.
                case "%4z":
                    if (pd.dAOParaRegister.GetEinheit() == 1)           //Zeit Eingabe h.min
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59);
                    }
                    else if (multi == 1) // Zeit Eingabe min.s
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 999);
                    }
                    break;
                // %5z: d, h and min when GetEinheit() is 1; ratio 1 gives h, min and s, ratios 0.1
                // and 0.01 give min, s and ms, ratio 0.001 gives s and ms.
                case "%5z":
                    if (pd.dAOParaRegister.GetEinheit() == 1)           //Zeit Eingabe d'h.min
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "d", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "h", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "min", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 24, 59);
                    }
                    else if (multi == 1) // Zeit Eingabe h.min.s
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "s", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 59, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 999);
                    }
                    break;
                // %6z holds the only four-column layout, built at ratio 0.1 with h, min, s and ms
                // columns.
                case "%6z":
                    if (pd.dAOParaRegister.GetEinheit() == 1)           //Zeit Eingabe d'h.min
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "d", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "h", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "min", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 23, 59);
                    }
                    else if (multi == 1) // Zeit Eingabe h.min.s
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "s", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe h.min.s + ms
                    {
                        // Four Auto-width columns are defined before the four AddPickerColumn
                        // calls place views in columns 0 to 3.
                        SetupColumns(grid, 4);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "s", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        _pFourth = AddPickerColumn(grid, 3, "ms", nameof(vm.pFourthItemSource), nameof(vm.pFourthSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 999);
                    }
                    break;
                // %5.1z and %6.1z skip the GetEinheit() check entirely; only the ratio picks the
                // layout, and ratio 1 gives min and s here.
                case "%5.1z":
                    if (multi == 1) // Zeit Eingabe min.s
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 999);
                    }
                    break;
                // Ratio 1 gives h, min and s; 0.1 and 0.01 give min, s and ms; 0.001 gives s and
                // ms.
                case "%6.1z":
                    if (multi == 1) // Zeit Eingabe h.min.s
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "s", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 59);
                    }
                    else if (multi == 0.1) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 109, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 999);
                    }
                    break;
                // %5.2z builds anything only when GetEinheit() returns 2; any other value leaves
                // the popup without columns or view model.
                case "%5.2z":
                    if (pd.dAOParaRegister.GetEinheit() == 2)
                    {
                        if (multi == 1) // Zeit Eingabe min.s
                        {
                            SetupColumns(grid, 2);
                            _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                            _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                            BindingContext = vm = new TimePickerPopupVm(pd, 99, 59);
                        }
                        else if (multi == 0.1) // Zeit Eingabe min.s + ms
                        {
                            SetupColumns(grid, 3);
                            _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                            _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                            _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                            BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 99);
                        }
                        else if (multi == 0.01) // Zeit Eingabe ss + ms
                        {
                            SetupColumns(grid, 2);
                            _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                            _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                            BindingContext = vm = new TimePickerPopupVm(pd, 99, 99);
                        }
                        else if (multi == 0.001) // Zeit Eingabe ss + ms
                        {
                            SetupColumns(grid, 2);
                            _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                            _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                            BindingContext = vm = new TimePickerPopupVm(pd, 9, 999, 99);
                        }
                    }
                    break;
                // %6.2z: the ratio alone decides; at ratio 1 the third column is labelled "ss"
                // rather than "s".
                case "%6.2z":
                    if (multi == 1) // Zeit Eingabe h.min.s
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "h", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "min", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ss", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9, 59, 99);
                    }
                    else if (multi == 0.1) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe min.s + ms
                    {
                        SetupColumns(grid, 3);
                        _pFirst = AddPickerColumn(grid, 0, "min", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "s", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        _pThird = AddPickerColumn(grid, 2, "ms", nameof(vm.pThirdItemSource), nameof(vm.pThirdSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 59, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 999);
                    }
                    break;
                // %6.1f: only ratios 0.1, 0.01 and 0.001 are handled, each as an s and ms pair, so
                // ratio 1 builds nothing.
                case "%6.1f":
                    if (multi == 0.1) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 9999, 9);
                    }
                    else if (multi == 0.01) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 999, 99);
                    }
                    else if (multi == 0.001) // Zeit Eingabe ss + ms
                    {
                        SetupColumns(grid, 2);
                        _pFirst = AddPickerColumn(grid, 0, "s", nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));
                        _pSecond = AddPickerColumn(grid, 1, "ms", nameof(vm.pSecondItemSource), nameof(vm.pSecondSelectedIndex));
                        BindingContext = vm = new TimePickerPopupVm(pd, 99, 999);
                    }
                    break;
                // %5d is the one case that ignores both GetEinheit() and the ratio and always
                // builds a single column.
                case "%5d":
                    SetupColumns(grid, 1);
                    // The label text here comes from App.mDataCentral.IdUnitToUnitText with the
                    // parameter's Einheit_ID and the current device, instead of a fixed string as
                    // in the other cases.
                    _pFirst = AddPickerColumn(grid, 0, App.mDataCentral.IdUnitToUnitText(pd.dAOParaRegister.paraObj.Einheit_ID, App.mDataCentral.GetActualDevice()), nameof(vm.pFirstItemSource), nameof(vm.pFirstSelectedIndex));

                    BindingContext = vm = new TimePickerPopupVm(pd, 65535);
                    // The switch has no default, so a format string not listed above leaves vm
                    // null and the grid unchanged.
                    break;
            }
            
        }

        /// <summary>
        /// Replaces the grid's ColumnDefinitions with a new collection of count Auto-width columns,
        /// so definitions from XAML or an earlier call do not carry over; views already in the grid
        /// are not removed by this.
        /// </summary>
        private void SetupColumns(Grid grid, int count)
        {
            grid.ColumnDefinitions = new ColumnDefinitionCollection();
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        }

        /// <summary>
        /// Adds one labelled picker at column col, with the unit text in row 0 and the picker in
        /// row 1. The binding paths are plain property names resolved later against whatever
        /// BindingContext the picker inherits, which is why they can be set before the view model
        /// exists. Returns the picker so the caller can keep it in a _p field.
        /// </summary>
        private Picker AddPickerColumn(Grid grid, int col,
                               string unitText,
                               string itemsSourcePath,
                               string selectedIndexPath)
        {
            var unitLabel = new Label
            {
                Text = unitText,
                HorizontalTextAlignment = TextAlignment.Center
            };

            var picker = new Picker { HorizontalTextAlignment = TextAlignment.Center };
            picker.SetBinding(Picker.ItemsSourceProperty, itemsSourcePath);
            // Picker's SelectedIndex property binds two-way by default, so the user's choice flows
            // back into the view model's index property named by selectedIndexPath.
            picker.SetBinding(Picker.SelectedIndexProperty, selectedIndexPath);

            // Grid.Add takes the column first and the row second, so label and picker share column
            // col and stack vertically.
            grid.Add(unitLabel, col, 0);
            grid.Add(picker, col, 1);

            return picker;
        }

        
        /// <summary>
        /// Hands the result to the callback before the base handling. vm?.SelectedText covers the
        /// case where no layout matched and vm is null; if SelectedText is null as well, the caller
        /// gets back the value it passed in, so closing the popup without a usable view model
        /// reports the original value.
        /// </summary>
        protected override void OnDisappearing()
        {
            _onResult(vm?.SelectedText ?? _startValue);
            base.OnDisappearing();
        }
    }
}
