/*
 * A bounded numeric stepper whose title, subtitle and one-decimal value labels are bound to the
 * control's own bindable properties, with minus and plus buttons that move Value by StepValue
 * within Minimum and Maximum. Tapping the number builds a list of the steps from Minimum to
 * Maximum and shows it in a popup overlay. Picking an entry parses it back into Value. The overlay
 * is kept in a field from opening until its close event, when its handlers are detached. Changes
 * to IsEnabled run through an Rx pipeline that swaps the label and button styles from application
 * resources on the main thread.
 */
using System;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    public partial class WizardNumericUpDown : Grid
    {
        #region Fields

        /// <summary>
        /// The overlay currently shown, or null. It is kept so the close handler can unsubscribe
        /// from the same instance it subscribed to. Each opening creates a new one.
        /// </summary>
        DialogListOverlay popupPage;

        #endregion

        #region Properties
        public ICommand ShowDialogCommand { get; private set; }

        /// <summary>
        /// Defaults to 1, so an unconfigured control offers only 0.0 and 1.0 with the default
        /// Minimum of 0 and step of 1.
        /// </summary>
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create("Maximum", typeof(double), typeof(WizardNumericUpDown), 1d, BindingMode.OneWay, null, null, OnMaximumPropertyChanging, null, null);

        public string Title
        {
            get
            {
                return GetValue(TitleProperty) as string;
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(WizardNumericUpDown), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public string Subtitle
        {
            get
            {
                return GetValue(SubtitleProperty) as string;
            }
            set
            {
                SetValue(SubtitleProperty, value);
            }
        }
        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create("Subtitle", typeof(string), typeof(WizardNumericUpDown), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public double Maximum
        {
            get
            {
                return (double)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        public double Minimum
        {
            get
            {
                return (double)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create("Minimum", typeof(double), typeof(WizardNumericUpDown), 0.0d, BindingMode.OneWay, null, null, null, null, null);

        public double StepValue
        {
            get
            {
                return (double)GetValue(StepValueProperty);
            }
            set
            {
                SetValue(StepValueProperty, value);
            }
        }
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create("StepValue", typeof(double), typeof(WizardNumericUpDown), 1d, BindingMode.OneWay, null, null, null, null, null);

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
        /// <summary>
        /// Two-way, so buttons and popup picks that set Value flow back to whatever it is bound to.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(WizardNumericUpDown), 0.0d, BindingMode.TwoWay, null, null, null, null, null);

        public double Throttle
        {
            get
            {
                return (double)GetValue(ThrottleProperty);
            }
            set
            {
                SetValue(ThrottleProperty, value);
            }
        }
        public static readonly BindableProperty ThrottleProperty = BindableProperty.Create("Throttle", typeof(double), typeof(WizardNumericUpDown), 0.1d, BindingMode.OneWay, null, null, null, null, null);

        public List<string> ItemsSource { get; set; }

        public string SelectedValue { get; set; }
        #endregion

        #region Constructor
        public WizardNumericUpDown()
        {
            InitializeComponent();

            _labelTitle.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            _labelSubtitle.SetBinding(Label.TextProperty, new Binding(nameof(Subtitle), source: this));
            // N1 shows one decimal place, e.g. 2.34 is displayed as "2.3", while Value itself
            // keeps full precision.
            _labelValue.SetBinding(Label.TextProperty, new Binding(nameof(Value), stringFormat: "{0:N1}", source: this));

            _btnMinus.Clicked += _btnMinus_Clicked;
            _btnPlus.Clicked += _btnPlus_Clicked;

            // Only IsEnabled changes pass the filter. A burst within 5 ms collapses to one event,
            // and Switch keeps only the newest inner subscription. The short delay lets the new
            // IsEnabled value settle before the styles are read from it.
            Observable.FromEventPattern<PropertyChangedEventArgs>(this, nameof(PropertyChanged))
            .Where(x => 
            { 
                return x.EventArgs.PropertyName == nameof(IsEnabled); 
            })
            .Throttle(TimeSpan.FromMilliseconds(5))
            .Select(_ => Observable.FromAsync(async () =>
             {
                 await System.Threading.Tasks.Task.Delay(10);

                 SetStyleProperty();
             }))
             .Switch()
             .Subscribe();

            // Wrapping the async method in an AsyncCommand lets the tap handler start it through
            // ICommand.Execute without awaiting.
            ShowDialogCommand = new AsyncCommand(ExecuteShowDialogCommand);
        }
        #endregion


        #region Methods

        /// <summary>
        /// Rebuilds the list on every call, so changes to Minimum, Maximum, StepValue or Value
        /// since the last opening are reflected.
        /// </summary>
        async Task ExecuteShowDialogCommand()
        {
            PopulateList();

            // The pick list opens only when there is a choice. With Minimum and Maximum equal the
            // list holds just one entry, so tapping shows nothing.
            if (ItemsSource?.Count > 1)
            {
                popupPage = new DialogListOverlay();
                // Both handlers stay attached until the overlay raises its close event, which
                // detaches them again.
                popupPage.ItemSelectedPropertyChanged += popupPage_ItemSelectedPropertyChanged;
                popupPage.CloseDialogPropertyChanged += popupPage_CloseDialogPropertyChanged;
                popupPage.ItemsSource = null;
                popupPage.ItemsSource = ItemsSource;
                popupPage.SelectedValue = SelectedValue;
                popupPage.Title = this.Title;

                await PopupNavigation.Instance.PushAsync(popupPage, true);
            }
        }

        private void popupPage_CloseDialogPropertyChanged()
        {
            if (popupPage != null)
            {
                popupPage.ItemSelectedPropertyChanged -= popupPage_ItemSelectedPropertyChanged;
                popupPage.CloseDialogPropertyChanged -= popupPage_CloseDialogPropertyChanged;
                popupPage = null;
            }
        }

        private void popupPage_ItemSelectedPropertyChanged(string selectedItem)
        {
            var value = Convert.ToDouble(selectedItem);

            // A pick is ignored if the control was disabled while the popup was open or if the
            // number falls outside the current range.
            if (this.IsEnabled && value >= Minimum && value <= Maximum)
                this.Value = value;
        }

        private void PopulateList()
        {
            // Replaces the list rather than clearing it, so a list already handed to an earlier
            // overlay is left untouched.
            this.ItemsSource = new List<string>();
            var format = "N1";
            // Steps by repeated addition from Minimum, e.g. Minimum 0, Maximum 2, StepValue 0.5
            // gives "0.0", "0.5", "1.0", "1.5", "2.0".
            for (double i = this.Minimum; i <= this.Maximum; i += this.StepValue)
            {
                this.ItemsSource.Add(i.ToString(format));
            }

            // Matches by formatted text, so Value 1.04 selects "1.0". If no entry has that text,
            // SelectedValue becomes null.
            this.SelectedValue = this.ItemsSource.FirstOrDefault(x => x == this.Value.ToString(format));
        }


        void SetStyleProperty()
        {
            // The throttled pipeline completes away from the UI thread, so the style assignments
            // are marshalled back to the main thread before touching the views.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!this.IsEnabled)
                {
                    // The casts assume each key exists in the application resources and holds a
                    // Style.
                    _labelTitle.Style = (Style)Application.Current.Resources["WizardControlTitleLabelDisabledStyle"];
                    _labelSubtitle.Style = (Style)Application.Current.Resources["WizardControlSubtitleLabelDisabledStyle"];
                    _btnMinus.Style = (Style)Application.Current.Resources["WizardNumericUpDownButtonDisabledStyle"];
                    _btnPlus.Style = (Style)Application.Current.Resources["WizardNumericUpDownButtonDisabledStyle"];
                    _labelValue.Style = (Style)Application.Current.Resources["WizardNumericUpDownLabelDisabledStyle"];

                }
                else
                {
                    _labelTitle.Style = (Style)Application.Current.Resources["WizardControlTitleLabelStyle"];
                    _labelSubtitle.Style = (Style)Application.Current.Resources["WizardControlSubtitleLabelStyle"];
                    _btnMinus.Style = (Style)Application.Current.Resources["WizardNumericUpDownButtonStyle"];
                    _btnPlus.Style = (Style)Application.Current.Resources["WizardNumericUpDownButtonStyle"];
                    _labelValue.Style = (Style)Application.Current.Resources["WizardNumericUpDownLabelStyle"];
                }

            });
        }

        void _btnMinus_Clicked(object sender, EventArgs e)
        {
            // The step is applied only if the result stays at or above Minimum. There is no
            // clamping: with Value 0.5, StepValue 1 and Minimum 0, the candidate −0.5 is rejected
            // and Value stays 0.5.
            var value = this.Value - this.StepValue;

            if (value >= this.Minimum)
            {
                this.Value = value;
            }
        }

        void _btnPlus_Clicked(object sender, EventArgs e)
        {
            // Mirror of the minus button: with Value 1, StepValue 1 and Maximum 1, the candidate 2
            // is rejected and Value stays 1.
            var value = this.Value + this.StepValue;

            if (value <= this.Maximum)
            {
                this.Value = value;
            }
        }

        void gridNumeric_Tapped(object sender, EventArgs e)
        {
            // The enabled check lives here because ExecuteShowDialogCommand itself opens the popup
            // regardless of IsEnabled.
            if (this.IsEnabled)
            {
                this.ShowDialogCommand.Execute(null);
            }
        }

        static void OnMaximumPropertyChanging(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns early when the callback is raised for an object that is not this control
            // type.
            var wizard = bindable as WizardNumericUpDown;
            if (wizard == null) return;
            
            var currentValue = wizard.Value;
            var minValue = wizard.Minimum;
            var maxValue = wizard.Maximum;
        }
        #endregion
    }
}
