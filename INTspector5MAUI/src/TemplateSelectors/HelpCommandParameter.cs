namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Commandobject um ParameterId & Flag Änderbarkeit im Help zu setzen
    /// </summary>
    public class HelpCommandParameter
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.HelpCommandParameter";

        /// <summary>
        /// Copied from the parameter's Parameter_ID and paired with Flag, which holds the
        /// GetIsAenderbar result.
        /// </summary>
        public int Id { get; set; } = 0;
        public bool Flag { get; set; } = false;
    }
}
