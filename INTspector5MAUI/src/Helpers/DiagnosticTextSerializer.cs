/*
 * Builds a plain-text dump of the diagnostic values shown for the active device, either as a
 * Markdown-like layout (Ai format) or as an indented plain layout. SerializeActiveDevice takes the
 * device's second page, keeps the entries of two display types ordered by position, builds a
 * short-lived DiagnosticViewVm for each, skips the live module and hands the rest to AppendModule.
 * AppendModule writes module and block headings and sends error-log blocks to AppendEventLog and
 * all other items to FormatItem, whose type switch dispatches to the specialised formatters that
 * mostly end in CombineLabelValue. Every method catches and logs its own exceptions through
 * INTError.ErrEintrag, so a faulty module, block or item drops out without aborting the rest of
 * the output. The only shared state is the static StatusToTextConverter.
 */
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using INTspector5MAUI.Converters;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Liest die Diagnosewerte des aktiven Geräts aus temporären ViewModel-Instanzen
    /// und formatiert sie als Klartext. Die Instanzen werden sofort wieder verworfen.
    /// </summary>
    public static class DiagnosticTextSerializer
    {
        /// <summary>
        /// Prefix for error log entries; each catch block appends "." plus its own method name.
        /// </summary>
        private const string TAG = "INTspector5MAUI.Helpers.DiagnosticTextSerializer";

        /// <summary>
        /// Together with DisplayTypeStatusReference, the anzeigeTyp values whose page entries are
        /// serialized; entries of any other display type on the page are ignored.
        /// </summary>
        private const int DisplayTypeReference = 1;

        private const int DisplayTypeStatusReference = 54;

        private const int DefaultColumns = 1;

        /// <summary>
        /// One converter instance is created with the class and reused by every FormatStatus call.
        /// </summary>
        private static readonly INTspector5MAUI.Converters.StatusToTextConverter _statusToText =
            new INTspector5MAUI.Converters.StatusToTextConverter();

        /// <summary>
        /// Returns an empty string when there is no active device, when it has fewer than two
        /// pages, or when the second page has no werte list. The default format is Ai.
        /// </summary>
        public static string SerializeActiveDevice(DiagnosticOutputFormat format = DiagnosticOutputFormat.Ai)
        {
            var sb = new StringBuilder();
            try
            {
                var dao = App.mDataCentral.GetActiveDAODeviceSimple();
                if (dao?.dAOPages == null || dao.dAOPages.Count < 2)
                {
                    return string.Empty;
                }

                // Index 1 is the second page; the Count < 2 check above guards this access.
                var page = dao.dAOPages[1];
                if (page?.werte == null)
                {
                    return string.Empty;
                }

                // OrderBy is a stable sort, so entries with equal positionAufSeite keep their list
                // order in the output.
                var modules = page.werte
                    .Where(x => x.anzeigeTyp == DisplayTypeReference || x.anzeigeTyp == DisplayTypeStatusReference)
                    .OrderBy(x => x.positionAufSeite)
                    .ToList();

                foreach (var module in modules)
                {
                    if (module == null)
                    {
                        continue;
                    }

                    var telegrammBlock = module.TelegrammBlock;
                    // The localized name is used both as the module heading and to recognise the
                    // live module.
                    var name = App.mDataCentral.GetLocalizedString(module.Uebersetzungs_ID);

                    DiagnosticViewVm vm = null;
                    try
                    {
                        // A view model is built per module and disposed in the finally block.
                        // Dispose also runs when continue skips the live module.
                        vm = new DiagnosticViewVm(telegrammBlock, 1);

                        // Das Live-Diagnose-Modul wird nicht ausgegeben.
                        if (IsLiveModule(name, vm))
                        {
                            continue;
                        }

                        AppendModule(sb, name, vm, format);
                    }
                    catch (Exception ex)
                    {
                        // An exception while building or appending one module is logged, and the
                        // loop continues with the next module.
                        INTError.ErrEintrag(TAG + ".SerializeActiveDevice", ex);
                    }
                    finally
                    {
                        vm?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Whatever was appended before the failure is still returned.
                INTError.ErrEintrag(TAG + ".SerializeActiveDevice", ex);
            }

            // TrimEnd removes the blank line that AppendModule writes after the last module.
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Erkennt das Live-Diagnose-Modul anhand des Modulnamens gegen den lokalisierten
        /// Ressourcenschlüssel "b_Live Diagnose"; ersatzweise daran, dass alle Blöcke
        /// Live-Daten-Blöcke sind.
        /// </summary>
        private static bool IsLiveModule(string moduleName, DiagnosticViewVm vm)
        {
            try
            {
                // The key is resolved on every call. Both names must be non-blank, and they are
                // compared after trimming, ordinal and case-insensitive, so "live diagnose "
                // matches "Live Diagnose".
                var liveName = App.mDataCentral.GetLocalizedString("b_Live Diagnose");

                if (!string.IsNullOrWhiteSpace(moduleName) &&
                    !string.IsNullOrWhiteSpace(liveName) &&
                    string.Equals(moduleName.Trim(), liveName.Trim(),
                        StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // Fallback: alle Blöcke sind Live-Daten-Blöcke.
                return vm?.Blocks != null && vm.Blocks.Count > 0 &&
                       vm.Blocks.All(b => b is DiagnosticModuleLiveDataBlock);
            }
            catch (Exception ex)
            {
                // On error the module counts as not live and is therefore still written.
                INTError.ErrEintrag(TAG + ".IsLiveModule", ex);
                return false;
            }
        }

        /// <summary>
        /// Layout example for a module "Motor" with a titled block "Temp" holding "T: 40 °C". Ai
        /// gives "## Motor", a blank line, "### Temp", "- T: 40 °C" and a blank line. Plain gives
        /// "Motor", "  Temp", "    T: 40 °C" and a blank line.
        /// </summary>
        private static void AppendModule(
            StringBuilder builder, string moduleName,
            DiagnosticViewVm moduleVm, DiagnosticOutputFormat format)
        {
            try
            {
                // Checked before the heading is written, so a module without blocks leaves no bare
                // title behind.
                if (moduleVm?.Blocks == null || moduleVm.Blocks.Count == 0)
                {
                    return;
                }

                if (!string.IsNullOrWhiteSpace(moduleName))
                {
                    var title = moduleName.Trim();
                    builder.AppendLine(format == DiagnosticOutputFormat.Ai
                        ? "## " + title
                        : title);
                }

                foreach (var block in moduleVm.Blocks)
                {
                    if (block == null)
                    {
                        continue;
                    }

                    // Error-log blocks are recognised by their type, and their items get numbered
                    // entries instead of bullet lines.
                    bool isEventLogBlock =
                        block is DiagnosticModuleErrorLogBlock;

                    if (format == DiagnosticOutputFormat.Ai)
                    {
                        // In Ai format a blank line comes before every block, including untitled
                        // ones, so headings and lists stay apart.
                        builder.AppendLine();
                    }

                    // A block heading is written only when the block marks its title visible and
                    // the title is not blank.
                    if (block.IsTitleVisible && !string.IsNullOrWhiteSpace(block.Title))
                    {
                        var blockTitle = block.Title.Trim();
                        builder.AppendLine(format == DiagnosticOutputFormat.Ai
                            ? "### " + blockTitle
                            : "  " + blockTitle);
                    }

                    // The continue keeps the error-log items out of the generic item loop, so they
                    // are not written twice.
                    if (isEventLogBlock)
                    {
                        AppendEventLog(builder, block, format);
                        continue;
                    }

                    if (block.Items == null)
                    {
                        continue;
                    }

                    foreach (var item in block.Items)
                    {
                        // Items whose text comes out blank produce no line at all; FormatItem
                        // returns empty for live data, event-log and unknown items.
                        var text = FormatItem(item);
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            builder.AppendLine(format == DiagnosticOutputFormat.Ai
                                ? "- " + text.Trim()
                                : "    " + text.Trim());
                        }
                    }
                }

                // A blank line separates consecutive modules; SerializeActiveDevice trims the last
                // one.
                builder.AppendLine();
            }
            catch (Exception ex)
            {
                // Lines appended before the exception stay in the builder.
                INTError.ErrEintrag(TAG + ".AppendModule", ex);
            }
        }

        /// <summary>
        /// Serialisiert einen Ereignislog-Block als nummerierte Liste seiner Einträge.
        /// </summary>
        private static void AppendEventLog(StringBuilder builder, IModuleBlock block,
            DiagnosticOutputFormat format)
        {
            try
            {
                if (block?.Items == null)
                {
                    return;
                }

                // The number advances only for entries that produced text. With three items where
                // the second is blank, the output reads "1." and "2.".
                int entryNumber = 1;

                foreach (var item in block.Items)
                {
                    // Each of the three log item types has its own detail formatter. Any other
                    // item type gives an empty body and is skipped.
                    string entryBody = item switch
                    {
                        DiagnosticErrorLogItem errorLogItem =>
                            FormatErrorLogDetail(errorLogItem.ErrorMessageShort, errorLogItem.HelpContextItem, format),
                        DiagnosticErrorLogKontItem errorLogKontItem =>
                            FormatErrorLogKontDetail(errorLogKontItem.TimeAbsolut, errorLogKontItem.ErrorMessageShort, errorLogKontItem.HelpContextItem, format),
                        DiagnosticEventLogItem eventLogItem =>
                            FormatEventLogDetail(eventLogItem, format),
                        _ => string.Empty
                    };

                    if (!string.IsNullOrWhiteSpace(entryBody))
                    {
                        // Multi-line plain bodies already carry their own six-space continuation
                        // indent, so only the first line gets the number prefix here.
                        builder.AppendLine(format == DiagnosticOutputFormat.Ai
                            ? $"{entryNumber}. {entryBody}"
                            : $"    {entryNumber}. {entryBody}");
                        entryNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AppendEventLog", ex);
            }
        }

        private static string FormatItem(ModuleItem item)
        {
            try
            {
                // The first matching arm wins, so an item that fits several patterns is formatted
                // by the earliest one. Status, image and status-reference items go through
                // FormatStatus, and drop-downs through FormatDropDown. Command buttons and named
                // ValueItems pair a label with Value and no unit. Log and live data items return
                // empty.
                return item switch
                {
                    DiagnosticValueItem valueItem =>
                        FormatDisplayValue(valueItem.DisplayValue),
                    DiagnosticValueImageItem valueImageItem =>
                        FormatDisplayValue(valueImageItem.DisplayValue),
                    DiagnosticStatusItem statusItem =>
                        FormatStatus(statusItem.DisplayValue),
                    DiagnosticImageItem imageItem =>
                        FormatStatus(imageItem.DisplayValue),
                    DiagnosticRelativeFillingHeightItem fillingItem =>
                        FormatDisplayValue(fillingItem.DisplayValue),
                    DiagnosticTextItem textItem =>
                        FormatDisplayValue(textItem.DisplayValue),
                    DiagnosticDropDownItem dropDownItem =>
                        FormatDropDown(dropDownItem.DisplayValue),
                    DiagnosticCommandButtonItem commandItem =>
                        CombineLabelValue(commandItem.DisplayValue?.Beschriftung, commandItem.Value, null),
                    DiagnosticOverviewStatusVerweis statusRefItem =>
                        FormatStatus(statusRefItem.DisplayValue),
                    DiagnosticOverviewVerweis refItem =>
                        FormatDisplayValue(refItem.DisplayValue),
                    ValueItem namedValueItem =>
                        CombineLabelValue(namedValueItem.Name, namedValueItem.Value, null),
                    DiagnosticCircularChartItem chartItem =>
                        FormatCircularChart(chartItem),
                    DiagnosticColumnChartItem columnChartItem =>
                        FormatColumnChart(columnChartItem),
                    DiagnosticEventLogItem or DiagnosticErrorLogItem or DiagnosticErrorLogKontItem =>
                        // Ereignislog-Einträge werden über AppendEventLog formatiert.
                        string.Empty,
                    DiagnosticLiveDataItem or DiagnosticLiveDataAdditionalItem =>
                        string.Empty,
                    _ => string.Empty
                };
            }
            catch (Exception ex)
            {
                // A failing item yields empty text, so AppendModule writes no line for it.
                INTError.ErrEintrag(TAG + ".FormatItem", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Tortendiagramm: alle Segmente mit ihrem prozentualen Anteil an der Summe.
        /// </summary>
        private static string FormatCircularChart(DiagnosticCircularChartItem item)
        {
            try
            {
                if (item?.PieItems == null || item.PieItems.Count == 0)
                {
                    return string.Empty;
                }

                // Null slices count as 0 in the total. For slices A=1 and B=3 the total is 4, and
                // the result is "A 25 %, B 75 %".
                double total = item.PieItems.Sum(p => p?.Y ?? 0);
                var segments = new List<string>();

                foreach (var slice in item.PieItems)
                {
                    if (slice == null)
                    {
                        continue;
                    }

                    var label = slice.X?.Trim() ?? string.Empty;
                    // The "0.#" format keeps one decimal, so 1 of 3 gives "33.3 %", with the
                    // separator set by the current culture. When the total is not positive, the
                    // raw Y values are printed with up to three decimals instead.
                    var value = total > 0
                        ? (slice.Y / total * 100).ToString("0.#") + " %"
                        : slice.Y.ToString("0.###");

                    // A slice without a label is written as its value alone.
                    segments.Add(string.IsNullOrEmpty(label)
                        ? value
                        : label + " " + value);
                }

                // If every slice is null, nothing is returned.
                return segments.Count == 0 ? string.Empty : string.Join(", ", segments);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatCircularChart", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Balkendiagramm: je Datensatz (werte[i]) die Legende plus die Balkenwerte mit ihrer
        /// X-Achsen-Beschriftung an gleicher Position; fehlt sie, wird das X-Attribut des
        /// Balkens verwendet.
        /// </summary>
        private static string FormatColumnChart(DiagnosticColumnChartItem item)
        {
            try
            {
                // Example: legend "Ist", x labels "Jan" and "Feb", points 2 and 3.5, y text "h"
                // and x text "Monat" give "[X-Axis: Monat] Ist: Jan: 2 h, Feb: 3.5 h". Further
                // series are joined with " | ".
                var diagrammData = item?.DisplayValue?.DiagrammData;
                if (diagrammData?.werte == null || diagrammData.werte.Length == 0)
                {
                    return string.Empty;
                }

                var labels = diagrammData.xAchseLabel ?? Array.Empty<string>();
                var xAxisTitle = diagrammData.xAchseText?.Trim() ?? string.Empty;
                var valueUnit = diagrammData.yAchseText?.Trim() ?? string.Empty;
                var groups = new List<string>();

                for (int seriesIndex = 0;
                     seriesIndex < diagrammData.werte.Length;
                     seriesIndex++)
                {
                    var series = diagrammData.werte[seriesIndex];
                    // Null or empty series are skipped without affecting the indexes of later
                    // series, so legends stay matched by index.
                    if (series == null || series.Count == 0)
                    {
                        continue;
                    }

                    // A legend is taken only when legendenText has an entry at this series index.
                    // A null entry or "#" counts as no legend, and the group is then written
                    // without a prefix.
                    var legend = diagrammData.legendenText != null &&
                                 diagrammData.legendenText.Length > seriesIndex &&
                                 diagrammData.legendenText[seriesIndex] != null &&
                                 diagrammData.legendenText[seriesIndex] != "#"
                        ? diagrammData.legendenText[seriesIndex].Trim()
                        : string.Empty;

                    var bars = new List<string>();
                    for (int barIndex = 0; barIndex < series.Count; barIndex++)
                    {
                        var point = series[barIndex];
                        if (point == null)
                        {
                            continue;
                        }

                        // The category comes from xAchseLabel at the same bar index when that
                        // entry exists and is not blank; otherwise the point's own X text is used.
                        var category = (labels.Length > barIndex &&
                                        !string.IsNullOrWhiteSpace(labels[barIndex]))
                            ? labels[barIndex].Trim()
                            : (point.X?.Trim() ?? string.Empty);
                        // Up to three decimals, formatted with the current culture.
                        var value = point.Y.ToString("0.###");
                        // yAchseText is used as the unit and added after every bar value.
                        if (!string.IsNullOrWhiteSpace(valueUnit))
                        {
                            value = value + " " + valueUnit;
                        }

                        bars.Add(string.IsNullOrEmpty(category)
                            ? value
                            : category + ": " + value);
                    }

                    // A series made only of null points adds no group.
                    if (bars.Count == 0)
                    {
                        continue;
                    }

                    var chartGroup = string.Join(", ", bars);
                    groups.Add(string.IsNullOrEmpty(legend)
                        ? chartGroup
                        : legend + ": " + chartGroup);
                }

                if (groups.Count == 0)
                {
                    return string.Empty;
                }

                // The x-axis title is written once, in front of all groups.
                var text = string.Join(" | ", groups);
                return string.IsNullOrWhiteSpace(xAxisTitle)
                    ? text
                    : "[X-Axis: " + xAxisTitle + "] " + text;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatColumnChart", ex);
                return string.Empty;
            }
        }

        private static string FormatDropDown(DAODisplayValue displayValue)
        {
            try
            {
                if (displayValue == null)
                {
                    return string.Empty;
                }

                // Der angezeigte Text ist der Eintrag an AuswahlListeSelectedIndex der
                // Auswahlliste; fehlt er, wird displayValue.Wert verwendet.
                var value = string.Empty;
                // buttonAuswahlListe is walked item by item up to the selected position. A
                // negative or out-of-range index leaves value empty. For example, list "Aus",
                // "Ein" with index 1 gives "Ein".
                int selectedIndex = displayValue.AuswahlListeSelectedIndex;
                var list = displayValue.buttonAuswahlListe;
                if (list != null && selectedIndex >= 0)
                {
                    int index = 0;
                    foreach (var candidate in list)
                    {
                        if (index == selectedIndex)
                        {
                            value = candidate?.ToString()?.Trim() ?? string.Empty;
                            break;
                        }
                        index++;
                    }
                }

                // When no list entry was found, or it is blank, the raw Wert is shown instead.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = displayValue.Wert?.Trim() ?? string.Empty;
                }

                // Unlike FormatStatus, the unit is added after the chosen text.
                return CombineLabelValue(
                    displayValue.Beschriftung,
                    value,
                    displayValue.Einheit);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatDropDown", ex);
                return string.Empty;
            }
        }

        private static string FormatStatus(DAODisplayValue displayValue)
        {
            try
            {
                if (displayValue == null)
                {
                    return string.Empty;
                }

                // The converter turns Wert into status text. A non-blank result is used as the
                // value as it stands.
                var status = _statusToText.Convert(displayValue.Wert, typeof(string), null,
                    System.Globalization.CultureInfo.CurrentCulture) as string;

                string value;
                if (!string.IsNullOrWhiteSpace(status))
                {
                    value = status.Trim();
                }
                else
                {
                    // Without converter text, the raw Wert is shown unless it is empty, ends in
                    // ".png" (any case) or is "--". In those cases only the label remains.
                    var raw = displayValue.Wert?.Trim();
                    // Bildnamen werden nicht angezeigt.
                    value = string.IsNullOrEmpty(raw) || raw.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || raw == "--"
                        ? string.Empty
                        : raw;
                }

                // Status values are written without a unit.
                return CombineLabelValue(displayValue.Beschriftung, value, null);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatStatus", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Detail eines Fehlerlog-Eintrags: die Zeilen des HelpContext-Textes, ersatzweise
        /// die Kurzmeldung. Im Ai-Format einzeilig verbunden, sonst mehrzeilig eingerückt.
        /// </summary>
        private static string FormatErrorLogDetail(string shortMessage, HelpContext help,
            DiagnosticOutputFormat format)
        {
            try
            {
                // The TranslationKey text itself is split into lines; no lookup is done here.
                var requiredResolution = help?.TranslationKey?.Trim() ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(requiredResolution))
                {
                    // CRLF is normalised to LF before splitting, and each line is trimmed and
                    // loses its trailing commas. For example, "Check cable,\r\nReplace fuse"
                    // becomes "Check cable" and "Replace fuse".
                    var lines = requiredResolution
                        .Replace("\r\n", "\n")
                        .Split('\n', StringSplitOptions.RemoveEmptyEntries)
                        .Select(line => line.Trim().TrimEnd(','))
                        .Where(line => !string.IsNullOrWhiteSpace(line))
                        .ToList();
                    // If all lines are blank after cleaning, the short message is used instead.
                    if (lines.Count == 0)
                    {
                        return shortMessage?.Trim() ?? string.Empty;
                    }

                    if (format == DiagnosticOutputFormat.Ai)
                    {
                        // Ai joins the lines with " — " on one line, giving "Check cable — Replace
                        // fuse".
                        return string.Join(" — ", lines);
                    }

                    // In plain format the first line stays unindented, because AppendEventLog puts
                    // the number in front of it. Later lines get six spaces, which places them
                    // under the entry text.
                    var sb = new StringBuilder();
                    sb.Append(lines[0]);
                    for (int i = 1; i < lines.Count; i++)
                    {
                        sb.AppendLine();
                        sb.Append($"      {lines[i]}");
                    }
                    return sb.ToString();
                }

                return shortMessage?.Trim() ?? string.Empty;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatErrorLogDetail", ex);
                return shortMessage?.Trim() ?? string.Empty;
            }
        }

        private static string FormatErrorLogKontDetail(string absoluteTime, string shortMessage,
            HelpContext help, DiagnosticOutputFormat format)
        {
            try
            {
                // A missing timestamp becomes empty, and it is then left out of both layouts.
                var timeAbsolut = absoluteTime?.Trim() ?? string.Empty;

                var lines = new List<string>();
                var requiredResolution = help?.TranslationKey?.Trim() ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(requiredResolution))
                {
                    lines = requiredResolution
                        .Replace("\r\n", "\n")
                        .Split('\n', StringSplitOptions.RemoveEmptyEntries)
                        .Select(line => line.Trim().TrimEnd(','))
                        .Where(line => !string.IsNullOrWhiteSpace(line))
                        .ToList();
                }

                // The short message is used only when the help text gives no lines.
                if (lines.Count == 0 && !string.IsNullOrWhiteSpace(shortMessage))
                {
                    lines.Add(shortMessage.Trim());
                }

                // With neither help text nor message, only the timestamp is returned. If that is
                // empty too, AppendEventLog skips the entry and does not use up a number.
                if (lines.Count == 0)
                {
                    return timeAbsolut;
                }

                // Ai layout example: "12:00 — Check cable — Replace fuse".
                if (format == DiagnosticOutputFormat.Ai)
                {
                    var combined = new List<string>();
                    if (!string.IsNullOrWhiteSpace(timeAbsolut))
                    {
                        combined.Add(timeAbsolut);
                    }
                    combined.AddRange(lines);
                    return string.Join(" — ", combined);
                }

                var sb = new StringBuilder();
                // Plain layout puts the timestamp before the first line as "12:00: Check cable".
                string firstLine = string.IsNullOrWhiteSpace(timeAbsolut)
                    ? lines[0]
                    : timeAbsolut + ": " + lines[0];
                sb.Append(firstLine);
                for (int i = 1; i < lines.Count; i++)
                {
                    sb.AppendLine();
                    sb.Append($"      {lines[i]}");
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatErrorLogKontDetail", ex);
                // On error the short message is returned without the timestamp.
                return shortMessage?.Trim() ?? string.Empty;
            }
        }

        /// <summary>
        /// Detail eines Ereignislog-Eintrags: Zeitstempel, Meldungstext (ersatzweise der
        /// Fehlernummerntext), Reaktion und Abhilfe sowie ggf. die Messwerte. Im Ai-Format
        /// einzeilig verbunden, sonst mehrzeilig eingerückt.
        /// </summary>
        private static string FormatEventLogDetail(DiagnosticEventLogItem eventLog,
            DiagnosticOutputFormat format)
        {
            try
            {
                if (eventLog == null)
                {
                    return string.Empty;
                }

                var datetime = eventLog.StrZeitstempel?.Trim() ?? string.Empty;
                // The first element of the returned tuple is not used here.
                var (_, mainText, reactionText, requiredResolution) =
                    EventLogTextBuilder.GetErrorTexts(eventLog);

                var lines = new List<string>();
                // The main text is preferred. FehlernummerText stands in only when the main text
                // is blank.
                string bodyLine = !string.IsNullOrWhiteSpace(mainText)
                    ? mainText.Trim()
                    : (eventLog.FehlernummerText?.Trim() ?? string.Empty);
                if (!string.IsNullOrWhiteSpace(bodyLine))
                {
                    lines.Add(bodyLine);
                }

                if (!string.IsNullOrWhiteSpace(reactionText))
                {
                    lines.Add(reactionText.Trim());
                }

                if (!string.IsNullOrWhiteSpace(requiredResolution))
                {
                    lines.Add(requiredResolution.Trim());
                }

                // The order of the output parts is: timestamp, body, reaction, resolution, then
                // the measured values.
                var measuredValues = EventLogTextBuilder.GetExtendedSensorValuesIfAny(eventLog);
                var measuredValueLines = new List<string>();
                if (measuredValues != null)
                {
                    foreach (var sensor in measuredValues)
                    {
                        if (sensor == null)
                        {
                            continue;
                        }

                        var description = sensor.description?.Trim() ?? string.Empty;
                        var value = sensor.value?.Trim() ?? string.Empty;
                        var unit = sensor.unit?.Trim() ?? string.Empty;
                        // Sensor entries without a description are dropped, even when they carry a
                        // value.
                        if (string.IsNullOrWhiteSpace(description))
                        {
                            continue;
                        }

                        // Unlike CombineLabelValue, a missing value or "--" is still shown as
                        // "--", and the unit is kept. For example, "Temp", "" and "°C" give "Temp:
                        // -- °C".
                        var reading = string.IsNullOrWhiteSpace(value) || value == "--"
                            ? (string.IsNullOrWhiteSpace(unit) ? "--" : "-- " + unit)
                            : (string.IsNullOrWhiteSpace(unit) ? value : value + " " + unit);
                        measuredValueLines.Add(description + ": " + reading);
                    }
                }

                if (format == DiagnosticOutputFormat.Ai)
                {
                    // Alle Teile in einer einzigen Zeile verbinden.
                    var combined = new List<string>();
                    if (!string.IsNullOrWhiteSpace(datetime))
                    {
                        combined.Add(datetime);
                    }
                    combined.AddRange(lines);
                    if (measuredValueLines.Count > 0)
                    {
                        combined.Add("Measured values: " + string.Join(", ", measuredValueLines));
                    }
                    return string.Join(" — ", combined);
                }
                else
                {
                    var sb = new StringBuilder();
                    // With no timestamp and no lines, the first line is empty.
                    string firstLine = string.IsNullOrWhiteSpace(datetime)
                        ? (lines.Count > 0 ? lines[0] : string.Empty)
                        : (lines.Count > 0 ? datetime + ": " + lines[0] : datetime);
                    sb.Append(firstLine);
                    for (int i = 1; i < lines.Count; i++)
                    {
                        sb.AppendLine();
                        sb.Append($"      {lines[i]}");
                    }
                    if (measuredValueLines.Count > 0)
                    {
                        // Measured values go on their own lines under a six-space heading, with
                        // each value indented by eight spaces.
                        sb.AppendLine();
                        sb.Append("      Measured values:");
                        foreach (var measuredValueLine in measuredValueLines)
                        {
                            sb.AppendLine();
                            sb.Append($"        {measuredValueLine}");
                        }
                    }
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatEventLogDetail", ex);
                // On error only the fault number text is returned.
                return eventLog?.FehlernummerText?.Trim() ?? string.Empty;
            }
        }

        private static string FormatDisplayValue(DAODisplayValue displayValue)
        {
            try
            {
                if (displayValue == null)
                {
                    return string.Empty;
                }

                // Label, value and unit are passed to CombineLabelValue as they are.
                return CombineLabelValue(
                    displayValue.Beschriftung,
                    displayValue.Wert,
                    displayValue.Einheit);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FormatDisplayValue", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Examples: "Drehzahl", "1500" and "rpm" give "Drehzahl: 1500 rpm". "Drehzahl", "--" and
        /// "rpm" give "Drehzahl". No label with "12" gives "12". All blank gives an empty string,
        /// which the callers drop.
        /// </summary>
        private static string CombineLabelValue(string label, string value, string unit)
        {
            try
            {
                label = label?.Trim();
                value = value?.Trim();
                unit = unit?.Trim();

                bool hasLabel = !string.IsNullOrWhiteSpace(label);
                // A value that is blank or "--" counts as missing, and a unit without a value is
                // discarded.
                string renderedValue = !string.IsNullOrWhiteSpace(value) && value != "--"
                    ? (string.IsNullOrWhiteSpace(unit) ? value : value + " " + unit)
                    : string.Empty;

                if (hasLabel && !string.IsNullOrEmpty(renderedValue))
                {
                    return label + ": " + renderedValue;
                }

                if (hasLabel)
                {
                    return label;
                }

                return renderedValue;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CombineLabelValue", ex);
                return string.Empty;
            }
        }
    }
}
