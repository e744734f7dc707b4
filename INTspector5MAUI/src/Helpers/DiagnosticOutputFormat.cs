/*
 * Chooses whether diagnostic output is shaped for display or for AI.
 */
namespace INTspector5MAUI.Helpers
{
    public enum DiagnosticOutputFormat
    {
        Display,
        Ai
    }
}
