namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ergebnis der Parameterregeln eines Parameters (DAODisplayParameter.RuleStatus).
    /// </summary>
    public enum RuleStatus
    {
        /// <summary>
        /// Ok is the default enum value, so a status that was never set counts as Ok.
        /// </summary>
        Ok,
        Warning,
        WarningPopUp
    }
}
