using System;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.Views.Cockpit.Pumps.VariAE;
using AlvaNex.Views.Configuration.Pumps.VariAE;
using AlvaNex.Views.Gateway;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;
using V = AlvaNex.Common.Enum.External.ExternalPumpVariAParameterIdValue;

namespace AlvaNex.Tests
{
    public class VariAEPumpTests
    {
        private readonly ITestOutputHelper _out;
        public VariAEPumpTests(ITestOutputHelper o) => _out = o;

        private async Task Dump(PhoneHost host, string what)
        {
            _out.WriteLine("== " + what + ": " + await host.OnMain(host.DescribeScreen));
            _out.WriteLine(await host.OnMain(() => string.Join(" | ", host.CurrentPage.Descendants().OfType<Label>().Select(l => l.Text ?? l.FormattedText?.ToString()))));
        }

        [Fact]
        public async Task Explore()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "VARIA-E 03");
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitPumpsVariAERootPage, 30000), await host.OnMain(host.DescribeScreen));
            var pump = (StandardDevice)host.Devices.Single(d => d.Name == "VARIA-E 03");
            await Task.Delay(2000);
            await host.Tap(host.CurrentPage, AppResources.Cockpit_Tabbed_Settings_Configuration_Wizard);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationVariAForm1Page, 30000), await host.OnMain(host.DescribeScreen));
            await Task.Delay(3000);
            await host.OnMain(() => Ui.Find<Picker>(Ui.Find<AlvaNex.CustomControls.WizardPopupPicker>(host.CurrentPage, w => w.Title == AppResources.PumpConfiguration_Label_Pump_Number)).SelectedIndex = 4);
            var ok = await host.WaitFor(() => (long)pump.Values[(int)V.PumpNumber] == 5, 5000);
            _out.WriteLine("pumpnumber=" + pump.Values[(int)V.PumpNumber] + " " + ok);
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Cancel);
            await Task.Delay(500);
            await host.Tap(host.CurrentPopup, AppResources.PumpConfiguration_Wizard_Popup_Close_Confirm);
            await Task.Delay(4000);
            await Dump(host, "back in cockpit");
            pump.SetValue((int)V.NominalValue, 45L);
            await Task.Delay(2000);
            await Dump(host, "after nominal");
            await host.TapMenu(AppResources.Hamburger_Menu_Log);
            await Task.Delay(8000);
            await Dump(host, "log");
            foreach (var e in host.Errors) _out.WriteLine("ERR " + e);
            foreach (var d in host.Dialogs.Log.Where(d => d.Kind != Acr.UserDialogs.DialogKind.Loading)) _out.WriteLine("DLG " + d);
        }
    }
}
