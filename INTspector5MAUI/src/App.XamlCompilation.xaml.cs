using INTspector5MAUI.Classes.BLL;

namespace INTspector5MAUI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
    }
}
