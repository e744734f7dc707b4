/*
 * Writes a received value string into every display value of one device whose telegram block
 * matches. It walks each page of the device at the given index and looks up each matching value's
 * telegram info in the diagnostic DB. Only numeric-degree values get a new timestamp and the text
 * produced by HandleDisplayString.
 */
using System;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        #region privates
        private void HandlePara(int geraeteIndex, int telegrammBlock, string Value, bool isFahrenheit, bool isNew)
        {
            try
            {
                // Without any devices or a page list there is nothing to update, so the method
                // ends without changes.
                if (mDataCentral.daoFactory.GetDAOGeraeteAnzahl() > 0 && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages != null)
                {
                    foreach (DAOPage dAOPage in mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages)
                    {
                        // search correct telegramm block
                        foreach (DAODisplayValue displayValueSearch in dAOPage.werte)
                        {
                            // Several display values may share one block, and each match is
                            // updated, not only the first.
                            if (displayValueSearch.TelegrammBlock == telegrammBlock)
                            {
                                TelegrammInfo searchValueInfo = mDataCentral.diagnosticDB.GetTelegrammInfoZuID(displayValueSearch.id);
                                if (searchValueInfo.Tel_Val == (int)TypeView.NumericDegree)
                                {
                                    // The timestamp is set before formatting, in local-time ticks.
                                    displayValueSearch.timestamp = DateTime.Now.Ticks;
                                    displayValueSearch.Wert = HandleDisplayString(geraeteIndex, searchValueInfo, displayValueSearch, Value);                           
                                }
                            }
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                // Exceptions are logged and swallowed, so values already updated keep their new
                // content.
                INTError.ErrEintrag(TAG + ".HandlePara", ex);
            }
        }
        #endregion
    }
}
