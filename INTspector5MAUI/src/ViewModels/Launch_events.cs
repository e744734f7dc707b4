/*
 * Delegate types and a transfer-kind enum for page-change, file-pick and parameter-transfer
 * notifications.
 */
using System.Threading.Tasks;

namespace INTspector5MAUI.ViewModels
{
    public delegate void MainPageRequiresChangeEventHandler(int location);

    /// <summary>
    /// Explicit values 0 to 3 fix each transfer kind's number whatever the member order.
    /// </summary>
    public enum ParaTransferTyp
    {
        TransferParameter = 0,
        TransferKPD = 1,
        TransferKPF = 2,
        TranferVelledexDeviceData = 3
    }
    public delegate void SitePageRequiresChangeEventHandler(System.Collections.Generic.List<string> header, System.Collections.Generic.List<string> subheader, System.Collections.Generic.List<string> menuitems, string actualPage);
    public delegate Task PickedFileHandler(PickedFileData data);
}
