/*
 * Exercises DataCentral directly, without the app's pages, against the diagnose database of a
 * fresh data folder. LoadDemoDevice turns the demo device's stored telegrams into a kdd stream and
 * identifies it. The tests then check its article, version, pages and values, and reload a saved
 * kdd line. They also cover how bad frames are counted, localized texts, device selection, the
 * parameter start telegrams and decimal input. Most tests take the length of DiagnoseLog first and
 * then assert that nothing new was logged, so a caught exception fails them. DeviceLoadTests
 * reuses LoadDemoDevice.
 */
using System.Text;
using INTspector5MAUI.Services;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
using Xunit;

namespace INTspector5.Tests
{
    /// <summary>
    /// The data folder of the data layer tests: a fresh INTSPECTOR5_HOME, so that diagnose.kdb is built from the shipped
    /// diagnose.sql, and the Application whose dispatcher gives CentralCommunication its timers.
    /// The folder is the process's, so these tests run in the collection of the app's tests and give it back afterwards.
    /// </summary>
    public class DataLayerHome : IDisposable
    {
        /// <summary>
        /// Read when the fixture object is created, before the constructor overwrites the variable.
        /// It may be null, and setting the variable to null in Dispose removes it again.
        /// </summary>
        readonly string previousHome = Environment.GetEnvironmentVariable("INTSPECTOR5_HOME");

        public DataLayerHome()
        {
            // CreateTempSubdirectory makes a new, uniquely named folder. Each test class using
            // this fixture therefore starts with an empty data folder.
            Environment.SetEnvironmentVariable("INTSPECTOR5_HOME", Directory.CreateTempSubdirectory("intspector5-datalayer-").FullName);
            // The new object is not kept. The check only avoids making a second Application when
            // one already exists in the process, for example from the app's tests.
            if (Application.Current == null)
                new Application();
        }

        /// <summary>
        /// Only the variable is restored. The temporary folder and its database stay on disk.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("INTSPECTOR5_HOME", previousHome);
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another. These tests therefore never
    /// overlap with the app's tests that share the process-wide folder variable and static
    /// counters.
    /// </summary>
    [Collection("App")]
    public class DataLayerTests : IClassFixture<DataLayerHome>
    {
        // DataCentral as the app builds it: variant 0 (standard app), end user, app path "", language, the app's services.
        static DataCentral NewDataCentral(string language = "en")
            => new DataCentral(0, 0, "", language, new SQLConnectionService(), new FileHelperService());

        // The app's demo selection: the demo device's telegrams from DemoDaten, one a line, as a kdd line, then identification.
        internal static DataCentral LoadDemoDevice()
        {
            DataCentral dc = NewDataCentral();
            // The connect type is set before any data is loaded, so the kdd data and
            // identification below are handled as demo data.
            dc.SetConnectTyp(EnumConnectTyp.DEMO);
            // Single throws unless the database returns exactly one demo device for these
            // arguments.
            DAODemoDeviceList demo = dc.diagnosticDB.GetDemoDevices(true, 0).Single();
            StringBuilder telegramme = new StringBuilder();
            foreach (DAODemoData demoData in dc.diagnosticDB.GetDemoData(demo.DemoGeraete_ID))
                telegramme.Append(demoData.Wert).Append("\r\n");
            dc.SetkddData(new MemoryStream(Encoding.ASCII.GetBytes(telegramme.ToString())));
            // Identification runs for the device index that SetkddData left as the actual device.
            dc.SetDAODeviceSimpleDemo(dc.GetActualDevice());
            return dc;
        }

        /// <summary>
        /// For "AB" this gives the bytes 02 41 42 0D: STX, the text, then CR.
        /// </summary>
        static byte[] Frame(string text) => Encoding.ASCII.GetBytes("\u0002" + text + "\r");

        /// <summary>
        /// The search runs through all pages in order and takes the first match. It throws if no
        /// value has the label, and labels are English because NewDataCentral defaults to "en".
        /// </summary>
        static DAODisplayValue Value(DataCentral dc, string label)
            => dc.GetActiveDAODeviceSimple().dAOPages.SelectMany(p => p.werte).First(w => w.Beschriftung == label);

