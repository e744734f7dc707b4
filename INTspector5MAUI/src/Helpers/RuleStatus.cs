namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Ergebnis einer Parameterregel: erfüllt, Warnung oder Fehler
    /// </summary>
    public enum RuleStatus
    {
        Pass,
        /// <summary>
        /// Warning and Fail come only from expressions that evaluate true.
        /// </summary>
        Warning,
        Fail
    }
}
