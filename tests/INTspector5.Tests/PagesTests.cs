using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.DAO;
using Xunit;

namespace INTspector5.Tests;

// The pages' own rules through the view models behind them, in the started app.
[Collection("App")]
public class PagesTests
{
    [Fact]
    public async Task The_parameter_page_marks_a_cut_off_threshold_not_above_the_warning_threshold()
    {
        // the demo device, then its parameters as the device menu opens them
        await StartedApp.ChooseDemoDevice();

        await StartedApp.OnUi(async () =>
        {
            var page = new ParameterData();
            await App.Navigation.PushAsync(page);
            var vm = (ParameterDataVM)page.BindingContext;

            // group 2 (monitoring): warning threshold 112 = 80, cut-off threshold 113 = 100, rule "$113<=$112"
            vm.OpenModuleCommand.Execute(2);
            var items = vm.ParameterModulePage.Blocks.OfType<ParameterModuleItemBlock>().SelectMany(b => b.Items).ToList();
            var cutOff = items.Single(i => i.CmdParameter.Id == 113);
            Assert.Equal(RuleStatus.Ok, cutOff.DisplayParameter.RuleStatus);

            cutOff.DisplayParameter.dAOParaRegister.SetNeuerWert(70);
            vm.RecalcRules(cutOff.CmdParameter);
            Assert.Equal(RuleStatus.Warning, cutOff.DisplayParameter.RuleStatus);
            Assert.Equal("r_Regel_001", cutOff.DisplayParameter.Violations.Single().TranslationId);

            cutOff.DisplayParameter.dAOParaRegister.SetNeuerWert(100);
            vm.RecalcRules(cutOff.CmdParameter);
            Assert.Equal(RuleStatus.Ok, cutOff.DisplayParameter.RuleStatus);

            await App.Navigation.PopToRootAsync();
        });
    }
}