        [Fact]
        public void DemoDevice_IsIdentifiedAndItsPagesAndValuesFilled()
        {
            // Since returns only the bytes appended after this length, so an empty result means no
            // exception was logged while the test ran.
            long logged = DiagnoseLog.Length;
            DataCentral dc = LoadDemoDevice();
            int ad = dc.GetActualDevice();
            DAODeviceSimpleNew device = dc.GetActiveDAODeviceSimple();

            Assert.Equal(1, dc.GetNumberDevices());
            Assert.Equal("22 A 481 P001", dc.GetArticelNr(ad));
            Assert.Equal(1234567, dc.GetSerialNumber(ad));
            Assert.Equal(new Version(2, 3, 0), device.DeviceVersion);
            Assert.Equal("A481", device.dAODeviceFamily.Fam_Artikel);
            Assert.Equal(2, device.dAODeviceFamilyVersions.FamVersion_ID);
            Assert.Equal(5, device.dAOParaDeviceVersion.VISU_ID);
            Assert.True(device.IsDataComplete);
            Assert.True(device.IsListedInDatabase);

            Assert.Equal(new[] { "Motor protection", "Overview" }, device.dAOPages.Select(p => p.seitenTitel));
            // Distinct keeps the order of first appearance. Equality with 1..11 means the first
            // page uses exactly the positions 1 to 11, each first met in ascending order.
            Assert.Equal(Enumerable.Range(1, 11), device.dAOPages[0].werte.Select(w => w.positionAufSeite).Distinct());
            Assert.Equal("230", Value(dc, "Supply voltage").Wert);
            Assert.Equal("V", Value(dc, "Supply voltage").Einheit);
            Assert.Equal("50", Value(dc, "Supply frequency").Wert);
            Assert.Equal("1234", Value(dc, "Operating hours").Wert);
            Assert.Equal("INT69 Diagnose P", device.ArticleNameHeader);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }

        [Fact]
        public void KddFile_OfTheDemoDevice_IdentifiesItAgain()
        {
            // what the app saves as a kdd file (GetDemoData) and reads back (its last line, Readkdd)
            long logged = DiagnoseLog.Length;
            DataCentral dc = LoadDemoDevice();
            // GetDemoData gives back the kdd content. It is split into its CRLF-separated lines,
            // and the test then reads back only the last entry.
            string[] kdd = Encoding.ASCII.GetString(dc.GetDemoData().ToArray()).Split("\r\n");

            // Init clears the loaded device, so the identification that follows can only come from
            // the one kdd line.
            dc.Init();
            dc.SetConnectTyp(EnumConnectTyp.DEMO);
            // UTF-8 here against ASCII in LoadDemoDevice gives the same bytes as long as the line
            // holds only ASCII characters.
            dc.SetkddData(new MemoryStream(Encoding.UTF8.GetBytes(kdd[kdd.Length - 1])));
            dc.SetDAODeviceSimpleDemo(dc.GetActualDevice());

            Assert.Equal("22 A 481 P001", dc.GetArticelNr(dc.GetActualDevice()));
            Assert.Equal("230", Value(dc, "Supply voltage").Wert);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }

        [Fact]
        public void FrameWithWrongCheckCharacter_IsCountedAsErrorAndChangesNothing()
        {
            DataCentral dc = LoadDemoDevice();
            // Both counters are static and shared by every test in the process, so the test
            // compares against values read just before the frame.
            int lrcErrors = CentralCommunication.EmpfangLRCFehler;
            int telegrams = CentralCommunication.AnzahlTelegramme;

            // supply voltage 240 V instead of 230 V, with the check character of the 230 V frame
            dc.cC.UpdateReceivedData(Frame("10400F00032FC"));

            Assert.Equal(lrcErrors + 1, CentralCommunication.EmpfangLRCFehler);
            Assert.Equal(telegrams, CentralCommunication.AnzahlTelegramme);
            // The raw register at index 4 still holds 230. The rejected frame reached neither the
            // raw data nor the displayed value.
            Assert.Equal(230, dc.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(4).GetValue1());
            Assert.Equal("230", Value(dc, "Supply voltage").Wert);
        }

        [Fact]
        public void GetLocalizedString_GivesTheTextOfTheLanguageOrTheKey()
        {
            // The language is fixed when the DataCentral is built. Each language therefore needs
            // its own instance.
            Assert.Equal("Zurück", NewDataCentral("de").GetLocalizedString("b_Back"));
            DataCentral en = NewDataCentral("en");
            Assert.Equal("Back", en.GetLocalizedString("b_Back"));
            // A key with no text comes back unchanged instead of empty or null.
            Assert.Equal("b_NoSuchKey", en.GetLocalizedString("b_NoSuchKey"));
        }

