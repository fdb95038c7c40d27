/*
 * Code-behind for the first Modul A pump configuration form. The hardware back button asks the
 * view model to close the wizard instead of leaving, and tapping the date or time field opens its
 * picker.
 */
using System;
using AlvaNex.ViewModels.Configuration.Pumps.ModulA;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Configuration.Pumps.ModulA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PumpConfigurationModulAForm1Page : MobileContentPageBase
    {
        public PumpConfigurationModulAForm1Page()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The command is started but not awaited, because the override must return its bool at
        /// once; if BindingContext is not a PumpConfigurationModulAForm1PageViewModel, the cast
        /// throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((PumpConfigurationModulAForm1PageViewModel)BindingContext).WizardCloseCommand.ExecuteAsync();

            // true prevents the app from handling the back press itself.
            return true;
        }

        void DatePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            modulADatePicker.Focus();
        }

        void TimePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            modulATimePicker.Focus();
        }
    }
}
