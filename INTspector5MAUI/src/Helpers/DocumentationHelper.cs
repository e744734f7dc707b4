using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Dokumente und Links des aktiven Geräts.
    /// Die Datei- bzw. Adressnamen stehen in den Übersetzungen ("d_&lt;Art&gt;_&lt;Fam_Artikel&gt;", "l_Link_&lt;Fam_Artikel&gt;"),
    /// die Dokumente selbst im Ordner &lt;Datenordner&gt;/&lt;Fam_Artikel&gt;.
    /// </summary>
    public class DocumentationHelper
    {
        private static readonly string TAG = "INTspector5MAUI.Helpers.DocumentationHelper";

        /// <summary>
        /// Die Dokumentarten (Anzeigename, Übersetzungs-ID-Präfix der Datei)
        /// </summary>
        private static readonly (string DisplayName, string FileKey)[] Documents =
        {
            ("b_Datasheet", "d_Datasheet_"),
            ("b_Modbus", "d_Modbus_"),
            ("b_Errorlist", "d_Errorlist_"),
            ("b_Parameterliste", "d_Parameterliste_"),
            ("b_Manual", "d_Manual_"),
        };

        /// <summary>
        /// Liste der Dokumente, für die das aktive Gerät einen Dateinamen hat
        /// </summary>
        public List<Documentation> GetDocumentation()
        {
            var list = new List<Documentation>();
            try
            {
                // A missing active device or family throws; the error is logged and the empty list
                // is returned.
                string famArtikel = App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamily.Fam_Artikel;
                foreach (var (displayName, fileKey) in Documents)
                {
                    // A document is listed only if its ID has a translation. For example,
                    // Fam_Artikel "X1" with "d_Manual_" checks "d_Manual_X1".
                    if (IsTranslated(fileKey + famArtikel))
                    {
                        // FileName keeps the translation ID; it is not the file name on disk.
                        list.Add(new Documentation { DisplayName = displayName, FileName = fileKey + famArtikel });
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDocumentation", ex);
            }
            return list;
        }

        /// <summary>
        /// Liste der Links des aktiven Geräts
        /// </summary>
        public List<Documentation> GetLinks()
        {
            var list = new List<Documentation>();
            try
            {
                string famArtikel = App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamily.Fam_Artikel;
                if (IsTranslated("l_Link_" + famArtikel))
                {
                    list.Add(new Documentation { DisplayName = "b_ProductPage", FileName = "l_Link_" + famArtikel });
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetLinks", ex);
            }
            return list;
        }

        /// <summary>
        /// Pfad eines Dokuments im Ordner der Gerätefamilie, null wenn es nicht vorhanden ist
        /// </summary>
        /// <param name="documentation">Art des Dokuments</param>
        /// <param name="fileName">übersetzter Dateiname</param>
        /// <param name="famArtikel">Artikel der Gerätefamilie</param>
        public async Task<string> GetDocumentation(EnumDeviceDocumentation documentation, string fileName, string famArtikel)
        {
            try
            {
                // Null parts become "" so Path.Combine gets no null argument. The result is
                // <Datenordner>/<famArtikel>/<fileName>.
                string path = Path.Combine(App.fh.RENTADEX_Datasheetpath(), famArtikel ?? "", fileName ?? "");
                if (File.Exists(path))
                {
                    // Task.FromResult only wraps the path; the method does no asynchronous work.
                    return await Task.FromResult(path);
                }
                INTError.InfoEintragen("Dokument " + documentation + " nicht vorhanden: " + path);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDocumentation", ex);
            }
            return null;
        }

        private static bool IsTranslated(string key)
        {
            string text = App.mDataCentral.GetLocalizedString(key);
            // A lookup counts as missing when it is empty or whitespace, or when it returns the
            // key itself unchanged.
            return !string.IsNullOrWhiteSpace(text) && text != key;
        }
    }
}
