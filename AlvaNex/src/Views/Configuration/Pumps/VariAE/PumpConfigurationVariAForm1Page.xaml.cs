/*
 * Code-behind for a wizard form page that sends hardware back presses to the view model's close
 * command and lets taps on the date and time areas open their pickers.
 */
using System;
using AlvaNex.ViewModels.Configuration.Pumps.VariAE;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Configuration.Pumps.VariAE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PumpConfigurationVariAForm1Page : MobileContentPageBase
    {
        public PumpConfigurationVariAForm1Page()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast needs BindingContext to be this page's view model; the close command is started
        /// without being awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((PumpConfigurationVariAForm1PageViewModel)BindingContext).WizardCloseCommand.ExecuteAsync();

            // true prevents the app from handling the back press itself.
            return true;
        }

        void DatePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection dialog, so tapping the surrounding area acts
            // as a tap on the picker.
            variADatePicker.Focus();
        }

        void TimePickerTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            variATimePicker.Focus();
        }
    }
}
