using System.Text;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;

namespace USB.Core
{
    /// <summary>
    /// Schnittstelle der Datenschicht (ICommUSB) über einen USB-Adapter (IUSBDevice):
    /// <br/>sendet jedes Telegramm mit STX und CR und gibt, was der Adapter liest, auf dem UI-Thread an die Kommunikation.
    /// </summary>
    public class CommUSB : ICommUSB
    {
        private static readonly string TAG = "USB.Core.CommUSB";

        private readonly IUSBDevice device;
        private uint baudRate;

        public CommUSB(IUSBDevice device, DataCentral dataCentral)
        {
            this.device = device;
            device.ValueUpdated += (s, e) =>
            {
                // The bytes are captured before dispatch and handed to the communication on the
                // main thread.
                byte[] data = e.USBDevice.Value;
                MainThread.BeginInvokeOnMainThread(() => dataCentral.cC.UpdateReceivedData(data));
            };
        }

        public Task sendDataAsync(string data)
        {
            try
            {
                // Each telegram is framed as STX, data, CR in ASCII, and non-ASCII characters
                // become "?". Write errors are logged, and the task still completes successfully.
                device.Write(Encoding.ASCII.GetBytes("\u0002" + data + "\r"));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".sendDataAsync", ex);
            }
            return Task.CompletedTask;
        }

        public void USBConnect(uint baudRate)
        {
            // The rate is stored before Connect, so GetBaudRate reports it even if Connect throws.
            this.baudRate = baudRate;
            device.Connect(baudRate);
        }

        public int GetBaudRate()
        {
            return (int)baudRate;
        }
    }
}
