/*
 * Names the app's pages as enum members. Members take integer values from 0 upward in declaration
 * order, so inserting one renumbers every member after it, which matters wherever the values are
 * stored or cast.
 */
namespace INTspector5MAUI.Helpers
{
    public enum EnumPages
    {
        About,
        Settings,
        Support,
        SystemLog,
        ReleaseNotes,
        TermsOfUse,
        DataPrivacy,
        Datamanagement,
        Rootpage,
        Wait,
        DeviceMenu,
        DiagnosticMenu,
        ParameterMenu,
        DeviceInformation,
        SupportRequest,
        DiagnosticData,
        PDFReport,
        Blinkcode,
        ParameterData,
        ParameterSend,
        ImportParameterfile,
        ExportParameterfile,
        RestoreFactorySettings,
        DeviceSelection,
        DemodataSelection,
        BLEDeviceSelection,
        FileSelection,  // Dateiauswahl
        Flashcode,
        UpdaterLandingPage,
        UpdaterStartPage,
    }
}
