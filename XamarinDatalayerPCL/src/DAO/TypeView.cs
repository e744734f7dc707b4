namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Herkunft eines angezeigten Werts (TelegrammInfo.Tel_Val): 10 = Parameter (Live-Parameter, Zahl oder Text).
    /// </summary>
    public enum TypeView
    {
        /// <summary>
        /// Must stay 10 because it is compared with TelegrammInfo.Tel_Val.
        /// </summary>
        NumericDegree = 10
    }
}
