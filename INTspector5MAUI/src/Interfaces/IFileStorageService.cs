/*
 * Contract for asynchronously saving string content as a named file under a folder and subfolder.
 */
using System.Threading.Tasks;

namespace INTspector5MAUI.Interfaces
{
    public interface IFileStorageService
    {
        Task<string> RequestFolderAndSaveFileAsync(string fileName, string mainFolder,
                                                   string subFolder, string content);
    }
}
