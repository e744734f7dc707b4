using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Item für ein MAC-Adress Parameter Modul
    /// </summary>
	public sealed class ParameterItemModuleMACAdress : ParameterModuleItemBase
	{
		private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.ParameterItemModuleMACAdress";

		#region Konstruktor
		/// <summary>
		/// Konstruktor für einen Parameter um MAC-Adressen einzugeben
		/// </summary>
		/// <param name="title">zu übergebender Parameter-Titel</param>
		/// <param name="pd">zu übergebender Parameter</param>
		/// <param name="onValueChangedRecalcRules">Delegate für gültigkeit von Änderungen im Parameter</param>
		public ParameterItemModuleMACAdress(string title, DAODisplayParameter pd, Action<HelpCommandParameter?>? onValueChangedRecalcRules)
		{
			try
			{
				_onValueChangedRecalcRules = onValueChangedRecalcRules;
				Title = App.mDataCentral.GetLocalizedString(title);

                // Reading pd.dAOParaRegister happens before DisplayParameter is assigned, so a
                // null pd or register leaves the item without a DisplayParameter; the exception is
                // logged, not rethrown.
                CmdParameter.Id = pd.dAOParaRegister.paraObj.Parameter_ID;
                CmdParameter.Flag = pd.dAOParaRegister.GetIsAenderbar();

                DisplayParameter = pd;
			}
			catch (Exception e)
			{
				INTError.ErrEintrag($"{TAG}.ParameterItemModuleMACAdress", e);
			}
		}
    	#endregion
	}
}