        [Fact]
        public void DeviceSelection_ListsTheFamilysDevicesAndSetsUpThePickedOne()
        {
            long logged = DiagnoseLog.Length;
            DataCentral dc = NewDataCentral();
            List<DAODeviceList> list = dc.diagnosticDB.GetDevicesForDocumentation(true, 0).ToList();
            // Sorting makes the check independent of the order the database returns.
            Assert.Equal(new[] { "22 A 481", "22 A 481 P001" }, list.Select(d => d.ArtikelNr).OrderBy(a => a));

            // as DeviceSelectionVM.OnDeviceTapped does
            DAODeviceList item = list.First(d => d.ArtikelNr == "22 A 481");
            dc.Init();
            // The new device's index is used for both the active device and the setup call,
            // exactly as the page does.
            int index = dc.AddNewDeviceSimpleWithID(0);
            dc.SetAktuellesGeraet(index);
            dc.SetConnectTyp(EnumConnectTyp.TYPE_1_USB);
            dc.GetActiveDAODeviceSimple().ArticleNr = item.ArtikelNr;
            dc.GetActiveDAODeviceSimple().ArticleName = item.ArtikelName;
            // The article number and name must already be on the device at this call. The
            // assertions that follow check what the setup derived from them.
            dc.SetDAODeviceSimpleDeviceSelection(index);

            DAODeviceSimpleNew device = dc.GetActiveDAODeviceSimple();
            Assert.True(device.IsListedInDatabase);
            Assert.Equal(5, device.Visu_ID);
            Assert.Equal(2, device.dAODeviceFamilyVersions.FamVersion_ID); // the newest version of the family
            // This is the header of article 22 A 481. The demo device 22 A 481 P001 shows "INT69
            // Diagnose P" instead.
            Assert.Equal("INT69 Diagnose", device.ArticleNameHeader);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }

        /// <summary>
        /// The check is repeated for access levels 0 to 3, since CentralCommunication is built with
        /// the level.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void StartTelegramsOfTheParameterMode_PassTheReceiveCheck(int accessLevel)
        {
            // the literal frames of the code: Kennung, STARTPARA and its check characters PRUEFPARA
            CentralCommunication cC = new CentralCommunication(NewDataCentral(), accessLevel);
            Assert.True(Helpers.PrüfeCRC(Frame(cC.KENNUNG + cC.STARTPARA + cC.PRUEFPARA)));
            // The same frame with "00" as check characters must fail. This shows the check really
            // depends on PRUEFPARA for every access level.
            Assert.False(Helpers.PrüfeCRC(Frame(cC.KENNUNG + cC.STARTPARA + "00")));
        }

        [Fact]
        public void FrameLongerThan73BytesWithoutCR_IsALengthErrorAndTheNextFrameIsRead()
        {
            DataCentral dc = LoadDemoDevice();
            int lengthErrors = CentralCommunication.EmpfangLaengenfehler;

            // STX followed by 79 ones is 80 bytes with no CR, which is over the 73-byte limit. The
            // bytes are fed in their own call, before the next frame.
            dc.cC.UpdateReceivedData(Encoding.ASCII.GetBytes("\u0002" + new string('1', 79)));
            // Reading 240 shows the receiver dropped the long frame and started cleanly on the
            // next STX.
            dc.cC.UpdateReceivedData(Frame("10400F0003201")); // 240 V, correct check character

            Assert.Equal(lengthErrors + 1, CentralCommunication.EmpfangLaengenfehler);
            Assert.Equal("240", Value(dc, "Supply voltage").Wert);
        }

        [Fact]
        public void FrameLongerThan73BytesWithoutCR_FollowedByAFrameInTheSameData_LosesOnlyTheLongFrame()
        {
            DataCentral dc = LoadDemoDevice();
            int lengthErrors = CentralCommunication.EmpfangLaengenfehler;

            // Here the over-long bytes and the valid frame arrive in one buffer. There is still
            // only one length error, and the frame after it is still applied.
            dc.cC.UpdateReceivedData(Encoding.ASCII.GetBytes("\u0002" + new string('1', 79)).Concat(Frame("10400F0003201")).ToArray());

            Assert.Equal(lengthErrors + 1, CentralCommunication.EmpfangLaengenfehler);
            Assert.Equal("240", Value(dc, "Supply voltage").Wert);
        }

        [Fact]
        public void AValueTypedWithOneDecimalForATwoDecimalFormat_IsReadAsTenths()
        {
            // The register is built without a database: data type 46, a two-decimal format,
            // Multiplikator 1 and Divisor 100.
            var register = new DAOParaRegister { paraObj = new XamarinDatalayerPCL.DBs.DAOPara { Datentypen_ID = 46, Formatierung = "%6.2f", Multiplikator = 1, Divisor = 100 } };

            // Setting Value on a display parameter writes the parsed input into the register's new
            // value. WhichValue selects which value is set.
            new DAODisplayParameter { dAOParaRegister = register, WhichValue = 3 }.Value = "1.5";

            // "1.5" is expected as 150. Read as 1.50 under the two-decimal format, 150 matches
            // scaling by Divisor 100 with Multiplikator 1.
            Assert.Equal(150, register.GetNeuerWert());
        }
    }
}
