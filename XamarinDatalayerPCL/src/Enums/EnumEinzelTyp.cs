namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Sensortyp Heißgas bzw. Öl; die Zahl wird in der lokalen Datenbank gespeichert und als Auswahlindex angezeigt.
    /// </summary>
    public enum EnumEinzelTyp
    {
        PTC = 0,
        /// <summary>
        /// 99 means no type chosen and is stored like any other value.
        /// </summary>
        WertNichtGesetzt = 99
    }
}
