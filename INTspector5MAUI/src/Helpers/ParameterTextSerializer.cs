using System.Text;
using INTspector5MAUI.Converters;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Liest die Parameter des aktiven Geräts und formatiert sie, nach Gruppen sortiert, als Klartext
    /// (Gruppe, Parametername, Wert und Einheit). Das Passwort (Parameter 927) wird nicht ausgegeben.
    /// </summary>
    public static class ParameterTextSerializer
    {
        private const string TAG = "INTspector5MAUI.Helpers.ParameterTextSerializer";

        public static string SerializeActiveDevice(DiagnosticOutputFormat format = DiagnosticOutputFormat.Ai)
        {
            var sb = new StringBuilder();
            try
            {
                var device = App.mDataCentral.GetActiveDAODeviceSimple();
                var list = device?.dAOParaRegister;
                if (list == null)
                {
                    return string.Empty;
                }

                foreach (var itm in list)
                {
                    var pg = App.mDataCentral.diagnosticDB.GetParaGroup(device.dAODevice.DP_ID, device.Visu_ID, itm.paraObj.Gruppe_ID);
                    if (pg == null)
                    {
                        string GruppenID = string.Format("{0:0000}", itm.GetGruppe_ID());
                        pg = new DAOParaGroup
                        {
                            Gruppeninfo_ID = 0,
                            Gruppe_ID = itm.GetGruppe_ID(),
                            DP_ID = 1,
                            Sort = itm.GetGruppe_ID(),
                            Uebersetzungs_ID = "p_g_" + GruppenID
                        };
                    }
                    itm.paraGruppe = pg;
                }

                var converter = new ParameterToValueConverter();
                string lastGroup = null;
                foreach (DAOParaRegister itm in list.OrderBy(Item => Item.GetGroupSort()).ThenBy(Item => Item.GetSort()))
                {
                    if (itm.GetId() == 927)
                    {
                        continue;
                    }

                    var group = App.mDataCentral.GetLocalizedString(itm.paraGruppe?.Uebersetzungs_ID ?? "");
                    if (group != lastGroup)
                    {
                        if (lastGroup != null && format == DiagnosticOutputFormat.Ai)
                        {
                            sb.AppendLine();
                        }
                        sb.AppendLine(format == DiagnosticOutputFormat.Ai ? "## " + group : group);
                        lastGroup = group;
                    }

                    var name = App.mDataCentral.GetLocalizedString(GetTranslationId(device, itm));
                    var display = new DAODisplayParameter { dAOParaRegister = itm, WhichValue = 3 };
                    new ViewModels.ParameterViewVm(itm.paraObj.Gruppe_ID, [display], null);     // setzt den Text, den die Auswahlliste der Parameteransicht für den Wert zeigt
                    var value = !string.IsNullOrEmpty(display.PickerSelectedItem) ? display.PickerSelectedItem : converter.Convert(display, typeof(string), null, null) as string ?? "";
                    var unit = App.mDataCentral.IdUnitToUnitText(itm.paraObj.Einheit_ID, App.mDataCentral.GetActualDevice());
                    var text = string.IsNullOrWhiteSpace(unit) || value.EndsWith(unit) ? value : value + " " + unit;

                    sb.AppendLine((format == DiagnosticOutputFormat.Ai ? "- " : "    ") + name + ": " + text.Trim());
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SerializeActiveDevice", ex);
            }

            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Übersetzungs-ID des Parameternamens wie in der Parameteransicht: aus dem Parameterformat der Visu,
        /// sonst "p_b_" + Parameter-ID
        /// </summary>
        private static string GetTranslationId(DAODeviceSimpleNew device, DAOParaRegister itm)
        {
            try
            {
                var para = itm.paraObj;
                if (para?.VisuIDs?.Contains(device.Visu_ID.ToString()) == true)
                {
                    var paraFormat = App.mDataCentral.diagnosticDB.GetParaFormat(device.dAODevice.DP_ID, device.Visu_ID, para.Parameter_ID);
                    if (!string.IsNullOrEmpty(paraFormat?.UebersetzungsID))
                    {
                        return paraFormat.UebersetzungsID;
                    }
                }
                return "p_b_" + string.Format("{0:00000}", itm.paraObj.Parameter_ID);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetTranslationId", ex);
                return "";
            }
        }
    }
}
