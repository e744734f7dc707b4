namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Sensortyp Motor (Winkelsensor); die Zahl wird in der lokalen Datenbank gespeichert und als Auswahlindex angezeigt.
    /// </summary>
    public enum EnumMotorTyp
    {
        PTC = 0,
        /// <summary>
        /// 99 means not set; the numbers are the same as in EnumEinzelTyp.
        /// </summary>
        WertNichtGesetzt = 99
    }
}
