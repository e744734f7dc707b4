using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using CommunityToolkit.Maui.Storage;
using ICSharpCode.SharpZipLib.Zip;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using Environment = System.Environment;

namespace XamarinDatalayerPCL.Misc;

/// <summary>
/// Keeps only the values set in the constructor; every path is rebuilt from the service on each
/// call, so nothing is cached between calls.
/// </summary>
public class FileHelper
{
    /// <summary>
    /// Prefix for error reports; each catch block appends a method name to it, e.g. TAG +
    /// ".GetFilePath".
    /// </summary>
    readonly string TAG = "XamarinDatalayerPCL.Misc.FileHelper";

    /// <summary>
    /// Subfolder placed between the service root and the data folders; set once from the
    /// constructor's AppPfad and combined into most paths built here.
    /// </summary>
    private string VersionPath;
    /// <summary>
    /// Compared with FileInfo.Length, so the limit is in bytes; the constructor sets it to 1000000.
    /// </summary>
    private int FileMaxSize; //Groesse der LogFile, wenn diese erreicht wird, dann wird die Datei gekürzt...
    /// <summary>
    /// MinimizeFile divides the log's line count by this value: with 5, a 1000-line log loses its
    /// first 200 lines. It must stay nonzero, or the division throws (caught and reported there).
    /// </summary>
    private int FileMinimize; //Dateigrößenminimalteiler (5 => maxSize/5)

    /// <summary>
    /// Source of the root paths for nearly every method and the target of SaveFile; if it is null,
    /// each call through it throws and is reported.
    /// </summary>
    IFileHelperService fileHelper;

