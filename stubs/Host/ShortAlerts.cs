// The platform's short messages (toasts): the IMessage that the app gets from the DependencyService,
// shown with the next screen.
using XamarinDatalayerPCL.Interfaces;

namespace INTspector5.Host
{
    public sealed class ShortAlerts : IMessage
    {
        readonly ConsoleUser user;

        public ShortAlerts(ConsoleUser user) => this.user = user;

        public void ShortAlert(string message) => user.Note("(" + message + ")");
    }
}
