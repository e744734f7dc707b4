/*
 * ParameterViewVm builds the editor for one set of display registers as three blocks: a back
 * button, one content block, and a cancel/send button block. Each register's data type ID, which
 * may first be overridden by the active device's visualization format, chooses the item class that
 * wraps it; numeric types are further split by unit. Multifield registers go into a relay block
 * and all other editable types go into an item block. If any register has data type ID 19, only
 * the relay block is shown, otherwise only the item block. Most items receive the
 * recalcRulesForParam callback.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    public sealed class ParameterViewVm : INotifyPropertyChanged {
        public ObservableCollection<INTspector5MAUI.TemplateSelectors.ParameterModuleBlock> Blocks { get; } = new ObservableCollection<INTspector5MAUI.TemplateSelectors.ParameterModuleBlock>();
        /// <summary>
        /// The callback is stored once and passed to every item except string items, so edits can
        /// trigger rule recalculation for the affected parameter.
        /// </summary>
        private readonly Action<INTspector5MAUI.TemplateSelectors.HelpCommandParameter> _recalcRulesForParam;

        public ParameterViewVm( int id, List<DAODisplayParameter> displayRegisters, Action<INTspector5MAUI.TemplateSelectors.HelpCommandParameter> recalcRulesForParam) {
            try {
                _recalcRulesForParam = recalcRulesForParam;

                INTspector5MAUI.TemplateSelectors.ParameterModuleItemBlock back = new INTspector5MAUI.TemplateSelectors.ParameterModuleItemBlock();
                INTspector5MAUI.TemplateSelectors.ParameterModuleRelaisBlock relaisBlock = new INTspector5MAUI.TemplateSelectors.ParameterModuleRelaisBlock();
                bool bHatRelais = false;
                back.Items.Add(new INTspector5MAUI.TemplateSelectors.ParameterModuleItemButton() {
                    ButtonText = App.mDataCentral.GetLocalizedString("b_JumpBackToOverview"),
                    Key = "back"
                });
                Blocks.Add(back);
                // The active device supplies the Visu_ID and DP_ID used below to look up
                // per-visualization parameter formats.
                DAODeviceSimpleNew curDevice = App.mDataCentral.GetActiveDAODeviceSimple();
                // The back button block is already in Blocks, so the variable is reused to collect
                // the content items.
                back = new INTspector5MAUI.TemplateSelectors.ParameterModuleItemBlock();
                if (displayRegisters is not null) {
                    // The check runs over the whole list before the loop, so when it is true every
                    // non-relay item built below is discarded.
                    if (displayRegisters.Where(r => r.dAOParaRegister.paraObj.Datentypen_ID == 19).ToList().Count > 0)
                        bHatRelais = true;
                }
                if (displayRegisters is not null) {
                    foreach (var reg in displayRegisters) {
                        string uebersetzungsId = "";
                        var para = reg.dAOParaRegister.paraObj;

                        // A null parameter or null VisuIDs makes this comparison false and falls
                        // through to the generated key. On a match, the shared paraObj is
                        // overwritten, so the switch below reads the overridden data type.
                        if (para?.VisuIDs?.Contains(curDevice.Visu_ID.ToString()) == true) {
                            var paraFormat = App.mDataCentral.diagnosticDB.GetParaFormat(curDevice.dAODevice.DP_ID, curDevice.Visu_ID, reg.dAOParaRegister.paraObj.Parameter_ID);
                            reg.dAOParaRegister.paraObj.Formatierung = paraFormat.Formatierung;
                            // A data type of 0 in the format means no override, and the parameter
                            // keeps its own type.
                            if (paraFormat.DatentypenID != 0)
                                reg.dAOParaRegister.paraObj.Datentypen_ID = paraFormat.DatentypenID;
                            uebersetzungsId = paraFormat.UebersetzungsID;
                        } else {
                            // The fallback key is the parameter id padded to five digits; for
                            // example, Parameter_ID 42 gives "p_b_00042".
                            uebersetzungsId = "p_b_" + string.Format("{0:00000}", reg.dAOParaRegister.paraObj.Parameter_ID);
                        }
                        // Only read-only registers are changed here; IsEnabled is never set to
                        // true, so it keeps whatever value it already has.
                        if (reg.dAOParaRegister.GetIsAenderbar() is false)
                            reg.IsEnabled = false;
                        // Data types with no case here add no item at all.
                        switch ((EnumParaTyp)reg.dAOParaRegister.paraObj.Datentypen_ID) {
                            case EnumParaTyp.DEF_BIT8:
                            case EnumParaTyp.DEF_USIGNED8:
                            case EnumParaTyp.DEF_USIGNED16:
                            case EnumParaTyp.DEF_USIGNED32:
                            case EnumParaTyp.DEF_SIGNED8:
                            case EnumParaTyp.DEF_SIGNED16:
                            case EnumParaTyp.DEF_SIGNED32:
                            case EnumParaTyp.DEF_FLOAT_NEG10:
                            case EnumParaTyp.DEF_FLOAT_NEG1:
                            case EnumParaTyp.DEF_FLOAT_POS1:
                            case EnumParaTyp.DEF_FLOAT_POS10_:
                                // Day, hour, minute and second units get time editors, and every
                                // other unit gets a value editor.
                                switch ((EnumUnit)reg.dAOParaRegister.paraObj.Einheit_ID) {
                                    case EnumUnit.EN_Tag:
                                    case EnumUnit.EN_Stunde:
                                    case EnumUnit.EN_Minute:
                                    case EnumUnit.EN_Sekunde:
                                        // Only 32-bit time values get the lockable variant. A
                                        // current raw value of 65535 marks the register as locked
                                        // before the item is created.
                                        if (reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_USIGNED32 || reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_SIGNED32) {
                                            if (reg.dAOParaRegister.GetWert() == 65535) {
                                                reg.Verriegelt = true;
                                            }
                                            // These translation keys name the two lock states:
                                            // index 0 is unlocked and index 1 is locked.
                                            List<string> list = new List<string>();
                                            list.Add("b_Unlocked");
                                            list.Add("b_Locked");
                                            back.Items.Add(new TemplateSelectors.ParameterModuleItemTimeSealed(uebersetzungsId, reg, list, _recalcRulesForParam));
                                        } else {
                                            back.Items.Add(new TemplateSelectors.ParameterModuleItemTime(uebersetzungsId, reg, _recalcRulesForParam));
                                        }
                                        break;
                                    default:
                                        // 16- and 32-bit integers without a time unit get the
                                        // lockable value item, while 8-bit and float types get the
                                        // plain value editor.
                                        if (reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_USIGNED32 || reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_SIGNED32 || reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_USIGNED16 || reg.dAOParaRegister.paraObj.Datentypen_ID == (int)EnumParaTyp.DEF_SIGNED16) {
                                            List<string> list = new List<string>();
                                            list.Add("b_Unlocked");
                                            list.Add("b_Locked");
                                            back.Items.Add(new TemplateSelectors.ParameterModuleItemValueSealed(uebersetzungsId, reg, false, list, _recalcRulesForParam));
                                        } else {
                                            back.Items.Add(new TemplateSelectors.ParameterModuleItemValue(uebersetzungsId, reg, _recalcRulesForParam));
                                        }
                                        break;
                                }
                                break;
                            case EnumParaTyp.DEF_ASCII8:
                            case EnumParaTyp.DEF_ASCII16:
                            case EnumParaTyp.DEF_ASCII32:
                                back.Items.Add(new TemplateSelectors.ParameterModuleItemString(uebersetzungsId, reg));
                                break;
                            case EnumParaTyp.DEF_IP:
                                back.Items.Add(new TemplateSelectors.ParameterItemModuleIPAdress(uebersetzungsId, reg, _recalcRulesForParam));
                                break;
                            case EnumParaTyp.DEF_MAC:
                                back.Items.Add(new TemplateSelectors.ParameterItemModuleMACAdress(uebersetzungsId, reg, _recalcRulesForParam));
                                break;
                            case EnumParaTyp.DEF_MULTIFIELD:
                                // The command parameter carries the parameter id and whether it
                                // may be changed, for the relay item's command.
                                TemplateSelectors.HelpCommandParameter param = new TemplateSelectors.HelpCommandParameter() { Id = reg.dAOParaRegister.paraObj.Parameter_ID, Flag = reg.dAOParaRegister.GetIsAenderbar() };
                                TemplateSelectors.ParameterModuleRelaisItem sb = new TemplateSelectors.ParameterModuleRelaisItem() { Title = App.mDataCentral.GetLocalizedString(uebersetzungsId), CmdParameter = param };
                                // There is one relay bit per '/'-separated segment of the format;
                                // for example, "a/b/c" yields bits 0, 1 and 2. MehrfeldValue is
                                // seeded from the pending value before the bits are created, and
                                // RebuildRows runs only once all bits are added.
                                var ssplit = reg.dAOParaRegister.GetFormatierung().Split('/');
                                reg.MehrfeldValue = reg.dAOParaRegister.GetNeuerWert();
                                for (int ix = 0; ix < ssplit.Length; ix++) {
                                    sb.Bits.Add(new TemplateSelectors.ParameterModuleRelay(reg, ix, _recalcRulesForParam));
                                }
                                sb.RebuildRows();                                
                                relaisBlock.RelaisItems.Add(sb);
                                break;
                            case EnumParaTyp.DEF_LIST:
                                string[] ssplit1 = reg.dAOParaRegister.GetFormatierung().Split('/');
                                List<string> pickStrings = new List<string>();

                                bool bFormatStartwertIstDefiniert = reg.dAOParaRegister.GetFormatierung().Contains("=");
                                int maxIndex = reg.dAOParaRegister.GetMax();
                                // Without '=', an entry's position is its value. Entries past
                                // GetMax are set to null and then skipped; for example, with five
                                // entries and max 2, indexes 3 and 4 are cleared and three options
                                // remain. The selected item is then taken by position from
                                // NeuerWert.
                                if (bFormatStartwertIstDefiniert == false) {
                                    if (ssplit1.Length - 1 > maxIndex) {
                                        Array.Clear(ssplit1, maxIndex + 1, ssplit1.Length - 1 - maxIndex);
                                    }
                                    foreach (string s in ssplit1) {
                                        if (s != null) {
                                            pickStrings.Add(App.mDataCentral.GetLocalizedString(s));
                                        }
                                    }
                                    reg.PickerItemSource = pickStrings;
                                    reg.PickerSelectedItem = pickStrings[reg.dAOParaRegister.NeuerWert];
                                } else {
                                    // With '=', only the text before '=' is shown, and no selected
                                    // item is set here.
                                    foreach (string s in ssplit1) {
                                        string value = s.Split('=')[0];
                                        if (s != null) {
                                            pickStrings.Add(App.mDataCentral.GetLocalizedString(value));
                                        }
                                    }
                                    reg.PickerItemSource = pickStrings;
                                }
                                // The helper receives a new list holding all display registers of
                                // this view, not just the current one.
                                ParameterHelper.PickerDisableItems(reg, displayRegisters.ToList());
                                back.Items.Add(new TemplateSelectors.ParameterModuleItemPicker(uebersetzungsId, reg, _recalcRulesForParam));
                                break;
                        }
                    }
                }
                // Exactly one content block is added: either the relay block or the item block.
                if (bHatRelais)
                    Blocks.Add(relaisBlock);
                else
                    Blocks.Add(back);

                // A fresh block holds the closing buttons, which always come last in Blocks.
                back = new TemplateSelectors.ParameterModuleItemBlock();
                back.Items.Add(new TemplateSelectors.ParameterModuleItemButton() {
                    ButtonText = App.mDataCentral.GetLocalizedString("b_Cancel"),
                    Key = "cancel"
                });
                // In the demo connection only cancel is offered, matching the overview screen.
                if (App.mDataCentral.GetConnectTyp() != EnumConnectTyp.EN_INTspectorDemo) {
                    back.Items.Add(new TemplateSelectors.ParameterModuleItemButton() {
                        ButtonText = App.mDataCentral.GetLocalizedString("b_SendParameter"),
                        Key = "send"
                    });
                }

                Blocks.Add(back);
            } catch (Exception ex) {
                // An exception here leaves Blocks with whatever was added before it, possibly only
                // the back button block.
                INTError.ErrEintrag(TAG + ".ParameterViewVm", ex);
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        void OnPropertyChanged([CallerMemberName] string? n = null) {
            try {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
            } catch (Exception ex) {
                INTError.ErrEintrag(TAG + ".ParameterViewVm", ex);
            }
        }

        static readonly string TAG = typeof(ParameterViewVm).FullName!;
    }
}
