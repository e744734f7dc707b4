namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Textänderung eines Stream-Ereignisses (text_delta)
    /// </summary>
    public class Delta_Anthropic
    {
        /// <summary>
        /// Kind of delta, e.g. text_delta; Text holds only the new fragment.
        /// </summary>
        public string Type { get; set; }
        public string Text { get; set; }
    }
}
