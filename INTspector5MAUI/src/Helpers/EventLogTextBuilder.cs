/*
 * Produces display strings for one event-log entry by running the same value converters the views
 * use, passing the entry's fields both as value and as parameter. A second method builds the
 * extended-storage readings for the entry: it walks the sensor slots the device reports, skips
 * empty and text-type slots, and resolves description, value and unit per slot. Every failure is
 * logged and answered with empty strings or an empty list, never with an exception.
 */
using INTspector5MAUI.Converters;
using INTspector5MAUI.TemplateSelectors;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Erstellt die Texte eines Ereignisspeicher-Eintrags (Fehlerart, Nummer, Beschreibung, freie Werte)
    /// und die Messwerte des erweiterten Ereignisspeichers mit Hilfe der Konverter.
    /// </summary>
    public static class EventLogTextBuilder
    {
        private const string TAG = "INTspector5MAUI.Helpers.EventLogTextBuilder";

        /// <summary>
        /// Create the converted texts listed under the error test.
        /// </summary>
        public static (string errorTypeText, string numberInHex, string errorTextLocalized, string freeTextLocalized) GetErrorTexts(DiagnosticEventLogItem item)
        {
            try
            {
                var errorTypeConverter = new ErrorTypeToTextConverter();
                var errorNrToErrorTextConverter = new ErrorNrToErrorTextConverter();
                var errorNrToDescriptionConverter = new ErrorNrToDescriptionConverter();
                var errorNrToFreeValueConverter = new ErrorNrToFreeValueConverter();

                // Each converter gets the same field as value and as parameter, with null target
                // type and culture. Any result that is not a string becomes "".
                string errorTypeText = errorTypeConverter.Convert(item.ErrorItem.ErrorType, null, item.ErrorItem.ErrorType, null) as string ?? "";
                string numberInHex = errorNrToErrorTextConverter.Convert(item.ErrorItem.Fehlernummer, null, item.ErrorItem.Fehlernummer, null) as string ?? "";
                string errorTextLocalized = errorNrToDescriptionConverter.Convert(item.ErrorItem.Fehlernummer, null, item.ErrorItem.Fehlernummer, null) as string ?? "";
                // For freeText, we call the converter with an array of values.
                var parameters = new object[] { item.ErrorItem.FreierWert, item.ErrorItem.Fehlernummer };
                // The free-value converter needs the free value and the error number together, so
                // both go in one array that serves as value and as parameter.
                string freeTextLocalized = errorNrToFreeValueConverter.Convert(
                    parameters,
                    null,
                    parameters,
                    null
                ) as string ?? "";

                return (errorTypeText, numberInHex, errorTextLocalized, freeTextLocalized);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(GetErrorTexts), ex);
                // Four empty strings keep the tuple shape for callers, e.g. when item or its
                // ErrorItem is null.
                return ("", "", "", "");
            }
        }

        /// <summary>
        /// Collects the extended sensor values to the clicked error item.
        /// </summary>
        public static List<SensorClass> GetExtendedSensorValuesIfAny(DiagnosticEventLogItem item)
        {
            try
            {
                // The number of sensors in the extended range. The list is built only if it is
                // above zero and the entry is flagged as an extended event; otherwise an empty
                // list comes back.
                int actualNrExtSensors = App.mDataCentral.cC.dAOPYF.GetInfoAnzahlSensorenBereich2();

                if (actualNrExtSensors > 0 && item.ErrorItem.ErweitertesEreignis)
                {
                    var summarySenors = new List<SensorClass>(capacity: actualNrExtSensors);
                    var converterBezeichnung = new ArrayBezeichnungConverter();
                    var converterWert = new ArraySensorWertConverter();
                    var converterUnit = new ArrayEinheitConverter();

                    for (int i = 0; i < actualNrExtSensors; i++)
                    {
                        // Slot i of the device's sensor table. Null slots and slots shown as text
                        // are skipped, so the result can hold fewer than actualNrExtSensors
                        // entries.
                        ErwFSpeicher sdata = App.mDataCentral.cC.dAOPYF.Info.SensorData[i];
                        if (sdata is null)
                            continue;

                        if (sdata.Anzeigetyp_ID != (int)EnumDisplayTyp.Text)
                        {
                            // The entry's extended-storage index selects the stored record, and i,
                            // passed as the parameter, selects the sensor within it.
                            var description = converterBezeichnung.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null) as string ?? "";
                            var wert = converterWert.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null);
                            // If the sensor's parameter exists among the live parameters, the unit
                            // converter gets that live parameter's current Value instead of the
                            // storage index; -1 means no match.
                            var paraIndex = TryGetLiveParameterIndex(sdata.Parameter_ID);
                            string unit = paraIndex != -1 ?
                                converterUnit.Convert(App.mDataCentral.cC.LiveParameters[paraIndex].Value, null, i, null) as string ?? "" :
                                converterUnit.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null) as string ?? "";

                            summarySenors.Add(new SensorClass
                            {
                                description = description,
                                value = wert?.ToString(),
                                unit = unit
                            });
                        }
                    }
                    // An exception anywhere in the loop discards the entries built so far and
                    // returns an empty list.
                    return summarySenors;
                }
                else
                {
                    return [];
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(GetExtendedSensorValuesIfAny), ex);
                return [];
            }
        }

        /// <summary>
        /// Resolves the index of the live parameter matching the provided parameter ID.
        /// </summary>
        private static int TryGetLiveParameterIndex(object parameterIdObj)
        {
            try
            {
                long paraValue = Convert.ToInt64(parameterIdObj);
                // Convert.ToInt64 turns a null ID into 0, and FindIndex returns -1 when no live
                // parameter has that ID.
                return App.mDataCentral.cC.LiveParameters.FindIndex(p => p.ParameterID == (int)paraValue);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TryGetLiveParameterIndex), ex);
                return -1;
            }
        }
    }
}
