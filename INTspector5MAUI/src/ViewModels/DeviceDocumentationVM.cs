/*
 * Backs the device documentation page. It collects the current device's identifiers, its documents
 * and its extra links into Blocks for display, and turns a tap on an entry into opening a local
 * file or a browser page. It also runs a flash code selector built from two LED rows. The top and
 * bottom selected counts form a two-digit code, prefixed Wc or Fc by IsWarning, whose value is
 * read by reflection from the device family versions and turned into FlashCodeMessage. The count,
 * LedCount and IsWarning setters each relight the LEDs or recompute the message. Setters and
 * methods generally catch exceptions and log them through INTError instead of letting them
 * propagate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.TemplateSelectors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    public class DeviceDocumentationVM : BaseVM, IAppThemeChanged
    {
        /// <summary>
        /// Prefix for every INTError entry written here, so a log line shows which member of this
        /// view model failed.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.DeviceDocumentationVM";

        /// <summary>
        /// Taken from the active device in the constructor for binding; nothing in this class
        /// updates it afterwards.
        /// </summary>
        public DAODeviceSimpleNew DAODeviceSimpleNewBinding { get; set; }
        public FlashcodeVM flashcodeVM { get; set; }
          
       
        private int _columns;
        /// <summary>
        /// The setter passes the new value only to blocks that are DiagnosticBlock instances; other
        /// blocks keep the Columns they received when they were created.
        /// </summary>
        public int Columns
        {
            get { return _columns; }
            set
            {
                try
                {
                    SetProperty(ref _columns, value);

                    foreach (var block in Blocks.OfType<DiagnosticBlock>())
                    {
                        block.Columns = Columns;
                    }
                } catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }

        /// <summary>
        /// Filled by the constructor in a fixed order: device information, then documents, then
        /// links. The last two are added only when the helper returns at least one entry.
        /// </summary>
        public ObservableCollection<IModuleBlock> Blocks { get; } = new();

        /// <summary>
        /// Bound to each SingleButtonItem, with the item itself as the parameter; it is routed by
        /// the item's EnumDeviceDocumentation value.
        /// </summary>
        public ICommand DocumentationTapped { get; }
        /// <summary>
        /// Localized when the field is initialised, before the constructor body runs. It stays on
        /// screen if the first flash code lookup finds no matching property.
        /// </summary>
        string _FlashCodeMessage = App.mDataCentral.GetLocalizedString("c_xeer");
        public string FlashCodeMessage
        {
            get { return _FlashCodeMessage; }
            set
            {
                try
                {
                    SetProperty(ref _FlashCodeMessage, value);
                }catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }
        /// <summary>
        /// Holds one LedItemVm per position. Rebuild recreates both rows together, so TopLeds and
        /// BottomLeds always have LedCount entries each.
        /// </summary>
        public ObservableCollection<LedItemVm> TopLeds { get; } = new();
        public ObservableCollection<LedItemVm> BottomLeds { get; } = new();
        int _ledCount = 6;
        /// <summary>
        /// An equal value returns early; any other value rebuilds both rows and reapplies the
        /// current selections. The stored selected counts are not re-clamped: a top count of 5
        /// stays 5 after LedCount drops to 3, and ApplyTop then lights all three LEDs.
        /// </summary>
        public int LedCount { 
            get
            {
                return _ledCount;
            }
            set
            {
                try
                {
                    if (_ledCount == value)
                    {
                        return;
                    }
                    _ledCount = value;
                    Rebuild();
                    OnPropertyChanged(nameof(LedCount));
                } catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        } 

        private int _topSelectedCount = 1;
        /// <summary>
        /// The setter clamps to 0..LedCount before storing, so 9 with six LEDs becomes 6. It then
        /// relights the row, recomputes the message and notifies, even when the value is unchanged.
        /// </summary>
        public int TopSelectedCount 
        {
            get
            {
                return _topSelectedCount;
            }
            set
            {
                try
                {
                    _topSelectedCount = Math.Clamp(value, 0, LedCount);
                    ApplyTop();
                    GetFlashCodeMessage(); // aktualisiere Text bei Änderung
                    OnPropertyChanged(nameof(TopSelectedCount));
                } catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }

        }

        private int _bottomSelectedCount = 1;
        /// <summary>
        /// Works like TopSelectedCount: the value is clamped to 0..LedCount, the bottom row is
        /// relit, the message is recomputed and the change is notified.
        /// </summary>
        public int BottomSelectedCount 
        {
            get
            {
                return _bottomSelectedCount;
            }
            set
            {
                try
                {
                    _bottomSelectedCount = Math.Clamp(value, 0, LedCount);
                    ApplyBottom();
                    GetFlashCodeMessage();
                    OnPropertyChanged(nameof(BottomSelectedCount));
                }catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }

        private bool _isWarning = false;
        /// <summary>
        /// Changing it switches the code prefix between Wc and Fc. TopColor has no backing field,
        /// so its change is raised here explicitly so the bound LEDs recolour.
        /// </summary>
        public bool IsWarning
        {
            get
            {
                return _isWarning;
            }
            set
            {
                try
                {
                    _isWarning = value;
                    OnPropertyChanged(nameof(IsWarning));
                    OnPropertyChanged(nameof(TopColor));
                    GetFlashCodeMessage();
                } catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }

        private bool _flashcodeVisible;
        /// <summary>
        /// Set in the constructor when the device family lists either flash code extension.
        /// </summary>
        public bool FlashcodeVisible
        {
            get { return _flashcodeVisible; }
            set
            {
                try
                {
                    SetProperty(ref _flashcodeVisible, value);
                }catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }
        private bool _checkBoxVisible;
        /// <summary>
        /// Set in the constructor only for the FlashCode extension, not for FlashCodeWarning.
        /// </summary>
        public bool CheckBoxVisible
        {
            get { return _checkBoxVisible; }
            set
            {
                try
                {
                    SetProperty(ref _checkBoxVisible, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }


        /// <summary>
        /// Computed on every read from IsWarning: green in warning mode, otherwise the shared red
        /// blink colour.
        /// </summary>
        public Color TopColor
        {
            get
            {
                if (IsWarning)
                {
                    return Colors.Green;
                }
                else
                {
                    return UIResources.BlinkColorRed;
                }
            }
        }

        public Color BottomColor => Colors.Yellow;

        private bool _blinkPhase = true;
        /// <summary>
        /// A stored flag with change notification that starts as true; this class never changes it
        /// after initialisation.
        /// </summary>
        public bool BlinkPhase
        {
            get { return _blinkPhase; }
            set
            {
                try
                {
                    _blinkPhase = value;
                    OnPropertyChanged(nameof(BlinkPhase));
                }catch(Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                }
            }
        }

        /// <summary>
        /// Takes a zero-based LED index; tapping index i selects LEDs 0 through i.
        /// </summary>
        public ICommand SelectTopCommand { get; }
        public ICommand SelectBottomCommand { get; }


        public DeviceDocumentationVM()
        {
            try
            {
                // Uses the active-device getter, while SetDeviceInformation and
                // OnDocumentationTapped look the device up by GetActualDevice index instead.
                DAODeviceSimpleNewBinding = App.mDataCentral.GetActiveDAODeviceSimple();
                this.IsEnbTappedDatamanagement = false; // das Angebot der Seite (INTspectorFile) hat in der Datenverwaltung keine Aktion (README)
                flashcodeVM = new FlashcodeVM();
                
                // Anything that is not a SingleButtonItem is ignored. Links items go to the
                // browser path and every other type goes to the file path. Both handlers are async
                // void and are not awaited, so their work continues after this lambda returns.
                DocumentationTapped = new Command(async (value) =>
                    {
                        try
                        {
                            var item = value as SingleButtonItem;
                            if (item == null) return;

                            if (item.DeviceDocumentation == EnumDeviceDocumentation.Links)
                            {
                                OnLinkTapped(new Documentation { DisplayName = item.Value, FileName = item.FileName });
                            }
                            else
                            {
                                OnDocumentationTapped(new Documentation { DisplayName = item.Value, FileName = item.FileName });
                            }
                            // Only gives the async lambda an await; the real work happens in the
                            // handlers called above.
                            await Task.CompletedTask;
                        }
                        catch (Exception ex)
                        {
                            INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                        }
                    }
                );


                // The call order fixes the order of the blocks on the page.
                SetDeviceInformation();
                SetDocumentation();
                SetLinks();

                // FlashCode is checked first, so a family listing both extensions shows the
                // checkbox. If neither is listed, both flags stay false.
                if (App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Funktionserweiterungen.Contains(EnumFunctionalExtensions.FlashCode))
                {
                    CheckBoxVisible = true;
                    FlashcodeVisible = true;
                }
                else if (App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Funktionserweiterungen.Contains(EnumFunctionalExtensions.FlashCodeWarning))
                {
                    FlashcodeVisible = true;
                }
                // An index outside the current row is ignored, so the command does nothing until
                // Rebuild has created the LEDs.
                SelectTopCommand = new Command<int>(i =>
                {
                    try
                    {
                        if (i < 0 || i >= TopLeds.Count)
                        {
                            return;
                        }

                        // LED i+1 anklicken = bis i+1 aktiv
                        TopSelectedCount = i + 1;
                    }
                    catch(Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                    }
                   
                });

                // Same rule for the bottom row: index 2 sets BottomSelectedCount to 3.
                SelectBottomCommand = new Command<int>(i =>
                {
                    try
                    {
                        if (i < 0 || i >= BottomLeds.Count)
                        {
                            return;
                        }

                        BottomSelectedCount = i + 1;
                    }
                    catch(Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
                    }
                   
                });

                // Required here because the LedCount setter only rebuilds on a change and the
                // field already starts at 6. Without this call both rows stay empty and both
                // select commands reject every index.
                Rebuild();
                // Sets the first message for the default selection of 1 and 1, which is code Fc11.
                GetFlashCodeMessage();
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
            }
            
        }

        /// <summary>
        /// Adds one block with three label and value rows, taken from the device found at the
        /// GetActualDevice index.
        /// </summary>
        void SetDeviceInformation()
        {
            try
            {
                DAODeviceSimpleNew mDAO;
                mDAO = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());

                var systemBlock = new ModuleDoubleRowBlock
                {
                    Title = App.mDataCentral.GetLocalizedString("b_DevInformation")
                };

                systemBlock.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_DP_ID"), mDAO.dAODevice.DP_ID.ToString()));
                systemBlock.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_Visu_ID"), mDAO.Visu_ID.ToString())); ;
                systemBlock.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_ArticleNumber"), mDAO.ArticleNr.ToString()));

                Blocks.Add(systemBlock);
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDeviceInformation", ex);
            }
        }
        /// <summary>
        /// Maps each document's resource-key DisplayName to an EnumDeviceDocumentation and stores
        /// it on its button. DocumentationTapped later uses that value to choose between the file
        /// and link paths.
        /// </summary>
        void SetDocumentation()
        {
            try
            {
                DocumentationHelper mDocumentationHelper = new DocumentationHelper();
                ;
                List<Documentation> docs = mDocumentationHelper.GetDocumentation();

                // Also covers a null list: null?.Count yields null, the comparison is false, and
                // no block is added.
                if (docs?.Count > 0)
                {                    
                    var diagnosticBlock = new ModuleDoubleRowBlock
                    {
                        Title = App.mDataCentral.GetLocalizedString("b_DeviceDocuments"),
                        Columns = Columns
                    };

                    foreach (var item in docs)
                    {
                        EnumDeviceDocumentation enddoc;                       
                        // The comparison uses the raw resource keys, not localized text. For
                        // example, b_Modbus gives Modbus, and any unknown key gives None, which
                        // still opens through the file path.
                        switch (item.DisplayName)
                        {
                            case "b_Datasheet": 
                                enddoc = EnumDeviceDocumentation.Datasheet;
                                break;
                            case "b_Modbus":
                                enddoc = EnumDeviceDocumentation.Modbus;
                                break;
                            case "b_Errorlist":
                                enddoc = EnumDeviceDocumentation.Errorlist;
                                break;
                             case "b_Parameterliste":
                                enddoc = EnumDeviceDocumentation.Parameterlist;
                                break;
                            default:
                                enddoc = EnumDeviceDocumentation.None;
                                break;
                        }

                        diagnosticBlock.Items.Add(new SingleButtonItem(item.DisplayName, item.FileName, enddoc));
                    }

                    Blocks.Add(diagnosticBlock);
                }
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDocumentation", ex);
            }

        }
        /// <summary>
        /// Every entry is typed Links, so a tap always goes to OnLinkTapped. That method resolves
        /// the entry's FileName through GetLocalizedString and opens the result as the browser
        /// address.
        /// </summary>
        void SetLinks()
        {
            try
            {
                DocumentationHelper mDocumentationHelper = new DocumentationHelper();
                ;
                List<Documentation> docs = mDocumentationHelper.GetLinks();

                if (docs?.Count > 0)
                {
                    var diagnosticBlock = new ModuleDoubleRowBlock
                    {
                        Title = App.mDataCentral.GetLocalizedString("b_AdditionalLinks"),
                        Columns = Columns
                    };

                    foreach (var item in docs)
                    {                          
                        diagnosticBlock.Items.Add(new SingleButtonItem(item.DisplayName, item.FileName, EnumDeviceDocumentation.Links));
                    }
                    Blocks.Add(diagnosticBlock);
                }
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetLinks", ex);
            }

        }
        void SetFlashCode()
        {
        }

        /// <summary>
        /// Builds the property name from the LED counts and the mode, then turns that property's
        /// value into FlashCodeMessage. Examples: top 3 and bottom 2 give 32 and Fc32, or Wc32 in
        /// warning mode; top 0 and bottom 5 give 5, padded by D2 to Fc05.
        /// </summary>
        void GetFlashCodeMessage()
        {
            try
            {
                int selected = 10 * Convert.ToInt32(TopSelectedCount) + Convert.ToInt32(BottomSelectedCount);

                string code;
                if (IsWarning)
                {
                    code = "Wc";
                }
                else
                {
                    code = "Fc";
                }

                code = code + selected.ToString("D2");

                DAODeviceFamilyVersions dAODeviceFamilyVersions = App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions;

                // The property name is matched case-insensitively, so a property called fc32 also
                // matches the code Fc32.
                PropertyInfo? prop = dAODeviceFamilyVersions.GetType()
                .GetRuntimeProperties()
                .FirstOrDefault(p => string.Equals(p.Name, code, StringComparison.OrdinalIgnoreCase));

                // With no matching property the message is left as it was, so the text from the
                // previous code stays on screen.
                if (prop == null)
                {
                    return;
                }
                
                object? value = prop.GetValue(dAODeviceFamilyVersions);

                if (value != null)
                {
                    List<int> errornumbers = new List<int>();

                    // A value such as 12;40 becomes the list [12, 40]. An empty part, as in 12;,
                    // makes Convert.ToInt32 throw, which is logged and leaves the message
                    // unchanged.
                    if (value.ToString().Contains(";"))
                    {
                        string[] stringerr = value.ToString().Split(';');

                        foreach (string str in stringerr)
                        {
                            errornumbers.Add(Convert.ToInt32(str));
                        }

                        SetErrorText(errornumbers);
                    }
                    else
                    {
                        // The as-cast yields null for a non-string value, so such a value goes to
                        // the else branch and its ToString result is localized as a key.
                        if (int.TryParse(value as string, out int intval))
                        {
                            errornumbers.Add(intval);
                            SetErrorText(errornumbers);
                        }
                        else
                        {
                            FlashCodeMessage = App.mDataCentral.GetLocalizedString(value.ToString());
                        }
                    }
                    
                }
                else
                {
                    // A null property value shows a fixed localized text in place of error
                    // numbers.
                    FlashCodeMessage = App.mDataCentral.GetLocalizedString("c_leer");
                }
            } catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetFlashCodeMessage", ex);
            }
        }

        /// <summary>
        /// For each number, the error entry is looked up by the device's DP_ID. A found entry adds
        /// "{n} short text", a newline, the long text and a blank line; a missing entry adds "{n}"
        /// followed by a not-available text. Trailing line breaks are trimmed, so [12] found gives
        /// "{12} short" and "long" on two lines with nothing after them.
        /// </summary>
        private void SetErrorText(List<int> errornumbers)
        {
            try
            {
                var sb = new StringBuilder();

                foreach (var n in errornumbers)
                {
                    var err = App.mDataCentral.diagnosticDB.GetFehlerlisteObj(
                        App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, n);

                    if (err != null)
                    {
                        sb.Append("{").Append(n.ToString()).Append("} ")
                          .Append(App.mDataCentral.GetLocalizedString(err.Uebersetzungs_ID))
                          .Append(Environment.NewLine);
                        sb.Append(App.mDataCentral.GetLocalizedString(err.Uebersetzungs_ID_lang))
                          .Append(Environment.NewLine)
                          .Append(Environment.NewLine);
                    }
                    else
                    {
                        sb.Append("{").Append(n.ToString()).Append("} ")
                          .Append(App.mDataCentral.GetLocalizedString("b_ErrorNumberNotAvailable"))
                          .Append(Environment.NewLine)
                          .Append(Environment.NewLine);
                    }
                }

                
                FlashCodeMessage = sb.ToString().TrimEnd('\r', '\n');

            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetErrorText", ex);
            }
        }
        
        /// <summary>
        /// Clears both rows and recreates them with their zero-based index, then reapplies the
        /// selections, because new LedItemVm objects do not carry the previous IsOn state.
        /// </summary>
        void Rebuild()
        {
            try
            {
                TopLeds.Clear();
                BottomLeds.Clear();

                for (int i = 0; i < LedCount; i++)
                {
                    TopLeds.Add(new LedItemVm(i));
                    BottomLeds.Add(new LedItemVm(i));
                }

                ApplyTop();
                ApplyBottom();
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
            }
        }

        /// <summary>
        /// Lights every LED whose index is below the clamped count. With six LEDs and
        /// TopSelectedCount 3, indices 0 to 2 are on and 3 to 5 are off.
        /// </summary>
        void ApplyTop()
        {
            try
            {
                int count = TopLeds.Count;

                // im Design: 0 = keine, 3 = bis 3 aktiv
                // intern: 0..count
                int k = Math.Clamp(TopSelectedCount, 0, count);

                for (int i = 0; i < count; i++)
                {
                    TopLeds[i].IsOn = (i < k);
                }
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
            }
        }

        /// <summary>
        /// Lights every bottom LED whose index is below BottomSelectedCount and turns the rest off.
        /// </summary>
        void ApplyBottom()
        {
            try
            {
                int count = BottomLeds.Count;
                int b = Math.Clamp(BottomSelectedCount, 0, count);
                
                for(int i = 0; i < BottomLeds.Count; i++)
                {
                    BottomLeds[i].IsOn = (i < BottomSelectedCount);
                }
            } catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DeviceDocumentationVM", ex);
            }

        }
        
               
        /// <summary>
        /// An async void handler, so all of its errors must be caught here. It matches DisplayName
        /// against localized names to choose the document type, localizes FileName, and passes both
        /// with the family article to the helper. The branches differ only in the enum value.
        /// </summary>
        async void OnDocumentationTapped(Documentation item)
        {
            if (item == null) return;
            
            try
            {
                DAODeviceSimpleNew mDAO;
                mDAO = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());

                DocumentationHelper mDocHelper = new DocumentationHelper();

                string filepath = null;


                if (item.DisplayName == App.mDataCentral.GetLocalizedString("b_Datasheet"))
                {
                    filepath = await mDocHelper.GetDocumentation(EnumDeviceDocumentation.Datasheet, App.mDataCentral.GetLocalizedString(item.FileName), mDAO.dAODeviceFamily.Fam_Artikel);
                }
                else if (item.DisplayName == App.mDataCentral.GetLocalizedString("b_Modbus"))
                {
                    filepath = await mDocHelper.GetDocumentation(EnumDeviceDocumentation.Modbus, App.mDataCentral.GetLocalizedString(item.FileName), mDAO.dAODeviceFamily.Fam_Artikel);
                }
                else if (item.DisplayName == App.mDataCentral.GetLocalizedString("b_Errorlist"))
                {
                    filepath = await mDocHelper.GetDocumentation(EnumDeviceDocumentation.Errorlist, App.mDataCentral.GetLocalizedString(item.FileName), mDAO.dAODeviceFamily.Fam_Artikel);
                }
                else if (item.DisplayName == App.mDataCentral.GetLocalizedString("b_Parameterliste"))
                {
                    filepath = await mDocHelper.GetDocumentation(EnumDeviceDocumentation.Parameterlist, App.mDataCentral.GetLocalizedString(item.FileName), mDAO.dAODeviceFamily.Fam_Artikel);
                }
                else
                {
                    filepath = await mDocHelper.GetDocumentation(EnumDeviceDocumentation.None, App.mDataCentral.GetLocalizedString(item.FileName), mDAO.dAODeviceFamily.Fam_Artikel);
                }
                // A null path means the helper produced no file; nothing opens and no message is
                // shown.
                if (filepath != null)
                {
                    await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(filepath)
                    });
                }

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnDocumentationTapped", ex);
            }
        }

        /// <summary>
        /// Opens the link only when NetworkAccess reports full Internet. Any other state, including
        /// constrained access, shows an info popup instead.
        /// </summary>
        async void OnLinkTapped(Documentation item)
        {
            if (item == null) return;
            try
            {
                if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
                {
                    await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(App.mDataCentral.GetLocalizedString(item.FileName));

                }
                else
                {
                    await PopupHelper.PopUpInfobox(
                            App.mDataCentral.GetLocalizedString("b_OpenBrowser"),
                            App.mDataCentral.GetLocalizedString("b_CheckInternetConnection"),
                            App.mDataCentral.GetLocalizedString("b_OK")
                        );
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnLinkTapped", ex);
            }

        }
        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Ignores the incoming text and always passes this page's own help key to the base
        /// handler.
        /// </summary>
        protected override void TappedHelp(string hText)
        {
            try
            {
                hText = "b_HelpTextDeviceDocumentation";
                base.TappedHelp(hText);
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".TappedHelp", ex);
            }
        }

        /// <summary>
        /// The open list is empty and the save list holds only INTspectorFile, so the data
        /// management dialog offers saving that file type and nothing to open.
        /// </summary>
        protected override void TappedDatamanagement()
        {
            try
            {
                List<EnumDatamanagementOpenShow> openshow = new List<EnumDatamanagementOpenShow>();
                List<EnumDatamanagementSaveShow> saveshow = new List<EnumDatamanagementSaveShow>();


                saveshow.Add(EnumDatamanagementSaveShow.INTspectorFile);

                base.TappedDatamanagement(openshow, saveshow);
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".TappedDatamanagement", ex);
            }
            
        }
    }
}
