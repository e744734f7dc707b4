namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Textänderung eines Stream-Abschnitts
    /// </summary>
    public class Delta_DeepSeek
    {
        /// <summary>
        /// Text fragment this chunk adds for one answer variant.
        /// </summary>
        public string Content { get; set; }
    }
}
