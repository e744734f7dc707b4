namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Cache-Steuerung eines Blocks ("ephemeral")
    /// </summary>
    public class CacheControl_Anthropic
    {
        /// <summary>
        /// Serialized as "type". The chat service sets it to "ephemeral".
        /// </summary>
        public string Type { get; set; }
    }
}
