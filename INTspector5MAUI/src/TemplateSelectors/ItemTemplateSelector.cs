/*
 * Chooses the DataTemplate for each item by testing its runtime type against item classes in a
 * fixed order and returning the matching template property. The templates are plain settable
 * properties, so whoever creates the selector must assign each one, and an unassigned one comes
 * back as null. Unmatched items, null items and exceptions all fall back to ItemValueTemplate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;
using System;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    public class ItemTemplateSelector : DataTemplateSelector
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ItemTemplateSelector";

        public DataTemplate ItemValueTemplate { get; set; }
        public DataTemplate DiagnosticOverviewStatusVerweisTemplate { get; set; }
        public DataTemplate DiagnosticOverviewVerweisTemplate { get; set; }
        public DataTemplate DiagnosticItemValueTemplate { get; set; }
        public DataTemplate DiagnosticItemValueImageTemplate { get; set; }
        public DataTemplate DiagnosticItemStatusTemplate { get; set; }
        public DataTemplate DiagnosticItemImageTemplate { get; set; }
        public DataTemplate ItemCircularChartTemplate { get; set; }
        public DataTemplate ItemColumnChartTemplate { get; set; }
        public DataTemplate DiagnosticErrorLogItemTemplate { get; set; }
        public DataTemplate DiagnosticErrorLogKontItemTemplate { get; set; }
        public DataTemplate DiagnosticEventLogItemTemplate { get; set; }
        public DataTemplate DiagnosticLiveDataItemTemplate { get; set; }
        public DataTemplate DiagnosticDropDownItemTemplate { get; set; }
        public DataTemplate DiagnosticCommandButtonItemTemplate { get; set; }
        public DataTemplate DiagnosticTextItemTemplate { get; set; }
        public DataTemplate DiagnosticRelativeFillingHeightItemTemplate { get; set; }
        public DataTemplate SingleButtonItemTemplate { get; set; }
        public DataTemplate ValueEntryItemTemplate { get; set; }
        public DataTemplate ValuePickerItemTemplate { get; set; }
        public DataTemplate NameCheckboxValueItemTemplate { get; set; }
        public DataTemplate NameEntryValueItemTemplate { get; set; }
        public DataTemplate ButtomImageItemTemplate { get; set; }
        public DataTemplate ButtonUpperLowerDemoTemplate { get; set; }
        public DataTemplate ButtonUpperLowerDeviceTemplate { get; set; }
        public DataTemplate ButtonUpperLowerTemplate { get; set; } 
        public DataTemplate DiagnosticLiveDataAdditionalItemTemplate { get; set; }

        /// <summary>
        /// Tests run top to bottom and the first match wins, so if one item class derives from
        /// another, the derived class must be tested before its base. Example: a DiagnosticTextItem
        /// fails the first fourteen checks and matches the fifteenth, returning
        /// DiagnosticTextItemTemplate.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                if (item is DiagnosticValueItem) return DiagnosticItemValueTemplate;
                if (item is DiagnosticOverviewStatusVerweis) return DiagnosticOverviewStatusVerweisTemplate;
                if (item is DiagnosticOverviewVerweis) return DiagnosticOverviewVerweisTemplate;
                if (item is DiagnosticValueImageItem) return DiagnosticItemValueImageTemplate;
                if (item is DiagnosticStatusItem) return DiagnosticItemStatusTemplate;
                if (item is DiagnosticImageItem) return DiagnosticItemImageTemplate;
                if (item is DiagnosticCircularChartItem) return ItemCircularChartTemplate;
                if (item is DiagnosticColumnChartItem) return ItemColumnChartTemplate;
                if (item is DiagnosticErrorLogItem) return DiagnosticErrorLogItemTemplate;
                if (item is DiagnosticErrorLogKontItem) return DiagnosticErrorLogKontItemTemplate;
                if (item is DiagnosticEventLogItem) return DiagnosticEventLogItemTemplate;
                if (item is DiagnosticLiveDataItem) return DiagnosticLiveDataItemTemplate;
                if (item is DiagnosticDropDownItem) return DiagnosticDropDownItemTemplate;
                if (item is DiagnosticCommandButtonItem) return DiagnosticCommandButtonItemTemplate;
                if (item is DiagnosticTextItem) return DiagnosticTextItemTemplate;
                if (item is DiagnosticRelativeFillingHeightItem) return DiagnosticRelativeFillingHeightItemTemplate;
                if (item is ValueItem) return ItemValueTemplate;
                if (item is SingleButtonItem) return SingleButtonItemTemplate;
                if (item is ValueEntryItem) return ValueEntryItemTemplate;
                if (item is ValuePickerItem) return ValuePickerItemTemplate;
                if (item is NameCheckboxValueItem) return NameCheckboxValueItemTemplate;
                if (item is NameEntryValueItem) return NameEntryValueItemTemplate;
                if (item is ButtomImageItem) return ButtomImageItemTemplate;
                if (item is ButtonUpperLowerDemo) return ButtonUpperLowerDemoTemplate;
                if (item is ButtonUpperLowerDevice) return ButtonUpperLowerDeviceTemplate;
                if (item is ButtonUpperLower) return ButtonUpperLowerTemplate;
                if (item is DiagnosticLiveDataAdditionalItem) return DiagnosticLiveDataAdditionalItemTemplate;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ItemTemplateSelector", ex);
            }
            // Reached for unmatched types, for null items (where every is test is false) and after
            // a logged exception. ItemValueTemplate therefore has to be assigned whenever this
            // selector is used.
            return ItemValueTemplate;
        }
    }
}
