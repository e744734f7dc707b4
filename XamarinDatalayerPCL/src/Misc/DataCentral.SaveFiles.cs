/*
 * Gathers the newest data files of the current device and passes them to fh.ArchiveDataFiles,
 * forwards a caller-chosen file list to the same call, and lists local files. Every method catches
 * any exception and logs it through INTError.ErrEintrag with TAG. It then returns null, or an
 * empty list, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using XamarinDatalayerPCL.DAO;

namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {
        public async Task<string> SaveActualFiles(List<string> endings, bool isLiveData, bool isIM)
        {
            string ret = null;
            try {
                int ad = GetActualDevice();
                // The name needs an article number of at least eight characters, or Substring
                // throws and the method returns null. For example, article number "ABC1D234" with
                // serial "77" gives "1234_77".
                var fn = GetArticelNr(ad).Substring(3, 1) + GetArticelNr(ad).Substring(5, 3) + "_" + GetSerialNumber(ad);
                var d = GetDAOGeraetSimpleAtIndex(ad).dAODevice;
                fn = fh.RENTADEX_GetDataPath(fn, d);

                // The list is searched under the "_data" path, and the same fn value is later
                // passed to ArchiveDataFiles.
                ObservableCollection<string> liste = fh.GetLocalFileList("_data", fn, endings);
                List<string> l = new List<string>();
                // LastOrDefault takes the last matching entry in list order, so at most one file
                // per ending is added.
                string item = liste.LastOrDefault((string x) => x.EndsWith(".kdd"));
                if (item != null) {
                    l.Add(item);
                }
                item = liste.LastOrDefault((string x) => x.EndsWith(".kpd"));
                if (item != null) {
                    l.Add(item);
                }
                item = liste.LastOrDefault((string x) => x.EndsWith(".kpf"));
                if (item != null) {
                    l.Add(item);
                }
                item = liste.LastOrDefault((string x) => x.EndsWith(".pdf"));
                if (item != null) {
                    l.Add(item);
                }
                string f = null;
                if (isLiveData) {
                    // Log CSVs count only when isLiveData is set, and StartsWith here is
                    // case-sensitive.
                    f = ((IEnumerable<string>)liste).LastOrDefault((string x) => (x.EndsWith(".csv") && x.StartsWith("LOG")));
                    if (f != null) {
                        l.Add(f);
                    }
                }
                string i = null;
                if (isIM) {
                    i = ((IEnumerable<string>)liste).LastOrDefault((string x) => (x.EndsWith(".csv") && x.StartsWith("IM")));
                    if (i != null) {
                        l.Add(i);
                    }
                }
                // "0" means no file matched, which callers can tell apart from null after an
                // exception.
                if (l.Count == 0) {
                    ret = "0";
                }
                else {
                    // The returned string is passed through unchanged.
                    ret = await fh.ArchiveDataFiles(fn, l);
                }
            } catch (Exception e) {
                INTError.ErrEintrag(TAG + ".SaveActualFiles", e);
            }
            return ret;
        }

        public async Task<string> SaveFiles(string FileName, List<string> files)
        {
            string ret = null;
            try {
                ret = await fh.ArchiveDataFiles(FileName, files);
                    
            } catch (Exception e) {
                INTError.ErrEintrag(TAG + ".", e);
            }
            return ret;
        }

        public List<string> GetFiles(string path, string subfolder, List<string> endings) 
        {
            // On failure the empty list is returned, never null.
            List<string> l = new List<string>();
            try {
                l = ((IEnumerable<string>)fh.GetLocalFileList(path, subfolder, endings)).ToList<string>();
            } catch (Exception e) {
                INTError.ErrEintrag(TAG + ".ArchiveLogFiles", e);
            }
            return l;
        }

    }
}
