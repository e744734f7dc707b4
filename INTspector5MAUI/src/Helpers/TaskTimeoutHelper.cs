using System;
using System.Threading.Tasks;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Wartet auf eine Aufgabe höchstens eine bestimmte Zeit
    /// </summary>
    public static class TaskTimeoutHelper
    {
        /// <summary>
        /// Liefert das Ergebnis der Aufgabe; wird sie nicht rechtzeitig fertig, wird eine TimeoutException geworfen
        /// </summary>
        public static async Task<bool> WithTimeout(Task<bool> task, TimeSpan timeout)
        {
            // WaitAsync throws TimeoutException but does not cancel the task, which keeps running.
            // A fault of the task itself is rethrown.
            return await task.WaitAsync(timeout);
        }
    }
}