    /// <summary>
    /// Only stores values; no folder is created here, so folders appear later when the path methods
    /// first run.
    /// </summary>
    public FileHelper(string AppPfad, IFileHelperService fileHelperService)
    {
        try
        {
            this.fileHelper = fileHelperService;
            VersionPath = AppPfad;
            FileMaxSize = 1000000;
            FileMinimize = 5;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".FileHelper", ex);
        }
    }
    /// <summary>
    /// Passes straight through to the service; a failure is reported and becomes null, which
    /// Path.Combine in callers such as RENTADEX_GetDevicePath rejects with an ArgumentNullException
    /// that they catch in turn.
    /// </summary>
    public string RENTADEX_Datasheetpath()
    {
        try
        {
            return fileHelper.RENTADEX_Datasheetpath();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Datasheetpath", ex);
        }
        return null;
    }
    /// <summary>
    /// Same pass-through as RENTADEX_Datasheetpath, but for the database root used by the read,
    /// list and import methods.
    /// </summary>
    public string RENTADEX_Databasepath()
    {
        try
        {
            return fileHelper.RENTADEX_Databasepath();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Databasepath", ex);
        }
        return null;
    }
    /// <summary>
    /// Builds &lt;datasheet root&gt;/&lt;VersionPath&gt;/_data and creates it if it is missing, so
    /// callers get an existing folder, or null after a reported error.
    /// </summary>
    public string RENTADEX_GetDevicePath()
    {
        try
        {
            string path = RENTADEX_Datasheetpath();
            path = Path.Combine(path, VersionPath);
            path = Path.Combine(path, "_data");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_GetDevicePath", ex);
        }
        return null;
    }
    /// <summary>
    /// Declared async void but contains no await, so it runs to completion before returning; its
    /// catch block discards exceptions without a report, so a caller cannot tell whether the file
    /// was written.
    /// </summary>
    public async void CreateAppPathBatch(string filename, string text, bool SpecialFolder)
    {
        try
        {
            // Starts from the user's Documents folder; SpecialFolder false swaps in the datasheet
            // root, so the flag picks the base of the UpdaterConfig folder.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!SpecialFolder)
            {
                path = RENTADEX_Datasheetpath();
            }
            path = Path.Combine(path, "UpdaterConfig");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = Path.Combine(path, filename);
            // Overwrites any existing file of that name; the folder created above ensures the
            // directory exists.
            File.WriteAllText(path, text);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Builds the same _data folder as the parameterless overload, then returns the first subfolder
    /// whose full path contains FamArtikel_Seriennr. Example: FamArtikel "K1234" and Seriennr 56
    /// match ".../_data/K1234_56_Kunde_...", but Contains also matches "K1234_567_...", and the
    /// first directory listed wins. With no match the _data folder itself comes back, so a miss
    /// cannot be told from a hit by null.
    /// </summary>
    public string RENTADEX_GetDevicePath(DAODeviceSimpleNew dev)
    {
        try
        {
            string path = RENTADEX_Datasheetpath();
            path = Path.Combine(path, VersionPath);
            path = Path.Combine(path, "_data");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string startsWith = dev.FamArtikel + "_" + dev.dAODevice.Seriennr;
            foreach (string s in Directory.GetDirectories(path))
            {
                if (s.Contains(startsWith))
                {
                    // GetDirectories returns absolute paths, and Path.Combine with an absolute
                    // second argument returns that argument, so path becomes s.
                    path = Path.Combine(path, s);
                    break;
                }
            }
            return path;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_GetDevicePath", ex);
        }
        return null;
    }

    /// <summary>
    /// Returns the full path of the first folder in &lt;database root&gt;/&lt;VersionPath&gt;/_data
    /// whose name starts with start + "_". With no match it returns start itself, a bare folder
    /// name rather than a full path, extended with dev's four description fields when dev is given.
    /// After an error, path keeps whatever value it held when the exception was thrown.
    /// </summary>
    public string RENTADEX_GetDataPath(string start, DAODevice dev)
    {
        string path = start;
        // The trailing underscore stops "K1234_5" from matching a folder named "K1234_56_...".
        start = start + "_";
        bool foundIt = false;
        try
        {
            string container = RENTADEX_Databasepath();
            container = Path.Combine(container, VersionPath);
            container = Path.Combine(container, "_data");

            if (!Directory.Exists(container))
            {
                Directory.CreateDirectory(container);
            }
            // Only names are kept, so StartsWith tests the folder name and not the full path,
            // unlike the Contains checks in RENTADEX_GetDevicePath.
            List<string> folderNames = Directory.GetDirectories(container, "*", SearchOption.TopDirectoryOnly)
                .Select(f => Path.GetFileName(f)).ToList();

            foreach (string folderName in folderNames)
            {
                if (folderName.StartsWith(start))
                {
                    foundIt = true;
                    path = Path.Combine(container, folderName);
                    break;
                }
            }
            // The fallback adds four underscore-separated fields after start; when start is
            // family_serial, this gives the six-part layout that ImportFolder splits.
            if (dev != null && !foundIt)
            {
                path = path + "_" + dev.kunde + "_" + dev.standort + "_" + dev.anlage + "_" + dev.Bezeichnung;
            }

        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + "RENTADEX_GetDataPath", ex);
        }
        return path;
    }

    /// <summary>
    /// Renames the first direct subfolder of path whose name starts with startsWith to
    /// newDirectory. Directory.Move throws if newDirectory already exists; that is reported and the
    /// folder stays unchanged. A missing path does nothing.
    /// </summary>
    public void RenameDeviceDirectory(string path, string startsWith, string newDirectory)
    {
        try
        {
            if (Directory.Exists(path))
            {
                List<string> folderNames = Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly)
                    .Select(f => Path.GetFileName(f)).ToList();

                foreach (string folderName in folderNames)
                {
                    if (folderName.StartsWith(startsWith))
                    {
                        Directory.Move(Path.Combine(path, folderName), Path.Combine(path, newDirectory));
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RenamePath", ex);
        }
    }
    /// <summary>
    /// Probes the special folders for values 0 to 69 and both service roots, reading and then
    /// discarding every result. Nothing is returned or stored, so the only visible effect is the
    /// error reports for values that cannot be resolved.
    /// </summary>
    public void CheckFiles()
    {
        List<String> alleWichtigenPfade = new List<string>();
        try
        {
            // Casting each integer to SpecialFolder also produces undefined values; GetFolderPath
            // throws ArgumentException for those, and the inner catch reports it and moves on to
            // the next number.
            for (int i = 0; i < 70; i++)
            {
                try
                {
                    alleWichtigenPfade.Add(Environment.GetFolderPath((Environment.SpecialFolder)i));
                    string tmp = alleWichtigenPfade[alleWichtigenPfade.Count - 1];
                    bool tmpBool = tmp.Contains("Library");
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".CheckFiles_1", ex);
                }
            }
            // Runs backwards so that RemoveAt does not shift entries that are still to be visited;
            // GetFolderPath returns an empty string for folders that do not exist on the platform.
            for (int i = alleWichtigenPfade.Count - 1; i > 0; i--)
            {
                if (alleWichtigenPfade[i] == null)
                {
                    alleWichtigenPfade.RemoveAt(i);
                }
                if (alleWichtigenPfade[i] == "")
                {
                    alleWichtigenPfade.RemoveAt(i);
                }
            }
            foreach (string s in alleWichtigenPfade)
            {
                try
                {
                    // The listings act only as access probes; both their results and their
                    // failures are discarded without a report.
                    string[] files = Directory.GetFiles(s);
                    string[] dirs = Directory.GetDirectories(s);
                }
                catch (Exception ex)
                {
                }
            }
            // Both roots are fetched and thrown away; a failing service is reported under the
            // CheckFiles tag.
            string ss = fileHelper.RENTADEX_Databasepath();
            ss = fileHelper.RENTADEX_Datasheetpath();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".CheckFiles", ex);
        }
    }

    /// <summary>
    /// Reads the whole file at &lt;database root&gt;/&lt;subfolder&gt;/&lt;filename&gt;, with no
    /// VersionPath level; a missing folder or file is reported and gives null.
    /// </summary>
    public String readTextFromFile(string subfolder, string filename)
    {
        String ret = null;
        try
        {
            ret = File.ReadAllText(Path.Combine(Path.Combine(fileHelper.RENTADEX_Databasepath(), subfolder), filename));
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".readTextFromFile", ex);
        }
        return ret;
    }

    /// <summary>
    /// Builds &lt;datasheet root&gt;/&lt;VersionPath&gt;[/pathName][/subfolder]/filename and
    /// returns the file's lines; any failure, including a missing file, is reported and leaves the
    /// list empty.
    /// </summary>
    public List<string> readLinesFromFile(string pathName, string subfolder, string filename)
    {
        List<string> ret = new List<string>();
        try
        {
            string path = fileHelper.RENTADEX_Datasheetpath();
            path = Path.Combine(path, VersionPath);
            // Only the empty string skips a level; a null is passed on to Path.Combine, which
            // throws, and the method then returns an empty list.
            if (pathName != "")
            {
                path = Path.Combine(path, pathName);
            }
            if (subfolder != "")
            {
                path = Path.Combine(path, subfolder);
            }
            path = Path.Combine(path, filename);

            String lines = File.ReadAllText(path);
            String line;
            // StringReader.ReadLine splits on \r, \n and \r\n, so both line-ending styles give the
            // same lines, and a final newline adds no empty entry.
            using (StringReader sr = new StringReader(lines))
            {
                while ((line = sr.ReadLine()) != null)
                {
                    ret.Add(line);
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".readLinesFromFile", ex);
        }
        return ret;
    }
    /// <summary>
    /// Takes a full path instead; a missing file returns an empty list without a report, unlike the
    /// other overload.
    /// </summary>
    public List<string> readLinesFromFile(string pathName)
    {
        List<string> ret = new List<string>();
        try
        {
            if (File.Exists(pathName))
            {
                string lines = File.ReadAllText(pathName);
                String line;
                using (StringReader sr = new StringReader(lines))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        ret.Add(line);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".readLinesFromFile", ex);
        }
        return ret;
    }


    /// <summary>
    /// Parses fullXMLString and takes the first node that matches the XPath nodePath, returning the
    /// named attribute's value, or InnerText when attributeName is empty. Example: "&lt;a&gt;&lt;b
    /// id=\"7\"&gt;x&lt;/b&gt;&lt;/a&gt;" with "/a/b" returns "7" for "id" and "x" for "". A
    /// missing node or attribute throws NullReferenceException, which is reported and gives null.
    /// </summary>
    public string getXMLValueFromString(string fullXMLString, string nodePath, string attributeName)
    {
        string ret = null;
        try
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(fullXMLString);
            XmlNode node = xml.SelectSingleNode(nodePath);
            if (attributeName != "")
            {
                ret = node.Attributes.GetNamedItem(attributeName).Value;
            }
            else
            {
                ret = node.InnerText;
            }

            // Lists the database root and discards the result; if this listing throws, the error
            // is reported but ret keeps the value it has already read.
            string[] foo = Directory.GetFiles(fileHelper.RENTADEX_Databasepath());
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".getXMLValueFromString", ex);
        }
        return ret;
    }



    /// <summary>
    /// Goes through GetFilePath, so checking for a file also creates the pathname and subpath
    /// folders as a side effect.
    /// </summary>
    public bool RENTADEX_FileExists(string pathname, string subpath, string filename)
    {
        bool ret = false;
        try
        {
            ret = File.Exists(GetFilePath(pathname, subpath, filename));
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_FileExists", ex);
        }
        return ret;
    }
    /// <summary>
    /// Puts DeviceDirName between pathname and subpath; GetFilePath then creates the device folder
    /// too.
    /// </summary>
    public bool RENTADEX_FileExists(string pathname, string DeviceDirName, string subpath, string filename)
    {
        bool ret = false;
        try
        {
            string path = Path.Combine(pathname, DeviceDirName);
            path = GetFilePath(path, subpath, filename);
            ret = File.Exists(path);
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_FileExists", ex);
        }
        return ret;
    }
    /// <summary>
    /// Returns &lt;datasheet root&gt;/&lt;VersionPath&gt;[/pathname[/subpath]][/filename] and
    /// creates every folder level on the way. subpath is used only when pathname is non-empty.
    /// Example: ("_data", "K1234_56", "a.log") gives
    /// &lt;root&gt;/&lt;VersionPath&gt;/_data/K1234_56/a.log. Errors are reported and give null.
    /// </summary>
    public string GetFilePath(string pathname, string subpath, string filename)
    {
        string ret = null;
        try
        {
            string pt = Path.Combine(fileHelper.RENTADEX_Datasheetpath(), VersionPath);
            if (!Directory.Exists(pt))
            {
                Directory.CreateDirectory(pt);
            }
            // An absolute pathname replaces the root, because Path.Combine returns its second
            // argument when that argument is rooted; OpenAndSaveFileDialog relies on this when it
            // writes diagnose.kdb.
            if (pathname != "")
            {
                pt = Path.Combine(pt, pathname);
                if (!Directory.Exists(pt))
                {
                    Directory.CreateDirectory(pt);
                }
                if (subpath != "")
                {
                    pt = Path.Combine(pt, subpath);
                    if (!Directory.Exists(pt))
                    {
                        Directory.CreateDirectory(pt);
                    }
                }
            }
            // An empty filename returns the deepest folder itself, so the write overloads that
            // take a device folder can reuse this method to build folder paths.
            if (filename != "")
            {
                pt = Path.Combine(pt, filename);
            }
            ret = pt;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetFilePath", ex);
        }

        return ret;
    }
    /// <summary>
    /// Deletes the files directly inside &lt;datasheet
    /// root&gt;/&lt;VersionPath&gt;/&lt;pathname&gt;[/&lt;subpath&gt;] and leaves subfolders and
    /// the folder itself in place.
    /// </summary>
    public bool DeleteAllFiles(string pathname, string subpath)
    {
        bool ret = false;
        try
        {
            string pt = fileHelper.RENTADEX_Datasheetpath();
            pt = Path.Combine(pt, VersionPath);
            pt = Path.Combine(pt, pathname);
            if (subpath != "")
            {
                pt = Path.Combine(pt, subpath);
            }
            if (Directory.Exists(pt))
            {

                // A file that cannot be deleted ends the loop through the catch, so files listed
                // after it remain.
                foreach (var file in Directory.EnumerateFiles(pt))
                {
                    File.Delete(file);
                }
            }

        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeleteAllFiles", ex);
        }
        return ret;
    }
    /// <summary>
    /// Returns true only when a file existed and was deleted; a missing file gives false without a
    /// report, and a failed delete gives false with one.
    /// </summary>
    public bool DeleteFile(string path)
    {
        bool ret = false;
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
                ret = true;
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeleteFile", ex);
        }
        return ret;
    }

    /// <summary>
    /// Removes the folder and everything in it; returns true only when it existed and the delete
    /// succeeded.
    /// </summary>
    public bool DeleteDirectory(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
                return true;
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeleteDirectory", ex);
        }
        return false;
    }
    /// <summary>
    /// Replaces the file located by GetFilePath with the whole content of stream and returns its
    /// path, or null after a reported error.
    /// </summary>
    public string RENTADEX_Write(string pathname, string subpath, string filename, MemoryStream stream)
    {
        string ret = null;
        try
        {
            string pt = GetFilePath(pathname, subpath, filename);
            // Rewinding first lets callers pass a stream they have just written, whose position
            // sits at its end.
            stream.Position = 0;
            if (filename.EndsWith(".log"))
            {
                MinimizeFile(pt);
            }
            // FileMode.Create truncates an existing file, so old content is replaced, not appended
            // to.
            FileStream fileStream = File.Open(pt, FileMode.Create);
            stream.CopyTo(fileStream);
            fileStream.Flush();
            fileStream.Close();
            ret = pt;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Write", ex);
        }
        return ret;
    }

    /// <summary>
    /// Appends text to the file located by GetFilePath, creating the file if needed, and returns
    /// its path; on error it returns an empty string, not null like the stream overload.
    /// </summary>
    public string RENTADEX_Write(string pathName, string subpath, string filename, string text)
    {
        string ret = "";
        try
        {
            string pt = GetFilePath(pathName, subpath, filename);
            // Trimming runs before the append, so the size limit is checked without this text; a
            // log can pass FileMaxSize until the next write trims it.
            if (filename.EndsWith(".log"))
            {
                MinimizeFile(pt);
            }
            File.AppendAllText(pt, text);
            ret = pt;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Write", ex);
        }
        return ret;
    }

    /// <summary>
    /// Same append as the previous overload, with deviceDir added after pathName, so GetFilePath
    /// also creates the device folder.
    /// </summary>
    public string RENTADEX_Write(string pathName, string deviceDir, string subpath, string filename, string text)
    {
        string ret = "";
        try
        {
            string path = Path.Combine(pathName, deviceDir);
            string pt = GetFilePath(path, subpath, filename);
            if (filename.EndsWith(".log"))
            {
                MinimizeFile(pt);
            }
            File.AppendAllText(pt, text);
            ret = pt;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Write", ex);
        }
        return ret;
    }

    /// <summary>
    /// Reads &lt;database
    /// root&gt;/&lt;VersionPath&gt;/&lt;pathname&gt;/&lt;subpath&gt;/&lt;filename&gt; as text and
    /// writes it into a MemoryStream rewound to 0. A missing level gives an empty stream, so Length
    /// 0 means either not found or an empty file. An empty subpath leaves the folder unchanged,
    /// since Path.Combine ignores empty parts.
    /// </summary>
    public MemoryStream RENTADEX_Read(string pathname, string subpath, string filename)
    {
        MemoryStream ms = new MemoryStream();
        try
        {
            string pt = fileHelper.RENTADEX_Databasepath();
            pt = Path.Combine(pt, VersionPath);
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, pathname);
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, subpath);
                    if (Directory.Exists(pt))
                    {
                        pt = Path.Combine(pt, filename);
                        if (File.Exists(pt))
                        {
                            // StreamWriter writes UTF-8 without a byte order mark; it is not
                            // disposed, because disposing it would also close ms before the caller
                            // gets it.
                            StreamWriter writer = new StreamWriter(ms);
                            writer.Write(File.ReadAllText(pt));
                            writer.Flush();
                            ms.Position = 0;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Read", ex);
        }
        return ms;
    }
    /// <summary>
    /// Same as the previous overload, with DeviceDir as an extra level between pathname and
    /// subpath.
    /// </summary>
    public MemoryStream RENTADEX_Read(string pathname, string DeviceDir, string subpath, string filename)
    {
        MemoryStream ms = new MemoryStream();
        try
        {
            string pt = fileHelper.RENTADEX_Databasepath();
            pt = Path.Combine(pt, VersionPath);
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, pathname);
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, DeviceDir);
                    if (Directory.Exists(pt))
                    {
                        pt = Path.Combine(pt, subpath);
                        if (Directory.Exists(pt))
                        {
                            pt = Path.Combine(pt, filename);
                            if (File.Exists(pt))
                            {
                                StreamWriter writer = new StreamWriter(ms);
                                writer.Write(File.ReadAllText(pt));
                                writer.Flush();
                                ms.Position = 0;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Read", ex);
        }
        return ms;
    }

    /// <summary>
    /// Same walk as RENTADEX_Read, but pathname is the absolute base, and neither a service root
    /// nor VersionPath is added, so it can read from folders outside the data tree.
    /// </summary>
    public MemoryStream RENTADEX_Read_SpecialFolder(string pathname, string DeviceDir, string subpath, string filename)
    {
        MemoryStream ms = new MemoryStream();
        try
        {
            string pt = pathname;
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, DeviceDir);
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, subpath);
                    if (Directory.Exists(pt))
                    {
                        pt = Path.Combine(pt, filename);
                        if (File.Exists(pt))
                        {
                            StreamWriter writer = new StreamWriter(ms);
                            writer.Write(File.ReadAllText(pt));
                            writer.Flush();
                            ms.Position = 0;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_Read", ex);
        }
        return ms;
    }
    private void MinimizeFile(string filepath)
    {
        try
        {
            if (File.Exists(filepath))
            {
                FileInfo fi = new FileInfo(filepath);
                if (fi.Length >= FileMaxSize)
                {
                    List<string> lines = new List<string>();
                    string[] text = File.ReadAllLines(filepath);
                    // Copies the array into a list so RemoveRange can drop the leading block.
                    for (int i = 0; i < text.Length; i++)
                    {
                        lines.Add(text[i]);
                    }
                    // Integer division means that a file with fewer lines than FileMinimize loses
                    // nothing, so a few very long lines can keep it above the limit.
                    int count = lines.Count / FileMinimize;
                    lines.RemoveRange(0, count);
                    File.WriteAllLines(filepath, lines);
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".MinimizeFile", ex);
        }
    }
    /// <summary>
    /// Copies the first embedded resource whose manifest name ends with file into a new
    /// MemoryStream; no match gives an empty stream. The stream is returned positioned at its end,
    /// so a reader must set Position to 0. Task.Delay is the only await, so the copy itself runs
    /// synchronously.
    /// </summary>
    public async Task<MemoryStream> GetDemoIM(string file, Assembly assambly)
    {
        MemoryStream ret = new MemoryStream();
        try
        {
            var resourceName = assambly.GetManifestResourceNames().FirstOrDefault(x => x.Contains(file));
            // EndsWith is used because manifest names carry the namespace and folder prefix, e.g.
            // "App.Resources.demo.kdd" for file "demo.kdd"; the first match in manifest order
            // wins.
            var resourceStream = assambly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(file));
            if (resourceStream == null)
            {
                return ret;
            }
            using (Stream stream = assambly.GetManifestResourceStream(resourceStream))
            {
                stream.CopyTo(ret);
            }

            await Task.Delay(10);
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetDemoIM", ex);
        }
        return ret;
    }
    /// <summary>
    /// Lists the names of folders directly under &lt;database root&gt;/&lt;VersionPath&gt; whose
    /// full path contains any of the given strings. A folder that matches two strings is added
    /// twice, and a string that occurs in the root path matches every folder.
    /// </summary>
    public ObservableCollection<string> GetLocalFolderList(List<string> folder)
    {
        ObservableCollection<string> retColl = new ObservableCollection<string>();
        try
        {
            string pt = fileHelper.RENTADEX_Databasepath();
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, VersionPath);
                if (Directory.Exists(pt))
                {
                    foreach (string s in Directory.GetDirectories(pt))
                    {
                        foreach (string s2 in folder)
                        {
                            if (s.Contains(s2))
                            {
                                retColl.Add(Path.GetFileName(s));
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetLocalFolderList", ex);
        }
        return retColl;
    }
    /// <summary>
    /// Returns the names, not full paths, of the direct subfolders of &lt;database
    /// root&gt;/&lt;VersionPath&gt;/&lt;path&gt;; the collection is empty when any level is
    /// missing.
    /// </summary>
    public ObservableCollection<string> GetFolderList(string path)
    {
        ObservableCollection<string> retColl = new ObservableCollection<string>();
        try
        {
            string pt = fileHelper.RENTADEX_Databasepath();
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, VersionPath);
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, path);
                    if (Directory.Exists(pt))
                    {
                        foreach (string s in Directory.GetDirectories(pt))
                        {
                            retColl.Add(Path.GetFileName(s));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetFolderList", ex);
        }
        return retColl;
    }
    /// <summary>
    /// Returns the names of files in &lt;database
    /// root&gt;/&lt;VersionPath&gt;/&lt;path&gt;/&lt;subfolder&gt; whose full path contains any
    /// entry of extention. Entries match anywhere in the path, e.g. ".csv" also matches
    /// "a.csv.bak", and a file that matches several entries appears once per entry.
    /// </summary>
    public ObservableCollection<string> GetLocalFileList(string path, string subfolder, List<string> extention)
    {
        ObservableCollection<string> retColl = new ObservableCollection<string>();
        try
        {
            string pt = fileHelper.RENTADEX_Databasepath();
            if (Directory.Exists(pt))
            {
                pt = Path.Combine(pt, VersionPath);
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, path);
                    if (Directory.Exists(pt))
                    {
                        pt = Path.Combine(pt, subfolder);
                        if (Directory.Exists(pt))
                        {
                            foreach (string s in Directory.GetFiles(pt))
                            {
                                foreach (string s2 in extention)
                                {
                                    if (s.Contains(s2))
                                    {
                                        retColl.Add(Path.GetFileName(s));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetLocalFileList", ex);
        }
        return retColl;
    }

    /// <summary>
    /// Returns the full path of the first file in &lt;base&gt;/&lt;subfolder&gt;/&lt;neu&gt; whose
    /// path contains FileNamePattern, or an empty string. When SpecialFolder is false, the base is
    /// the database root without VersionPath and path is ignored; when it is true, path is the
    /// base. Errors are reported under the GetLocalFileList tag.
    /// </summary>
    public string RENTADEX_SearchForFileStartsWith(string path, string subfolder, string neu, string FileNamePattern, bool SpecialFolder)
    {
        string ret = "";
        try
        {
            string pt = path;
            if (!SpecialFolder)
            {
                pt = fileHelper.RENTADEX_Databasepath();
            }
            if (Directory.Exists(pt))
            {
                if (Directory.Exists(pt))
                {
                    pt = Path.Combine(pt, subfolder);
                    if (Directory.Exists(pt))
                    {
                        pt = Path.Combine(pt, neu);
                        if (Directory.Exists(pt))
                        {
                            foreach (string s in Directory.GetFiles(pt))
                            {
                                if (s.Contains(FileNamePattern))
                                {
                                    ret = s;
                                    return s;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetLocalFileList", ex);
        }
        return ret;
    }

    /// <summary>
    /// Copies path to path + extention, replacing an earlier copy, and returns the new path, e.g.
    /// "/x/a" with ".pdf" gives "/x/a.pdf". The original stays in place; DeleteFileExtention can
    /// remove the copy again.
    /// </summary>
    public string AddFileExtention(string path, string extention)
    {
        try
        {
            if (File.Exists(path + extention))
            {
                File.Delete(path + extention);
            }
            File.Copy(path, path + extention);
            return (path + extention);
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".AddFileExtention", ex);
        }
        return null;
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so only real failures, such as a locked file
    /// or a missing folder, are reported.
    /// </summary>
    public void DeleteFileExtention(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeleteFileExtention", ex);
        }
    }

    /// <summary>
    /// Zips the folder into path + ".zip" next to it, replacing an older archive, and returns that
    /// path. A missing or empty folder returns the messages "Folder not found" or "Folder is empty"
    /// instead, so callers must tell a path from a message. If zipping throws, ret already holds
    /// the zip path even though no archive was written.
    /// </summary>
    public string ZipFolder(string path)
    {
        string ret = "";
        try
        {
            if (Directory.Exists(path))
            {
                // Subfolders count as content too, so a folder that holds only empty subfolders is
                // still zipped.
                if (Directory.EnumerateDirectories(path).Count() > 0 || Directory.EnumerateFiles(path).Count() > 0)
                {
                    ret = path + ".zip";
                    if (File.Exists(ret))
                    {
                        File.Delete(ret);
                    }
                    // This overload puts the folder's contents at the archive root, without the
                    // folder itself as a top-level entry.
                    System.IO.Compression.ZipFile.CreateFromDirectory(path, path + ".zip");
                }
                else
                {
                    ret = "Folder is empty";
                }
            }
            else
            {
                ret = "Folder not found";
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ZipFolder", ex);
        }
        return ret;
    }

    /// <summary>
    /// Extracts only when destpath does not exist yet, so an existing folder is never merged into
    /// or overwritten; destpath is returned in every case, including after a failed extraction.
    /// </summary>
    public string UnZipFolder(string zippath, string destpath)
    {
        try
        {
            if (!Directory.Exists(destpath))
            {
                System.IO.Compression.ZipFile.ExtractToDirectory(zippath, destpath);
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".UnZipFolder", ex);
        }
        return destpath;
    }
    /// <summary>
    /// Offers the file at path to the user through FileSaver and returns the chosen location, or
    /// null when the file is missing, the user cancels or saving fails. After SaveAsync returns,
    /// the original is deleted whatever the outcome; if SaveAsync throws, the file stays.
    /// </summary>
    public async Task<string> ArchiveDataFolder(string path, string name, string ending)
    {
        string ret = null;
        try
        {
            string fName = null;
            if (File.Exists(path))
            {
                fName = Path.GetFileName(path);

                if (fName != null)
                {
                    using var stream = System.IO.File.OpenRead(path);
                    var fileSaverResult = await FileSaver.Default.SaveAsync(fName, stream);
                    if (fileSaverResult.IsSuccessful)
                    {
                        ret = fileSaverResult.FilePath;
                    }
                    // The stream is closed before File.Delete because an open read handle can
                    // block the delete; the using declaration alone would close it only at the end
                    // of the block.
                    stream.Close();
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ArchiveFolder", ex);
        }
        return ret;
    }

    /// <summary>
    /// Saves a single file directly; several files are copied into a temporary pathName + "Share"
    /// folder, zipped, and saved as one archive, after which both the folder and the zip are
    /// deleted. Example: pathName "/d/K1234_56" with two files gives "/d/K1234_56Share.zip",
    /// offered as "K1234_56.zip". An empty list does nothing and returns null.
    /// </summary>
    public async Task<string> ArchiveDataFiles(string pathName, List<string> files)
    {
        string ret = null;
        try
        {
            if (files.Count == 1)
            {
                string path = Path.Combine(pathName, files[0]);
                using var stream = System.IO.File.OpenRead(path);
                var fileSaverResult = await FileSaver.Default.SaveAsync(files[0], stream);

                if (fileSaverResult.IsSuccessful)
                {
                    ret = fileSaverResult.FilePath;

                }
                stream.Close();
            }
            else if (files.Count > 1)
            {
                // Removing a leftover Share folder first keeps File.Copy, which does not
                // overwrite, from failing on files from an earlier run.
                string newPath = pathName + "Share";
                if (Directory.Exists(newPath))
                {
                    Directory.Delete(newPath, true);
                }
                Directory.CreateDirectory(newPath);

                foreach (string file in files)
                {
                    File.Copy(Path.Combine(pathName, file), Path.Combine(newPath, file));
                }
                // At least two files were copied, so ZipFolder returns an archive path here rather
                // than its empty-folder message.
                string zipPath = ZipFolder(newPath);

                using var stream = System.IO.File.OpenRead(zipPath);
                var fileSaverResult = await FileSaver.Default.SaveAsync(Path.GetFileName(zipPath).Replace("Share", ""), stream);

                if (fileSaverResult.IsSuccessful)
                {
                    ret = fileSaverResult.FilePath;
                }
                stream.Close();
                if (Directory.Exists(newPath))
                {
                    Directory.Delete(newPath, true);
                }
                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ArchiveDataFiles", ex);
        }
        return ret;
    }

    /// <summary>
    /// Forwards to the service only on Windows; on every other platform the call does nothing.
    /// </summary>
    public void SaveFile(string path, string filename, string extension)
    {
        try
        {
            if(DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                fileHelper.RENTADEX_SaveFile(path, filename, extension);
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".SaveFile", ex);
        }
    }

    /// <summary>
    /// Lets the user pick a file with one of the given endings and stores it by kind. Device
    /// exports (.kpd, .kpf, .kdd, .csv) go into the _data folder of the device named by the family
    /// and serial parsed from the file name, and a new device is registered. Other .zip files are
    /// unpacked and imported as one device folder, zips whose names start with "_data" as an
    /// archive of many, and a file named diagnose.kdb is copied to the database root. Returns the
    /// stored path, "wrong db Name", "Error" after an exception, or null when nothing was picked or
    /// the ending is not allowed.
    /// </summary>
    public async Task<string> OpenAndSaveFileDialog(List<string> extension, DataCentral dc, int AccessLevel)
    {
        string ret = null;
        bool isArchivFile = false;
        try
        {
            string[] fileTypes = new string[extension.Count];
            for (int i = 0; i < extension.Count; i++)
            {
                fileTypes[i] = extension[i];
            }
            FileExplorerHelper fEH = await RENTADEX_ReadAsyncFromFileExplorer(extension);
            // A cancelled pick leaves FileName unset; fewer than five characters cannot hold a
            // name plus a four-character ending.
            if (fEH.FileName != null && fEH.FileName.Length >= 5)
            {
                string famName = "";
                string serialNumber = "";
                string dtmfLocation = "_data";
                // The ending is always the last four characters, so only endings of a dot plus
                // three letters, such as ".kdd", can match an entry of extension.
                string ending = fEH.FileName.Substring(fEH.FileName.Length - 4);
                bool correctEnding = false;
                string[] fName = fEH.FileName.Split('_');

                foreach (string s2 in extension)
                {
                    if (s2 == ending)
                    {
                        switch (ending)
                        {
                            case ".kpd":
                            case ".kpf":
                            case ".kdd":
                            case ".csv":
                                // Expects names such as "Exp_ABK123_4567_x.kdd": the family is
                                // four characters from index 2 of the second part ("K123") and the
                                // serial is the third part ("4567"). Names with fewer parts, or a
                                // second part shorter than six characters, throw and end in
                                // "Error".
                                famName = fName[1].Substring(2, 4);
                                serialNumber = fName[2];
                                break;
                            case ".zip":
                                // Only zips whose names start with "_data" count as archives of
                                // many device folders; every other zip takes the single-folder
                                // import below.
                                if (fEH.FileName.StartsWith("_data") && fEH.FileName.EndsWith(".zip"))
                                {
                                    isArchivFile = true;
                                }
                                break;
                        }
                        // correctEnding is set as soon as the ending appears in extension, even
                        // for endings without a case above, such as .kdb.
                        correctEnding = true;
                        break;
                    }
                }
                if (correctEnding)
                {
                    string pt = RENTADEX_Databasepath();
                    // .kdb files stay at the database root; all other kinds go below VersionPath.
                    if (ending != ".kdb")
                    {
                        pt = Path.Combine(pt, VersionPath);
                    }
                    if (!Directory.Exists(pt))
                    {
                        Directory.CreateDirectory(pt);
                    }
                    bool isCorrectEnding = false;
                    // isCorrectEnding marks a double extension, e.g. "x.kdd.csv", where the name
                    // without its last four characters contains an allowed ending; such a name
                    // takes the device-folder branch below even when its own ending is .zip or
                    // .kdb.
                    foreach (string s2 in extension)
                    {
                        if (fEH.FileName.Substring(0, fEH.FileName.Length - 4).Contains(s2))
                        {
                            isCorrectEnding = true;
                            break;
                        }
                    }
                    if (isCorrectEnding || ending == ".kpd" || ending == ".kdd" || ending == ".kpf" || ending == ".csv")
                    {
                        bool isExistingFolder = false;
                        // Only ".csv" is removed here. Example: "LOG_ABK123_45_x.kdd.csv" with
                        // ".kdd" allowed becomes export "LOG_ABK123_45_x.kdd" with ext ".kdd", and
                        // after the cut below it is stored as "LOG_ABK123_45_x.kdd".
                        string export = fEH.FileName.Replace(".csv", "");
                        string ext = "";
                        if (isCorrectEnding)
                        {
                            ext = export.Substring(export.Length - 4);
                        }
                        else
                        {
                            ext = ending;
                        }

                        string deviceIdentifier = famName + "_" + serialNumber;
                        string deviceDirectory = "";

                        pt = Path.Combine(pt, dtmfLocation);
                        if (!Directory.Exists(pt))
                        {
                            Directory.CreateDirectory(pt);
                        }
                        // Matches on the full path, so "K123_45" also finds "K123_456_..."; the
                        // first folder listed wins, and Substring keeps the folder name from the
                        // identifier onward.
                        foreach (string s4 in Directory.GetDirectories(pt))
                        {
                            if (s4.Contains(deviceIdentifier))
                            {
                                isExistingFolder = true;
                                deviceDirectory = s4.Substring(s4.IndexOf(deviceIdentifier));
                                break;
                            }
                        }

                        if (string.IsNullOrEmpty(deviceDirectory))
                        {
                            // A new folder gets four empty trailing fields, so "K123_45____" still
                            // splits into the six parts ImportFolder reads: K123, 45 and four
                            // empty strings.
                            deviceDirectory = famName + "_" + serialNumber + "____";
                            pt = Path.Combine(pt, deviceDirectory);
                            Directory.CreateDirectory(pt);
                        }
                        else
                        {
                            pt = Path.Combine(pt, deviceDirectory);
                        }
                        // A plain .csv export keeps its name because ".csv" was already removed
                        // and is added back through ext; every other case removes its
                        // four-character ending here.
                        if (isCorrectEnding || ending != ".csv")
                        {
                            export = export.Substring(0, export.Length - 4);   // remove Ending
                        }
                        // Existing files are not overwritten: a duplicate LOG_ CSV gets the next
                        // free two-digit suffix, e.g. "LOG_ABK123_45_x_01.csv", while any other
                        // duplicate is left alone and its existing path is still returned.
                        if (!File.Exists(pt + "/" + export + ext))
                        {
                            File.WriteAllBytes(pt + "/" + export + ext, fEH.stream.ToArray());
                            ret = pt + "/" + export + ext;
                        }
                        else if (ending == ".csv" && export.StartsWith("LOG_"))
                        {
                            int max = GetFileNumber(export, ".csv", Directory.GetFiles(pt));

                            File.WriteAllBytes(pt + "/" + export + "_" + max.ToString("D2") + ext, fEH.stream.ToArray());
                            ret = pt + "/" + export + "_" + max.ToString("D2") + ext;
                        }
                        else
                        {
                            ret = pt + "/" + export + ext;
                        }

                        // Only a newly created device folder is registered, and its description
                        // fields are left empty.
                        if (!isExistingFolder)
                        {
                            AddDeviceToLocalDatabase(dc, famName, serialNumber, "", "", "", "");
                        }
                    }
                    else if (ending == ".zip" && !isArchivFile)
                    {
                        // Updater users unpack into Documents/Updater and everyone else into
                        // <database root>/<VersionPath>/Updater; an old zip and folder with the
                        // same name are removed first, because ExtractToDirectory does not
                        // overwrite existing files.
                        if (AccessLevel == (int)EnumAppAccessLevel.Updater)
                        {
                            pt = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        }
                        pt = Path.Combine(pt, "Updater");
                        Directory.CreateDirectory(pt);
                        if (File.Exists(Path.Combine(pt, fEH.FileName)))
                        {
                            File.Delete(Path.Combine(pt, fEH.FileName));
                        }
                        if (Directory.Exists(Path.Combine(pt, fEH.FileName.Replace(ending, ""))))
                        {
                            Directory.Delete(Path.Combine(pt, fEH.FileName.Replace(ending, "")), true);
                        }
                        File.WriteAllBytes(pt + "/" + fEH.FileName, fEH.stream.ToArray());
                        // The archive is expected to contain one top folder named like the zip,
                        // e.g. "K123_45_Kunde_Ort_Anlage_Text/" inside
                        // "K123_45_Kunde_Ort_Anlage_Text.zip", which ImportFolder then merges into
                        // _data.
                        System.IO.Compression.ZipFile.ExtractToDirectory(pt + "/" + fEH.FileName, pt);

                        ImportFolder(dc, Path.Combine(pt, fEH.FileName.Replace(".zip", "")), fEH.FileName.Replace(".zip", ""));

                        File.Delete(pt + "/" + fEH.FileName);
                        ret = Path.Combine(pt, fEH.FileName.Replace(".zip", ""));

                    }
                    else if (ending == ".zip" & isArchivFile)
                    {
                        // An archive is unpacked into <pt>/_dataArchiv, each top-level folder in
                        // it is imported as one device folder, and then the zip and the unpacked
                        // folder are deleted. For Updater users pt is the app-data Updater folder,
                        // which must already exist because it is not created here.
                        string Fname = "_dataArchiv";
                        if (AccessLevel == (int)EnumAppAccessLevel.Updater)
                        {
                            pt = Path.Combine(Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory, "Updater");
                        }
                        if (File.Exists(Path.Combine(pt, Fname + ".zip")))
                        {
                            File.Delete(Path.Combine(pt, Fname + ".zip"));
                        }
                        File.WriteAllBytes(pt + "/" + Fname + ".zip", fEH.stream.ToArray());
                        if (Directory.Exists(Path.Combine(pt, Fname)))
                        {
                            Directory.Delete(Path.Combine(pt, Fname), true);
                        }
                        System.IO.Compression.ZipFile.ExtractToDirectory(pt + "/" + Fname + ".zip", pt + "/" + Fname);

                        string newPath = Path.Combine(pt, Fname);
                        List<string> folderNames = Directory.GetDirectories(newPath, "*", SearchOption.TopDirectoryOnly)
                            .Select(f => Path.GetFileName(f)).ToList();
                        foreach (string folderName in folderNames)
                        {
                            string path2 = Path.Combine(newPath, folderName);
                            ImportFolder(dc, Path.Combine(newPath, folderName), folderName);
                        }
                        File.Delete(pt + "/_dataArchiv.zip");
                        Directory.Delete(pt + "/_dataArchiv", true);
                        ret = Path.Combine(pt, "_data");
                    }
                    else if (ending == ".kdb")
                    {
                        // Only the exact name diagnose.kdb is accepted; because pt is absolute,
                        // RENTADEX_Write's GetFilePath keeps pt as the base, and the file lands
                        // directly in the database root.
                        if (fEH.FileName == "diagnose.kdb")
                        {
                            string pathExpo = fEH.Path;
                            string fileExpo = pt + "/" + fEH.FileName;
                            RENTADEX_Write(pt, "", fEH.FileName, fEH.stream);
                            ret = pt + "/" + fEH.FileName;
                        }
                        else
                        {
                            ret = "wrong db Name";
                        }
                    }
                }
                else
                {
                    string exTypes = "";
                    for (int i = 0; i < extension.Count; i++)
                    {
                        exTypes += extension[i];
                        if ((i + 1) < extension.Count)
                        {
                            exTypes += "- / ";
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception sets the result to "Error", replacing a path that may already be
            // stored in ret.
            ret = "Error";
            INTError.ErrEintrag(TAG + ".OpenAndSaveFileDialog", ex);
        }
        return ret;
    }

    /// <summary>
    /// Merges an unpacked device folder into &lt;database root&gt;/&lt;VersionPath&gt;/_data.
    /// DirectoryName must split on "_" into at least six parts: family, serial, kunde, standort,
    /// anlage and description, e.g. "K123_45_Kunde_Ort_Anlage_Pumpe". Fewer parts throw, and the
    /// import is reported and abandoned. An existing folder for the same family and serial is
    /// renamed to DirectoryName, with its descriptions updated when the name differs, and then
    /// receives the new files; otherwise the whole folder is moved in and registered. The import
    /// folder is deleted at the end, together with any duplicates that were not moved.
    /// </summary>
    private void ImportFolder(DataCentral dc, string ImportPath, string DirectoryName)
    {
        try
        {
            string pt = RENTADEX_Databasepath();
            pt = Path.Combine(pt, VersionPath);
            pt = Path.Combine(pt, "_data");
            if (!Directory.Exists(pt))
            {
                Directory.CreateDirectory(pt);
            }

            string[] test = DirectoryName.Split('_');
            string famName = test[0];
            string serialNumber = test[1];
            string kunde = test[2];
            string standort = test[3];
            string anlage = test[4];
            string beschreibung = test[5];

            IEnumerable<string> folderNames = Directory.GetDirectories(pt)
                .Select(f => Path.GetFileName(f));
            // The trailing underscore stops serial 45 from matching a folder for serial 456.
            string deviceIdentifier = famName + "_" + serialNumber + "_";
            string foundDir = "";
            bool isExistingFolder = false;
            bool isFolderExists = false;
            foreach (string folderName in folderNames)
            {
                if (folderName.Contains(deviceIdentifier))
                {
                    isExistingFolder = true;
                    foundDir = folderName;
                    break;
                }
            }
            if (isExistingFolder)
            {
                if (!isFolderExists && foundDir != DirectoryName)
                {
                    Directory.Move(Path.Combine(pt, foundDir), Path.Combine(pt, DirectoryName));
                    AddDeviceToLocalDatabase(dc, famName, serialNumber, kunde, standort, anlage, beschreibung);
                }
                pt = Path.Combine(pt, DirectoryName);

                // The Select re-projects the array read at this moment, so fileNames is reassigned
                // after every numbered move to make later comparisons see the new file.
                IEnumerable<string> fileNames = Directory.GetFiles(pt)
           .Select(f => Path.GetFileName(f));

                foreach (string fileName in Directory.GetFiles(ImportPath)
                    .Select(f => Path.GetFileName(f)))
                {
                    bool isSame = false;
                    foreach (string s in fileNames)
                    {
                        if (fileName == s)
                        {
                            isSame = true;
                            break;
                        }
                    }
                    // New names are moved in directly; duplicates that are not LOG_ CSV files stay
                    // behind and are lost when ImportPath is deleted.
                    if (!isSame)
                    {
                        File.Move(Path.Combine(ImportPath, fileName), Path.Combine(pt, fileName));
                    }
                    else if (fileName.StartsWith("LOG_") && fileName.EndsWith(".csv"))
                    {
                        // For LOG_ names with at least five parts, the fifth part and the
                        // underscore before it are cut off before numbering. Example:
                        // "LOG_ABK123_45_x_03.csv" splits into LOG, ABK123, 45, x, 03.csv;
                        // removing "03.csv" leaves "LOG_ABK123_45_x_", and cutting at the last
                        // underscore gives "LOG_ABK123_45_x", which is stored as
                        // "LOG_ABK123_45_x_NN.csv" with the next free number.
                        string[] test2 = fileName.Split('_');
                        string nameOfFile = null;
                        if (test2.Length >= 5)
                        {
                            nameOfFile = fileName.Replace(test2[4], "");
                            int idx = nameOfFile.LastIndexOf('_');
                            nameOfFile = nameOfFile.Remove(idx);
                        }
                        else
                        {
                            // Shorter names only lose ".csv", e.g. "LOG_x.csv" becomes "LOG_x"
                            // before a suffix is added.
                            nameOfFile = fileName.Replace(".csv", "");
                        }
                        if (nameOfFile != null)
                        {
                            int max = GetFileNumber(nameOfFile, ".csv", Directory.GetFiles(pt));
                            File.Move(Path.Combine(ImportPath, fileName), Path.Combine(pt, nameOfFile + "_" + max.ToString("D2") + ".csv"));
                            fileNames = Directory.GetFiles(pt)
                            .Select(f => Path.GetFileName(f));
                        }
                    }
                }
            }
            else
            {
                // After this move ImportPath no longer exists, so the cleanup below skips it.
                Directory.Move(ImportPath, Path.Combine(pt, DirectoryName));
                AddDeviceToLocalDatabase(dc, famName, serialNumber, kunde, standort, anlage, beschreibung);
            }
            if (Directory.Exists(ImportPath))
            {
                Directory.Delete(ImportPath, true);
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ImportFolder", ex);
        }
    }

    /// <summary>
    /// Looks up possible devices for the family with a space inserted after its first character,
    /// takes the first match's parameter version, and either adds the device or overwrites its four
    /// description fields. Example: famName "K123" and serial "45" query "K 123" and use family
    /// number 123 and serial 45. Nothing happens when the lookup finds no match; a non-numeric
    /// family remainder or serial throws and is reported.
    /// </summary>
    private void AddDeviceToLocalDatabase(DataCentral dc, string FamName, string SerialNumber, string Kunde, string Standort, string Anlage, string Beschreibung)
    {
        try
        {
            List<DAODeviceList> possibleDevices = dc.diagnosticDB.GetPossibleDeviceList(FamName.Insert(1, " "));
            if (possibleDevices.Count > 0)
            {
                DAOParaDeviceVersion daoParaDeviceVersion = dc.diagnosticDB.GetParaDeviceVersion(possibleDevices[0].Geraete_ID);
                if (daoParaDeviceVersion != null)
                {
                    LocalDatabase localDatabase = new LocalDatabase(dc.intspectorImpl);
                    DAODevice dAODevice = localDatabase.getDevice(daoParaDeviceVersion.DP_ID, Convert.ToInt32(FamName.Substring(1)), Convert.ToInt32(SerialNumber));
                    if (dAODevice == null)
                    {
                        // New devices get the PTC values for all three type arguments; only the
                        // description fields come from the caller.
                        localDatabase.addDevice(daoParaDeviceVersion.DP_ID, Convert.ToInt32(FamName.Substring(1)), Convert.ToInt32(SerialNumber), Enums.EnumMotorTyp.PTC, Enums.EnumEinzelTyp.PTC, Enums.EnumEinzelTyp.PTC, Beschreibung, Kunde, Standort, Anlage);
                    }
                    else
                    {
                        dAODevice.kunde = Kunde;
                        dAODevice.standort = Standort;
                        dAODevice.anlage = Anlage;
                        dAODevice.Bezeichnung = Beschreibung;
                        localDatabase.updateDeviceDescriptions(dAODevice);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".AddDeviceToLocalDatabase", ex);
        }
    }

    /// <summary>
    /// Returns the next two-digit suffix for fileName + ending among the paths in liste: 1 when the
    /// plain name exists, otherwise 0, raised to one more than the largest suffix found. Example:
    /// with LOG_x.csv, LOG_x_01.csv and LOG_x_04.csv present the result is 5; with only LOG_x.csv
    /// it is 1; with none it is 0.
    /// </summary>
    private int GetFileNumber(string fileName, string ending, string[] liste)
    {
        int max = 0;
        try
        {
            foreach (string s in liste)
            {
                // Only the last segment after "/" is compared, so liste may hold full paths.
                string[] tmp = s.Split(new string[] { "/" }, StringSplitOptions.None);
                if (tmp[tmp.Length - 1] == fileName + ending)
                {
                    max = max + 1;
                    break;
                }
            }
            foreach (string s in liste)
            {
                string[] tmp = s.Split(new string[] { "/" }, StringSplitOptions.None);
                if (tmp[tmp.Length - 1].Contains(fileName + "_"))
                {
                    try
                    {
                        // Reads the two characters before a four-character ending, e.g. "04" in
                        // "LOG_x_04.csv"; names where these are not digits are skipped by the
                        // empty catch.
                        max = Math.Max(max, Convert.ToInt32(tmp[tmp.Length - 1].Substring(tmp[tmp.Length - 1].Length - 6, 2)) + 1);
                    }
                    catch { }
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".GetFileNumber", ex);
        }
        return max;
    }

    /// <summary>
    /// Opens the platform file picker and copies the chosen file fully into fEH.stream, rewound to
    /// 0, together with its name and full path. The extension filter is applied only on Windows; on
    /// other platforms every file is offered, and OpenAndSaveFileDialog's own ending check rejects
    /// the rest. An empty extension list or a cancelled pick returns the helper with FileName as
    /// initialized.
    /// </summary>
    public async Task<FileExplorerHelper> RENTADEX_ReadAsyncFromFileExplorer(List<string> extention)
    {
        FileExplorerHelper fEH = new FileExplorerHelper();
        try
        {
            if (extention.Count > 0)
            {
                string[] ext = extention.ToArray();
                var customFileType =
                     new FilePickerFileType(
                     new Dictionary<DevicePlatform, IEnumerable<string>>
                      {
                            {
                                DevicePlatform.WinUI, ext
                            }
                      });
                PickOptions options = new PickOptions();
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    options = new()
                    {
                        PickerTitle = "b_ChooseKDDFile",
                        FileTypes = customFileType,
                    };
                }
                else
                {
                    options = new()
                    {
                        PickerTitle = "b_ChooseKDDFile"
                    };
                }
                // PickAsync returns null when the user cancels.
                var result = await FilePicker.PickAsync(options);
                if (result != null)
                {
                    (await result.OpenReadAsync()).CopyTo(fEH.stream);
                    fEH.stream.Position = 0;
                    fEH.FileName = result.FileName;
                    fEH.Path = result.FullPath;
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".RENTADEX_ReadAsyncFromFileExplorer", ex);
        }
        return fEH;
    }

    public async Task<string> SavePDF(string folder, string filename, MemoryStream ms)
    {
        string ret = null;
        try
        {
            // The write goes through GetFilePath, so the _data and folder directories are created
            // and an existing file with that name is replaced.
            ret = RENTADEX_Write("_data", folder, filename, ms);
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(ret)
            });
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".SavePDF", ex);
        }
        return ret;
    }

    /// <summary>
    /// Extracts the password-protected zip path/fileName into path/extractName with FastZip and
    /// returns true on success or false after a reported error. A null filter extracts every entry.
    /// The method contains no await, so extraction finishes before the returned task completes.
    /// </summary>
    public async Task<bool> ExtractFile(string path, string fileName, string extractName, string Password)
    {
        try
        {
            string source = Path.Combine(path, fileName);
            string target = Path.Combine(path, extractName);
            FastZip del = new FastZip();
            del.Password = Password;
            del.ExtractZip(source, target, null);
            return true;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ExtractFile", ex);
        }
        return false;
    }
}
