namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Token-Verbrauch einer Antwort
    /// </summary>
    public class UsageInfo_DeepSeek
    {
    }
}
