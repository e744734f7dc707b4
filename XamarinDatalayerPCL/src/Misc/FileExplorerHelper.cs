/*
 * Holds a file name, a path and in-memory content, and each instance starts with its own empty
 * MemoryStream.
 */
using System.IO;
using System.Xml.Serialization;

namespace XamarinDatalayerPCL.Misc
{
    public class FileExplorerHelper
    {
        public string FileName;
        public string Path;
        public MemoryStream stream = new MemoryStream();


        public FileExplorerHelper()
        {
        }
    }
}
