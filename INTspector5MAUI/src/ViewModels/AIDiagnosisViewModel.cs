/*
 * Runs an AI troubleshooting chat for the connected device. It gathers the device's current
 * operating conditions and, when present, its parameter settings, each as two texts: one for
 * display and one for the model. It sends these as a first context turn, then passes user text and
 * photo attachments to the selected chat service. The constructor reads the active device, chooses
 * a device-specific prompt and schedules parameter loading. StartConversationAsync must run first,
 * because the submit and photo commands stay disabled until ChatInterfaceVisible turns true.
 * _conversationHistory is handed to the chat service on every call, while ChatMessages is the list
 * the user sees.
 */
using CommunityToolkit.Mvvm.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Mopups.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    public class AIDiagnosisViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Replaced when the provider selection changes, but only while no conversation has
        /// started, so one conversation always talks to a single service instance.
        /// </summary>
        private IChatService _chatService;
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false when the value is equal to the current one, so callers that refresh
        /// command states only do so on a real change and no PropertyChanged is raised for no-op
        /// assignments.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value,
            [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Full turn list passed to the chat service; unlike ChatMessages it includes the hidden
        /// first-turn context payload and never holds the transient thinking bubbles.
        /// </summary>
        private readonly List<ChatMessage> _conversationHistory = new();
        private string _userInput = string.Empty;
        private bool _conversationStarted;
        private bool _userInputEnabled = true;
        private bool _chatInterfaceVisible;
        private double _bubbleMaxWidth = 320;
        private bool _contextSentOnce;
        private int _providerSelectedIndex;
        private string _articleNumber = string.Empty;
        private DeviceType _deviceType = DeviceType.NotImplemented;
        private bool _conditionsLoading;
        private bool _parameterVisible;
        private bool _parameterLoading;
        private bool _parameterLoaded;
        private bool _parameterButtonVisible;
        const string TAG = "INTspector5MAUI.ViewModels.AIDiagnosisViewModel";

        public ObservableCollection<ChatMessage> ChatMessages { get; } = new();
        public ObservableCollection<CurrentCondition> CurrentConditionsUser { get; } = new();
        public ObservableCollection<CurrentCondition> CurrentConditionsAI { get; } = new();
        public ObservableCollection<CurrentParameter> CurrentParameterUser { get; } = new();
        public ObservableCollection<CurrentParameter> CurrentParameterAI { get; } = new();
        public ObservableCollection<PendingAttachment> PendingAttachments { get; } = new();

        /// <summary>
        /// The start command needs both loading flags cleared, so it stays disabled while
        /// conditions or parameters are still being serialized in the background.
        /// </summary>
        public AIDiagnosisViewModel()
        {
            _chatService = new ChatService_OpenAI();
            StartConversationCommand = new Command(async () => await StartConversationAsync(), () => !ConversationStarted && !ConditionsLoading && !ParameterLoading);
            SubmitInputCommand = new Command(async () => await SubmitAsync(), () => UserInputEnabled && ChatInterfaceVisible);
            ProviderSelectedIndexChangedCommand = new Command(OnProviderSelectedIndexChanged);
            CapturePhotoCommand = new Command(async () => await CapturePhotoAsync(), () => UserInputEnabled && ChatInterfaceVisible);
            PickPhotoCommand = new Command(async () => await PickPhotoAsync(), () => UserInputEnabled && ChatInterfaceVisible);
            RemoveAttachmentCommand = new Command<PendingAttachment>(RemoveAttachment);
            ClearChatCommand = new Command(ClearChat);
            ParameterCommand = new Command(async () => await ReadParameterAsync());

        ProviderItemSource = new List<string>
            {
                "OpenAI",
                "Anthropic",
                "DeepSeek"
            };

            PendingAttachments.CollectionChanged += OnPendingAttachmentsChanged;

            // Must run before the parameter branch so the article number, device type and prompt
            // are set; it also starts condition serialization without awaiting it.
            InitializeDeviceContext();
            // init device parameter-menu
            if (App.mDataCentral.GetActiveDAODeviceSimple().dAOParaDeviceVersion.ParameterMenu.Contains(EnumButtonList.eParameter))
            {
                ParameterVisible = true;
                // Over MODBUS parameters are loaded right away and the load button is hidden. On
                // other connections the button stays visible and existing register data is only
                // displayed, because the false argument keeps the button.
                if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.MODBUS)
                {
                    MainThread.BeginInvokeOnMainThread(async () => await LoadParameterAsync(true));
                }
                else
                {
                    ParameterButtonVisible = true;
                    // set parameter if parameter are initiated
                    if (App.mDataCentral.GetActiveDAODeviceSimple()?.dAOParaRegister != null)
                        MainThread.BeginInvokeOnMainThread(async () => await LoadParameterAsync(false));
                }
            }

            // Yielding first lets the constructor and initial binding finish before the index is
            // assigned; the assignment only raises PropertyChanged and does not itself call
            // OnProviderSelectedIndexChanged.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Task.Yield();
                ProviderSelectedIndex = 0;
            });
            // Assigned to the field directly, so no notification or command refresh is raised
            // here.
            _chatInterfaceVisible = false;
        }

        public string UserInput
        {
            get => _userInput;
            set => SetProperty(ref _userInput, value);
        }

        public bool UserInputEnabled
        {
            get => _userInputEnabled;
            set
            {
                // Submit and both photo commands depend on this flag, so their can-execute state
                // is re-evaluated on every change.
                if (SetProperty(ref _userInputEnabled, value))
                {
                    RefreshCommandStates();
                }
            }
        }

        public bool ConversationStarted
        {
            get => _conversationStarted;
            private set
            {
                // Only the start command depends on this flag; StartButtonVisible is notified
                // separately by the callers.
                if (SetProperty(ref _conversationStarted, value))
                {
                    (StartConversationCommand as Command)?.ChangeCanExecute();
                }
            }
        }

        public bool ChatInterfaceVisible
        {
            get => _chatInterfaceVisible;
            private set
            {
                if (SetProperty(ref _chatInterfaceVisible, value))
                {
                    RefreshCommandStates();
                }
            }
        }

        /// <summary>
        /// Computed only, so StartConversationAsync and ClearChat raise its change notification by
        /// hand after changing ConversationStarted.
        /// </summary>
        public bool StartButtonVisible => !ConversationStarted;
        public int ProviderSelectedIndex
        {
            get => _providerSelectedIndex;
            set => SetProperty(ref _providerSelectedIndex, value);
        }

        public List<string> ProviderItemSource { get; set; }

        public double BubbleMaxWidth
        {
            get => _bubbleMaxWidth;
            set
            {
                // Changes of 0.5 or less are ignored, which stops small resize jitter from
                // re-laying out every chat bubble.
                if (Math.Abs(_bubbleMaxWidth - value) > 0.5)
                {
                    SetProperty(ref _bubbleMaxWidth, value);
                }
            }
        }

        public bool HasPendingAttachments => PendingAttachments.Count > 0;
        /// <summary>
        /// These texts are looked up on each read and are not notified again if the language
        /// changes.
        /// </summary>
        public string ConditionsHeaderText => App.mDataCentral.GetLocalizedString("b_CurrentOperationConditions");
        public string ParameterHeaderText => App.mDataCentral.GetLocalizedString("b_CurrentParameterConditions");
        public string ThinkingText => App.mDataCentral.GetLocalizedString("b_AIThinking");
        public string SendButtonText => App.mDataCentral.GetLocalizedString("b_Send");
        public string InputPlaceholderText => App.mDataCentral.GetLocalizedString("b_PromptUserInput");
        public bool ConditionsLoading
        {
            get => _conditionsLoading;
            private set
            {
                if (SetProperty(ref _conditionsLoading, value))
                {
                    (StartConversationCommand as Command)?.ChangeCanExecute();
                }
            }
        }
        public bool ParameterLoading
        {
            get => _parameterLoading;
            private set
            {
                if (SetProperty(ref _parameterLoading, value))
                {
                    (StartConversationCommand as Command)?.ChangeCanExecute();
                }
            }
        }
        public bool ParameterLoaded
        {
            get => _parameterLoaded;
            private set => SetProperty(ref _parameterLoaded, value);
        }
        public bool ParameterVisible
        {
            get => _parameterVisible;
            private set => SetProperty(ref _parameterVisible, value);
        }
        public bool ParameterButtonVisible
        {
            get => _parameterButtonVisible;
            private set => SetProperty(ref _parameterButtonVisible, value);
        }

        public ICommand StartConversationCommand { get; }
        public ICommand SubmitInputCommand { get; }
        public ICommand ProviderSelectedIndexChangedCommand { get; }
        public ICommand CapturePhotoCommand { get; }
        public ICommand PickPhotoCommand { get; }
        public ICommand RemoveAttachmentCommand { get; }
        public ICommand ClearChatCommand { get; }
        public ICommand ParameterCommand { get; }

        /// <summary>
        /// Keeps HasPendingAttachments in sync for every add, remove or clear, including changes
        /// that bypass the explicit notifications elsewhere.
        /// </summary>
        private void OnPendingAttachmentsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasPendingAttachments));
        }

        /// <summary>
        /// The guard covers a second call that slips through before the command's can-execute state
        /// updates.
        /// </summary>
        private async Task StartConversationAsync()
        {
            if (ConversationStarted)
            {
                return;
            }

            // Input is disabled before the await so the user cannot submit while the context turn
            // streams; finally re-enables it on both success and failure.
            UserInputEnabled = false;
            ConversationStarted = true;
            _contextSentOnce = true;
            OnPropertyChanged(nameof(StartButtonVisible));

            // The placeholder bubble is shown at once with the thinking text; the chat service is
            // given this same object to fill in.
            var assistantMessage = new ChatMessage(false, string.Empty, ThinkingText)
            {
                IsThinking = true
            };
            ChatMessages.Add(assistantMessage);

            try
            {
                var contextPayload = BuildFirstTurnPayload();
                // The context payload is recorded as a user turn before the call, so the service
                // receives it inside the history as well as through contextPayload.
                _conversationHistory.Add(new ChatMessage(true, contextPayload, "Assistent überlegt..."));

                // Runs on the thread pool to keep the UI responsive; the user text and attachment
                // list are empty because this turn carries only the device context.
                await Task.Run(async () =>
                    await _chatService.StreamResponseAsync(
                        assistantMessage,
                        string.Empty,
                        new List<ChatAttachment>(),
                        _conversationHistory,
                        isContextInput: true,
                        contextPayload: contextPayload));

                // Whatever Content the assistant bubble holds after streaming is stored as the
                // assistant turn, so the history alternates user, assistant.
                _conversationHistory.Add(new ChatMessage(false, assistantMessage.Content, "Assistent überlegt..."));
                ChatInterfaceVisible = true;
            }
            catch (Exception ex)
            {
                // On failure the error text replaces the bubble content and is still recorded and
                // the chat is still shown, so the user can keep typing after a failed start.
                assistantMessage.IsThinking = false;
                assistantMessage.Content = $"Fehler beim Starten der Konversation:\n{ex.Message}";
                _conversationHistory.Add(new ChatMessage(false, assistantMessage.Content, "Assistent überlegt..."));
                ChatInterfaceVisible = true;
            }
            finally
            {
                UserInputEnabled = true;
            }
        }

        private void RefreshCommandStates()
        {
            (SubmitInputCommand as Command)?.ChangeCanExecute();
            (CapturePhotoCommand as Command)?.ChangeCanExecute();
            (PickPhotoCommand as Command)?.ChangeCanExecute();
        }
        /// <summary>
        /// Ignored once a conversation is running. After ClearChat the provider can be changed
        /// again. The index is cast to AiProvider; any value without a matching case falls back to
        /// OpenAI.
        /// </summary>
        private void OnProviderSelectedIndexChanged()
        {
            if (ConversationStarted)
            {
                return;
            }

            _chatService = (AiProvider)ProviderSelectedIndex switch
            {
                AiProvider.Anthropic => new ChatService_Anthropic(),
                AiProvider.DeepSeek => new ChatService_DeepSeek(),
                _ => new ChatService_OpenAI()
            };

            SetPromptForCurrentDevice();
        }

        /// <summary>
        /// Only the three concrete service types are handled; any other IChatService gets no device
        /// prompt. Called from OnProviderSelectedIndexChanged and InitializeDeviceContext so a new
        /// service or device always gets a fresh prompt.
        /// </summary>
        private void SetPromptForCurrentDevice()
        {
            var language = GetCurrentPromptLanguage();
            if (_chatService is ChatService_OpenAI openAi)
            {
                openAi.SetPromptForDevice(_deviceType, language);
                return;
            }

            if (_chatService is ChatService_Anthropic anthropic)
            {
                anthropic.SetPromptForDevice(_deviceType, language);
                return;
            }

            if (_chatService is ChatService_DeepSeek deepSeek)
            {
                deepSeek.SetPromptForDevice(_deviceType, language);
            }
        }

        private void RemoveAttachment(PendingAttachment attachment)
        {
            if (attachment == null)
            {
                return;
            }

            // Removal already fires CollectionChanged; the explicit notification repeats it.
            PendingAttachments.Remove(attachment);
            OnPropertyChanged(nameof(HasPendingAttachments));
        }

        /// <summary>
        /// Resets the chat to its pre-start state and re-reads the device context, so the next
        /// start uses current conditions. Parameter collections are left as they are.
        /// </summary>
        private void ClearChat()
        {
            ChatMessages.Clear();
            _conversationHistory.Clear();
            PendingAttachments.Clear();
            OnPropertyChanged(nameof(HasPendingAttachments));
            ConversationStarted = false;
            ChatInterfaceVisible = false;
            _contextSentOnce = false;
            // The service's own conversation state is reset as well, so the next start begins a
            // new exchange on the same provider.
            _chatService.ResetConversation();
            OnPropertyChanged(nameof(StartButtonVisible));
            InitializeDeviceContext();
        }

        /// <summary>
        /// Returns false only when an exception is caught. A cancelled confirmation, a device that
        /// cannot be parameterised or more than one connected device all return true without
        /// loading anything.
        /// </summary>
        private async Task<bool> ReadParameterAsync()
        {
            try
            {
                // ohne Verbindung zum Gerät (Demogerät) kommen die Parameter aus der Datenbank
                if (!await App.Comm.SetGatewayAsync(true))
                {
                    // When no gateway can be set, demo parameters are loaded from a file and
                    // shown, and the device read below is skipped.
                    FileExternalHelper.LoadDemoParameter();
                    return await LoadParameterAsync(true);
                }
                //if user wants to read parameter from device
                if (App.mDataCentral.GetIsParameterisable(App.mDataCentral.GetActualDevice()) && App.mDataCentral.GetNumberDevices() == 1)
                {
                    string mInfo = App.mDataCentral.GetLocalizedString("b_ParaInfo");
                    //ask user
                    if (await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_ChangeParameter"), mInfo, App.mDataCentral.GetLocalizedString("b_Cancel"), App.mDataCentral.GetLocalizedString("b_OK")))
                    {
                        // Waits for the flow control to become IDLE, polling every 500 ms.
                        // Example: the check runs before each delay, so timeout happens when the
                        // counter reaches 61, after 61 delays, about 30.5 seconds.
                        int waitCounter = 0;
                        bool waitTimedOut = false;
                        while (App.mDataCentral.cC.GetFlowControl() != EnumFlowControl.IDLE)
                        {
                            if (waitCounter > 60)
                            {
                                // Before the timeout message, every open popup is closed so the
                                // info box is not hidden behind them.
                                while (true)
                                {
                                    if (MopupService.Instance.PopupStack.Count > 0)
                                        await MopupService.Instance.PopAllAsync(true);
                                    else
                                        break;
                                }
                                await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_Help"), App.mDataCentral.GetLocalizedString("b_CanNotLoadDeviceData"), App.mDataCentral.GetLocalizedString("b_OK"));
                                waitTimedOut = true;
                                break;
                            }
                            await Task.Delay(500);
                            waitCounter++;
                        }
                        // The read is only started and the wait page only shown when the device
                        // became idle in time.
                        if (!waitTimedOut)
                        {
                            StartReadParameter();
                            await App.Navigation.PushAsync(new Wait());
                        }
                        // Polls until the read leaves the STARTPARAMETERISING state; the result is
                        // loaded only if the flow control then reports READPARAMETER.
                        while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.STARTPARAMETERISING)
                        {
                            await Task.Delay(500);
                        }
                        if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.READPARAMETER)
                        {
                            await LoadParameterAsync(true);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                await AddErrorMessageAsync("Read Parameter async: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The flow state is set before ParaStart so ReadParameterAsync's polling loop sees
        /// STARTPARAMETERISING at once. Failures are logged, not rethrown, so the caller keeps
        /// polling.
        /// </summary>
        private static void StartReadParameter()
        {
            try
            {
                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.STARTPARAMETERISING);
                App.mDataCentral.cC.ParaStart(XamarinDatalayerPCL.Misc.Helpers.PARASTATUS.INI_PARAIN, EnumFlowControl.STARTPARAMETERISING, "");
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".StartReadParameter", e);
            }
        }

        /// <summary>
        /// Returns true even when no register data exists; that case marks the data as not loaded
        /// and keeps the button visible so the user can read it from the device.
        /// </summary>
        private async Task<bool> LoadParameterAsync(bool hideButtonAfterLoad = true)
        {
            try
            {
                ParameterLoading = true;
                if (App.mDataCentral.GetActiveDAODeviceSimple()?.dAOParaRegister == null)
                {
                    ParameterLoaded = false;
                    ParameterButtonVisible = true;
                    return true;
                }
                await SerializeAndApplyParametersAsync();
                ParameterLoaded = true;
                if (hideButtonAfterLoad)
                {
                    ParameterButtonVisible = false;
                }
                return true;
            }
            catch (Exception e)
            {
                await AddErrorMessageAsync("Load Parameter async: " + e.Message);
                return false;
            }
            finally
            {
                // Cleared in finally so the start command is enabled again on every outcome,
                // including the early return and exceptions.
                ParameterLoading = false;
            }
        }

        /// <summary>
        /// Both texts are serialized on a background thread, then both collections are replaced on
        /// the main thread, so each holds exactly one entry afterwards.
        /// </summary>
        private async Task SerializeAndApplyParametersAsync()
        {
            var (userParams, aiParams) = await Task.Run(() =>
            {
                var user = ParameterTextSerializer.SerializeActiveDevice(DiagnosticOutputFormat.Display);
                var ai = ParameterTextSerializer.SerializeActiveDevice(DiagnosticOutputFormat.Ai);
                return (user, ai);
            });

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                CurrentParameterUser.Clear();
                CurrentParameterAI.Clear();
                CurrentParameterUser.Add(new CurrentParameter { Parameter = userParams });
                CurrentParameterAI.Add(new CurrentParameter { Parameter = aiParams });
            });
        }

        private async Task CapturePhotoAsync()
        {
            try
            {
                // Devices without camera support get an error bubble in the chat instead of an
                // exception.
                if (!MediaPicker.Default.IsCaptureSupported)
                {
                    await AddErrorMessageAsync("Kamera wird auf diesem Gerät nicht unterstützt.");
                    return;
                }

                var result = await MediaPicker.Default.CapturePhotoAsync();
                // A null result means the user cancelled, so nothing is added.
                if (result == null)
                {
                    return;
                }

                await AddFileAsPendingAttachmentAsync(result);
            }
            catch (Exception ex)
            {
                await AddErrorMessageAsync($"Kamera Fehler: {ex.Message}");
            }
        }

        private async Task PickPhotoAsync()
        {
            try
            {
                // The file filter is given per platform: extensions on Windows, MIME types on
                // Android and type identifiers on Apple platforms, each limited to JPEG and PNG.
                var fileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.WinUI, new[] { ".jpg", ".jpeg", ".png" } },
                    { DevicePlatform.Android, new[] { "image/jpeg", "image/png" } },
                    { DevicePlatform.iOS, new[] { "public.jpeg", "public.png" } },
                    { DevicePlatform.MacCatalyst, new[] { "public.jpeg", "public.png" } }
                });

                var options = new PickOptions
                {
                    PickerTitle = "Bild auswählen",
                    FileTypes = fileTypes
                };

                var result = await FilePicker.Default.PickAsync(options);
                if (result == null)
                {
                    return;
                }

                await AddFileAsPendingAttachmentAsync(result);
            }
            catch (Exception ex)
            {
                await AddErrorMessageAsync($"Datei Fehler: {ex.Message}");
            }
        }

        /// <summary>
        /// Nothing is sent when the text is blank and there are no attachments; an attachment alone
        /// is enough to send.
        /// </summary>
        private async Task SubmitAsync()
        {
            if (string.IsNullOrWhiteSpace(UserInput) && !HasPendingAttachments)
            {
                return;
            }

            UserInputEnabled = false;
            var userText = UserInput.Trim();
            UserInput = string.Empty;

            var userMessage = new ChatMessage(true, userText);
            // Pending attachments are copied into ChatAttachment objects on the message, so
            // clearing PendingAttachments below does not empty the sent message.
            foreach (var attachment in PendingAttachments)
            {
                userMessage.Attachments.Add(new ChatAttachment
                {
                    Base64 = attachment.Base64,
                    MimeType = attachment.MimeType,
                    FileName = attachment.FileName
                });
            }

            // A separate list is passed to the service so it does not work on the message's own
            // attachment collection.
            var attachmentsSnapshot = userMessage.Attachments.ToList();
            PendingAttachments.Clear();
            OnPropertyChanged(nameof(HasPendingAttachments));

            ChatMessages.Add(userMessage);
            // The user turn is added to the history before the call, so the history passed to the
            // service already ends with this message.
            _conversationHistory.Add(userMessage);

            var assistantMessage = new ChatMessage(false, string.Empty, ThinkingText)
            {
                IsThinking = true
            };
            ChatMessages.Add(assistantMessage);

            try
            {
                await Task.Run(async () =>
                    await _chatService.StreamResponseAsync(
                        assistantMessage,
                        userText,
                        attachmentsSnapshot,
                        _conversationHistory));

                _conversationHistory.Add(new ChatMessage(
                    false,
                    assistantMessage.Content
                ));
            }
            catch (Exception ex)
            {
                // The error is written into the bubble and the history, keeping the alternation of
                // user and assistant turns for later calls.
                assistantMessage.IsThinking = false;
                assistantMessage.Content = $"Fehler beim Abrufen der Antwort:\n{ex.Message}";
                _conversationHistory.Add(new ChatMessage(
                    false,
                    assistantMessage.Content
                ));
            }
            finally
            {
                UserInputEnabled = true;
            }
        }
        /// <summary>
        /// Unsubscribes from the attachment collection and blanks attachment data before clearing
        /// all lists; the view model's collections are empty afterwards.
        /// </summary>
        public void Cleanup()
        {
            PendingAttachments.CollectionChanged -= OnPendingAttachmentsChanged;

            foreach (var attachment in PendingAttachments)
            {
                attachment.Base64 = string.Empty;
                attachment.ImageBytes = Array.Empty<byte>();
            }
            PendingAttachments.Clear();

            foreach (var message in _conversationHistory)
            {
                message.Attachments.Clear();
            }
            _conversationHistory.Clear();

            ChatMessages.Clear();
        }
        /// <summary>
        /// Reads the active device's article number, maps it to a device type, starts condition
        /// serialization without awaiting it and applies the device prompt. On an exception the
        /// article number becomes empty and the type NotImplemented.
        /// </summary>
        private void InitializeDeviceContext()
        {
            try
            {
                var articleNumber = App.mDataCentral.GetActiveDAODeviceSimple().ArticleNr ?? string.Empty;
                _articleNumber = articleNumber;
                _deviceType = MapArticleNumberToDevice(articleNumber);
                SeedConditionsForDeviceAsync(articleNumber);
                SetPromptForCurrentDevice();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".InitializeDeviceContext", ex);
                _articleNumber = string.Empty;
                _deviceType = DeviceType.NotImplemented;
            }
        }
        /// <summary>
        /// Example: a width of 1000 gives 720; 300 gives 216, which is raised to 280; 2000 gives
        /// 1440, which is capped at 900. Zero or negative widths are ignored.
        /// </summary>
        public void UpdateBubbleMaxWidth(double windowWidth)
        {
            if (windowWidth <= 0)
            {
                return;
            }

            var target = windowWidth * 0.72;
            target = Math.Clamp(target, 280, 900);
            BubbleMaxWidth = target;
        }
        /// <summary>
        /// ConditionsLoading stays true for the whole run, keeping the start command disabled until
        /// both texts are in place. Errors are only logged and leave the previous condition texts
        /// unchanged.
        /// </summary>
        private async Task SeedConditionsForDeviceAsync(string articleNumber)
        {
            ConditionsLoading = true;
            try
            {
                var (userCondition, aiCondition) = await Task.Run(() =>
                {
                    var user = DiagnosticTextSerializer.SerializeActiveDevice(DiagnosticOutputFormat.Display);
                    var ai = DiagnosticTextSerializer.SerializeActiveDevice(DiagnosticOutputFormat.Ai);
                    return (user, ai);
                });

                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    CurrentConditionsUser.Clear();
                    CurrentConditionsAI.Clear();
                    CurrentConditionsUser.Add(new CurrentCondition { Condition = userCondition });
                    CurrentConditionsAI.Add(new CurrentCondition { Condition = aiCondition });
                });
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SeedConditionsForDeviceAsync", ex);

            }
            finally
            {
                ConditionsLoading = false;
            }
        }

        /// <summary>
        /// Matches the trimmed article number exactly; " 22 A 481 " matches the first case, but any
        /// other spacing or casing gives NotImplemented.
        /// </summary>
        private static DeviceType MapArticleNumberToDevice(string articleNumber)
        {
            var normalized = (articleNumber ?? string.Empty).Trim();
            return normalized switch
            {
                "22 A 481" => DeviceType.INT69Diagnose,
                "22 A 630 S21" => DeviceType.INT69YDiagnose,
                "22 A 721 P081" or "22 A 721 P080" => DeviceType.INT69PYFDiagnose,
                _ => DeviceType.NotImplemented
            };
        }

        /// <summary>
        /// With no condition data a fixed placeholder line is returned, so the payload always has a
        /// conditions section. Otherwise the block is a localized header followed by each non-blank
        /// trimmed entry.
        /// </summary>
        private string BuildConditionsBlock()
        {
            if (CurrentConditionsAI.Count == 0)
            {
                return "Aktuelle Betriebszustände: (keine Daten)";
            }

            var sb = new StringBuilder();
            sb.AppendLine(App.mDataCentral.GetLocalizedString("b_CurrentOperationConditions"));
            foreach (var condition in CurrentConditionsAI)
            {
                var line = (condition.Condition ?? string.Empty).Trim();
                if (!string.IsNullOrWhiteSpace(line))
                {
                    sb.AppendLine(line);
                }
            }

            // TrimEnd drops the last line break so the caller's AppendLine adds exactly one.
            return sb.ToString().TrimEnd();
        }
        /// <summary>
        /// An empty string signals no parameter data, which makes BuildFirstTurnPayload leave out
        /// the parameter section entirely.
        /// </summary>
        private string BuildParameterBlock()
        {
            if (CurrentParameterAI.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            sb.AppendLine(App.mDataCentral.GetLocalizedString("b_CurrentParameterConditions"));
            foreach (var parameter in CurrentParameterAI)
            {
                var line = (parameter.Parameter ?? string.Empty).Trim();
                if (!string.IsNullOrWhiteSpace(line))
                {
                    sb.AppendLine(line);
                }
            }

            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// The parts go in a fixed order: article number, conditions, optional parameters,
        /// conversation language and the closing request. The last line uses Append, so the payload
        /// ends without a line break.
        /// </summary>
        private string BuildFirstTurnPayload()
        {
            var language = GetCurrentPromptLanguage();
            var conditions = BuildConditionsBlock();
            var parameter = BuildParameterBlock();
            var sb = new StringBuilder();
            sb.AppendLine($"Mein angeschlossenes Gerät (ArticleNr): {_articleNumber}");
            sb.AppendLine("Hier sind meine Betriebszustände:");
            sb.AppendLine(conditions);
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                sb.AppendLine("Hier sind meine aktuellen Parametereinstellungen:");
                sb.AppendLine(parameter);
            }
            sb.AppendLine($"Führe das Gespräch auf folgender Sprache: {language}");
            sb.Append("Hilf mir bei der Fehlersuche!");
            return sb.ToString();
        }

        /// <summary>
        /// Marshals onto the main thread because callers may run after awaits off the UI thread,
        /// and ChatMessages is bound to the view.
        /// </summary>
        private async Task AddErrorMessageAsync(string message)
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                ChatMessages.Add(new ChatMessage(false, message));
            });
        }

        private async Task AddFileAsPendingAttachmentAsync(FileResult file)
        {
            (byte[] bytes, string mimeType) compressed;
            // The file stream is copied to memory first, and Position is reset to 0 so the next
            // copy reads from the start instead of producing an empty array.
            using (var stream = await file.OpenReadAsync())
            using (var memoryStream = new MemoryStream())
            {
                await stream.CopyToAsync(memoryStream);
                memoryStream.Position = 0;

                compressed = await CompressImageToJpegAsync(memoryStream, 1024, 0.7f);
            }
            // The Base64 text is what SubmitAsync copies into the sent attachment; the raw bytes
            // are kept on the pending attachment as well.
            var base64 = Convert.ToBase64String(compressed.bytes);

            var attachment = new PendingAttachment
            {
                Base64 = base64,
                MimeType = compressed.mimeType, 
                FileName = file.FileName,
                ImageBytes = compressed.bytes        
            };

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                PendingAttachments.Add(attachment);
                OnPropertyChanged(nameof(HasPendingAttachments));
            });
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Copies the whole input into a byte array and picks the MIME type from its leading bytes.
        /// </summary>
        private static async Task<(byte[] bytes, string mimeType)> CompressImageToJpegAsync(
            Stream input,
            int maxEdgePixels = 1024,
            float quality = 0.7f)
        {
            using var outputStream = new MemoryStream();
            await input.CopyToAsync(outputStream);
            var bytes = outputStream.ToArray();
            var mimeType = DetectImageMimeType(bytes);
            return (bytes, mimeType);
        }

        /// <summary>
        /// Inputs shorter than four bytes and unrecognized signatures both default to image/jpeg.
        /// The WebP check needs at least 12 bytes because it also tests bytes 8 to 11.
        /// </summary>
        private static string DetectImageMimeType(byte[] bytes)
        {
            if (bytes.Length < 4)
            {
                return "image/jpeg";
            }

            if (bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47)
            {
                return "image/png";
            }

            if (bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF)
            {
                return "image/jpeg";
            }

            if (bytes[0] == 0x47 && bytes[1] == 0x49 && bytes[2] == 0x46 && bytes[3] == 0x38)
            {
                return "image/gif";
            }

            if (bytes.Length >= 12 &&
                bytes[0] == 0x52 && bytes[1] == 0x49 && bytes[2] == 0x46 && bytes[3] == 0x46 &&
                bytes[8] == 0x57 && bytes[9] == 0x45 && bytes[10] == 0x42 && bytes[11] == 0x50)
            {
                return "image/webp";
            }

            if (bytes[0] == 0x42 && bytes[1] == 0x4D)
            {
                return "image/bmp";
            }

            return "image/jpeg";
        }

        /// <summary>
        /// Reads the saved language code, or App.LanguageDefault when none is saved, and maps it to
        /// the German language name used in the prompt. Example: "fr" gives "französisch"; any
        /// unlisted code gives "englisch".
        /// </summary>
        private string GetCurrentPromptLanguage()
        {
            var langCode = Preferences.Get("Language", App.LanguageDefault);
            return langCode switch
            {
                "en" => "englisch",
                "de" => "deutsch",
                "it" => "italienisch",
                "fr" => "französisch",
                "es" => "spanisch",
                "pt" => "portugisisch",
                "cs" => "tschechisch",
                "ru" => "russisch",
                "tr" => "türkisch",
                "zh" => "chinesisch",
                "ko" => "koreanisch",
                _ => "englisch"
            };
        }
    }
}
