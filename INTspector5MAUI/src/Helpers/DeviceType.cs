namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Enumeration der unterstützten Gerätetypen.
    /// </summary>
    public enum DeviceType
    {
        INT69Diagnose,
        INT69YDiagnose,
        INT69PYFDiagnose,
        /// <summary>
        /// The explicit 99 keeps this member apart from the implicit 0–2 above.
        /// </summary>
        NotImplemented = 99,

    }
}
