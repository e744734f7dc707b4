/*
 * DiagnoseLog reads the program's exception log in the data folder. Tests take its length before a
 * step and read what was appended after it. DeviceLoadTests uses the DataLayerHome folder to store
 * customer data and a description for the demo device. It then loads the device again with a new
 * DataCentral, which shows the data came back from storage.
 */
using System.Text;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;
using Xunit;

namespace INTspector5.Tests
{
    /// <summary>
    /// Diagnose.log of the data folder, where the program logs every exception it catches.
    /// </summary>
    static class DiagnoseLog
    {
        /// <summary>
        /// The log lies in a _system folder under the app's data directory.
        /// </summary>
        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "_system", "Diagnose.log");

        /// <summary>
        /// A missing log counts as length 0.
        /// </summary>
        public static long Length => File.Exists(FilePath) ? new FileInfo(FilePath).Length : 0;

        // what was logged after the log had the given length
        public static string Since(long length)
            => File.Exists(FilePath) ? Encoding.UTF8.GetString(File.ReadAllBytes(FilePath).Skip((int)length).ToArray()) : "";
    }

    [Collection("App")]
    public class DeviceLoadTests : IClassFixture<DataLayerHome>
    {
        [Fact]
        public void CustomerData_StoredForADevice_ComeBackWhenItIsLoadedAgain()
        {
            long logged = DiagnoseLog.Length;
            DataCentral dc = DataLayerTests.LoadDemoDevice();
            int ad = dc.GetActualDevice();

            // as Device information stores its four entries
            dc.SetCustomer("Kunde Meier", ad);
            dc.SetLocation("Halle 3", ad);
            dc.SetSystem("Kälteanlage 2", ad);
            dc.SetDescription("Verdichter links", ad);

            // the same device loaded again, as after a restart
            DAODevice device = DataLayerTests.LoadDemoDevice().GetActiveDAODeviceSimple().dAODevice;

            Assert.Equal(new[] { "Kunde Meier", "Halle 3", "Kälteanlage 2", "Verdichter links" },
                new[] { device.kunde, device.standort, device.anlage, device.Bezeichnung });
            Assert.Equal("", DiagnoseLog.Since(logged));
        }

        [Fact]
        public void SerialNumberHeader_OfADeviceLoaded_ShowsItsStoredDescriptionOrItsSerialNumber()
        {
            long logged = DiagnoseLog.Length;
            DataCentral dc = DataLayerTests.LoadDemoDevice();

            dc.SetDescription("", dc.GetActualDevice());
            // With an empty description the header falls back to "Serial number: " followed by the
            // serial number.
            Assert.Equal("Serial number: 1234567", DataLayerTests.LoadDemoDevice().GetActiveDAODeviceSimple().SerialNumberHeader);

            dc.SetDescription("Verdichter rechts", dc.GetActualDevice());
            Assert.Equal("Verdichter rechts", DataLayerTests.LoadDemoDevice().GetActiveDAODeviceSimple().SerialNumberHeader);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }
    }
}
