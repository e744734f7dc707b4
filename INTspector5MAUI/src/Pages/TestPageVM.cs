/*
 * Extends BaseVM with just a constructor that sets Title to "Test Page".
 */
using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages
{
    public class TestPageVM : BaseVM
    {
        public TestPageVM() : base()
        {
            Title = "Test Page";
        }
    }
}
