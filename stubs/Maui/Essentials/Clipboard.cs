// Stand-in for Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard (MAUI Essentials): kept in memory.
namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public interface IClipboard
    {
        bool HasText { get; }
        Task SetTextAsync(string text);
        Task<string> GetTextAsync();
    }

    public static class Clipboard
    {
        public static IClipboard Default { get; } = new MemoryClipboard();

        public static bool HasText => Default.HasText;
        public static Task SetTextAsync(string text) => Default.SetTextAsync(text);
        public static Task<string> GetTextAsync() => Default.GetTextAsync();

        sealed class MemoryClipboard : IClipboard
        {
            volatile string text;

            public bool HasText => !string.IsNullOrEmpty(text);

            public Task SetTextAsync(string value)
            {
                text = value;
                return Task.CompletedTask;
            }

            public Task<string> GetTextAsync() => Task.FromResult(text);
        }
    }
}
