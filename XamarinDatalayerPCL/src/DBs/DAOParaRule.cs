namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Zeile der Tabelle ParaRegeln (eine Parameterregel, ausgewertet von ParameterRuleParser).
    /// </summary>
    public class DAOParaRule
    {
        public int Parameter_Regel_ID { get; set; }
        /// <summary>
        /// ParameterRuleParser parses this text, so its syntax must match what the parser expects.
        /// </summary>
        public string Regel { get; set; }
        public string Uebersetzungs_ID { get; set; }
    }
}
