using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Verbindung der App zum Gateway (Adapter zwischen App und Gerät)
    /// </summary>
    public class CommService
    {
        private static readonly string TAG = "INTspector5MAUI.Services.CommService";

        /// <summary>
        /// Schaltet das Gateway ein oder aus.
        /// </summary>
        /// <param name="activate">true = Gateway für die Übertragung einschalten</param>
        /// <returns>true, wenn ein Gateway mit dem Gerät verbunden ist</returns>
        public Task<bool> SetGatewayAsync(bool activate)
        {
            try
            {
                // die Verbindung zum Gerät hält die Datenschicht (DataCentral.comm) über den angesteckten USB-Adapter;
                // ohne beide gibt es kein Gateway. Ein getrennter Adapter wird wie beim Anstecken mit 4800 Baud verbunden.
                if (!activate || DataCentral.comm == null || App.USBDeviceAdapter == null)
                    return Task.FromResult(false);
                // Connects only when the adapter is not already connected; 4800 is the baud rate
                // handed to USBConnect.
                if (App.USBDeviceAdapter.State != USB.Core.DeviceState.Connected)
                    DataCentral.comm.USBConnect(4800);
                // Reads the state after the connect attempt, so a connect that did not succeed
                // returns false.
                return Task.FromResult(App.USBDeviceAdapter.State == USB.Core.DeviceState.Connected);
            }
            catch (Exception ex)
            {
                // Any exception is only logged and then turns into false below.
                INTError.ErrEintrag(TAG + ".SetGatewayAsync", ex);
            }
            return Task.FromResult(false);
        }
    }
}
