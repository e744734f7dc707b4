using INTspector5MAUI.Services;
using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages
{
    public partial class AIDiagnosisPage : ContentPage
    {
        private sealed partial class py {public py() { }
        }
    }
}
