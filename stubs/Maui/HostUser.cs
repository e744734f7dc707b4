// Stand-in for the platform and the person in front of it (MAUI's platform heads): alerts, pickers,
// launcher and browser go through one interface that the host answers.
namespace Microsoft.Maui
{
    public interface IHostUser
    {
        // kind: "alert", "actionsheet", "prompt", "pickfile", "savefile", "pickphoto".
        // Answer: the chosen button text / option / typed text / a file path, or null for cancel.
        Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options);

        // kind: "launcher", "browser".
        void Open(string kind, string target);
    }

    public static class HostUser
    {
        public static IHostUser Current { get; set; }

        internal static Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options)
        {
            var user = Current;
            if (user == null)
                return Task.FromResult(kind == "alert" ? cancel : null);
            return user.AskAsync(kind, title, message, accept, cancel, options);
        }

        internal static void Open(string kind, string target) => Current?.Open(kind, target);
    }
}
