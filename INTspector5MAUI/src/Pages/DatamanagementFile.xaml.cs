/*
 * Page that builds its view model from either open-show or save-show options and keeps the view
 * model's column count matched to the page width as the page resizes.
 */
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Enums;

namespace INTspector5MAUI.Pages;

public partial class DatamanagementFile : ContentPage
{
    DatamanagementFileVM viewModel;
    public DatamanagementFile(List<EnumDatamanagementOpenShow> toShow, PickedFileHandler onPicked)
    {
        InitializeComponent();
        BindingContext = viewModel = new(toShow, onPicked);
        SizeChanged += OnSizeChanged;
        ChangeSize();
    }

    public DatamanagementFile(List<EnumDatamanagementSaveShow> toSave)
    {
        InitializeComponent();
        BindingContext = viewModel = new(toSave);
        SizeChanged += OnSizeChanged;
        ChangeSize();
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
        ChangeSize();
    }
    private void ChangeSize()
    {
        // Before layout the width is not positive, so the column count is left alone until a later
        // SizeChanged supplies a real width.
        if (Width <= 0)
        {
            return;
        }

        int columns;
        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            columns = 1;
        }
        else
        {
            // The limit is exclusive: a width of 800 gives two columns, and exactly 720 gives one.
            columns = Width > 720 ? 2 : 1;
        }
        viewModel.Columns = columns;
    }
}
