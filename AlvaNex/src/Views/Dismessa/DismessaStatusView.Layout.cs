/*
 * Builds the device status panel in code as a two-column grid, with each row pairing a caption
 * with a label bound to a device property.
 */
using AlvaNex.Localization;
using AlvaNex.ViewModels.Dismessa;
using System.Diagnostics.CodeAnalysis;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Dismessa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DismessaStatusView : ContentView
    {
        private void InitializeComponent()
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            AddRow(grid, "Product name", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".ProductName");
            AddRow(grid, "Product number", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".ProductNumber");
            AddRow(grid, "Serial number", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".SerialNumber");
            AddRow(grid, "Production date", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".ProductionDate");
            AddRow(grid, "Protocol version", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".ProtocolVersion");
            AddRow(grid, "Firmware HMI", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".FirmwareVersionHmi");
            AddRow(grid, "Firmware IO", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".FirmwareVersionIo");
            AddRow(grid, "Pump support", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".PumpSupport");
            AddRow(grid, "Pressure sensor resolution", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".PressureSensorResolution");
            AddRow(grid, "UTC time", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".UtcTimeDisplay");
            AddRow(grid, "System pending error", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".SystemPendingError");
            AddRow(grid, "Pump 1 pending error", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".Pump1PendingError");
            AddRow(grid, "Pump 2 pending error", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".Pump2PendingError");
            AddRow(grid, "Water level range", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".WaterLevelRange");
            AddRow(grid, "Water level position", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".WaterLevelPosition");
            AddRow(grid, "Operation time", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".OperationTime");
            AddRow(grid, "Pump 1 run count", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".Pump1RunCount");
            AddRow(grid, "Pump 2 run count", nameof(IDismessaCockpitViewModel.DismessaDeviceItem) + ".Pump2RunCount");

            this.Content = grid;
        }

        private static void AddRow(Grid grid, string caption, string path)
        {
            // The index is read before the definition is added, so successive calls fill rows 0,
            // 1, 2 in order.
            var row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var valueLabel = new Label();
            // The path is resolved against the inherited BindingContext.
            valueLabel.SetBinding(Label.TextProperty, path);

            grid.Children.Add(new Label { Text = caption }, 0, row);
            grid.Children.Add(valueLabel, 1, row);
        }
    }
}
