namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Art der Verbindung zum Gerät.
    /// <br/>Die Datenschicht und die App benennen dieselben Verbindungsarten verschieden; wo beide dasselbe meinen,
    /// trägt ein Wert beide Namen (gleiche Zahl):
    /// <br/>- USB = ConnectUSB, BLE = ConnectBLE: die Telegramme kommen vom Gerät (SetDAODeviceSimpleTelegrams).
    /// <br/>- DEMO = EN_INTspectorDemo = ConnectDemo: eine kdd-Datei liefert die Telegramme (SetDAODeviceSimpleDemo);
    ///   im Demo wird nichts an ein Gerät gesendet, darum blendet die App "Parameter senden" für EN_INTspectorDemo aus.
    /// <br/>- TYPE_1_USB = ConnectDeviceSelection: der Gerätetyp wird ohne Gerät aus der Datenbank gewählt
    ///   (DeviceSelectionVM setzt TYPE_1_USB und ruft SetDAODeviceSimpleDeviceSelection, das nur bei ConnectDeviceSelection arbeitet).
    /// <br/>- BLUETOOTH = Bluetooth: klassisches Bluetooth.
    /// </summary>
    public enum EnumConnectTyp
    {
        /// <summary>
        /// None = 0 is what an unset field of this type holds.
        /// </summary>
        None = 0,
        ConnectUSB = 1,
        /// <summary>
        /// Aliases share their number, so a switch may list only one name per number; a second case
        /// label for the same value does not compile.
        /// </summary>
        USB = ConnectUSB,
        ConnectBLE = 2,
        BLE = ConnectBLE,
        ConnectDemo = 3,
        DEMO = ConnectDemo,
        EN_INTspectorDemo = ConnectDemo,
        ConnectDeviceSelection = 4,
        TYPE_1_USB = ConnectDeviceSelection,
        /// <summary>
        /// From 5 on, each value has one name only.
        /// </summary>
        NoCrypt = 5,
        BLUETOOTH = 6,
        Bluetooth = BLUETOOTH,
        Serial = 7,
        IP = 8,
        MQTT = 9,
        MODBUS = 10
    }
}
