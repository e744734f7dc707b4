using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Eine Nachricht im KI-Chat (Benutzer oder Assistent). Der Inhalt wird beim Streamen fortlaufend ersetzt.
    /// </summary>
    public class ChatMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// Null content and null thinking text become empty strings. IsThinking starts as false, so
        /// callers set it themselves.
        /// </summary>
        public ChatMessage(bool isUser, string content, string thinkingText = null)
        {
            IsUser = isUser;
            _content = content ?? string.Empty;
            ThinkingText = thinkingText ?? string.Empty;
        }

        public bool IsUser { get; }

        /// <summary>
        /// Text, der angezeigt wird, solange die Antwort noch aussteht
        /// </summary>
        public string ThinkingText { get; }

        private string _content;
        public string Content
        {
            get => _content;
            set
            {
                // Identical values raise no notification, so repeated stream updates with the same
                // text do not redraw.
                if (_content == value)
                {
                    return;
                }

                _content = value;
                OnPropertyChanged();

                // Sobald Text ankommt, ist die Antwort nicht mehr ausstehend
                if (!string.IsNullOrEmpty(value))
                {
                    IsThinking = false;
                }
            }
        }

        private bool _isThinking;
        public bool IsThinking
        {
            get => _isThinking;
            set
            {
                if (_isThinking == value)
                {
                    return;
                }

                _isThinking = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Die mitgesendeten Bilder
        /// </summary>
        public ObservableCollection<ChatAttachment> Attachments { get; } = new();

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so setters call this without
            // an argument.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
