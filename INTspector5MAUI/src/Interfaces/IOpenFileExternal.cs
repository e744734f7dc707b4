/*
 * Contract for picking a file asynchronously, where the result may be null.
 */
using System.Threading.Tasks;

namespace INTspector5MAUI.Interfaces
{
    public interface IOpenFileExternal
    {
        Task<string?> PickFile();
    }
}
