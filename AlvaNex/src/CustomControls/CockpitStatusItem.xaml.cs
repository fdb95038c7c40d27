/*
 * Shows a parameter as a name label and a value label inside a Grid. The name label is bound in
 * code to ParameterName and formatted with a trailing colon. The value label is set directly
 * whenever ParameterValue or ParameterUnit changes. Both value and unit changes run the same
 * method, which joins the two strings. Because the callbacks fire only on change, the value label
 * keeps its XAML text until one of those properties is set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitStatusItem : Grid
    {
        #region Properties
        public static readonly BindableProperty ParameterNameProperty = BindableProperty.Create(
            nameof(ParameterName),
            typeof(string),
            typeof(CockpitStatusItem),
            string.Empty,
            BindingMode.OneWay,
            null,
            null,
            null,
            null,
            null);
        public string ParameterName
        {
            get => (string)GetValue(ParameterNameProperty);
            set => SetValue(ParameterNameProperty, value);
        }

        public static readonly BindableProperty ParameterValueProperty = BindableProperty.Create(
            nameof(ParameterValue),
            typeof(string),
            typeof(CockpitStatusItem),
            string.Empty,
            BindingMode.OneWay,
            null,
            (bindableObject, oldValue, newValue) => ((CockpitStatusItem)bindableObject).SetValue(),
            null,
            null,
            null);
        public string ParameterValue
        {
            get => (string)GetValue(ParameterValueProperty);
            set => SetValue(ParameterValueProperty, value);
        }
        public static readonly BindableProperty ParameterUnitProperty = BindableProperty.Create(
          nameof(ParameterUnit),
          typeof(string),
          typeof(CockpitStatusItem),
          string.Empty,
          BindingMode.OneWay,
          null,
          (bindableObject, oldValue, newValue) => ((CockpitStatusItem)bindableObject).SetValue(),
          null,
          null,
          null);

        public string ParameterUnit
        {
            get => (string)GetValue(ParameterUnitProperty);
            set => SetValue(ParameterUnitProperty, value);
        }

        #endregion
        public CockpitStatusItem()
        {
            InitializeComponent();

            // Using this as the binding source makes the name follow ParameterName whatever the
            // BindingContext is. For example, "Speed" shows as "Speed:".
            _labelName.SetBinding(Label.TextProperty, new Binding(nameof(ParameterName), stringFormat: "{0}:", source: this));
        }

        #region Methods
        /// <summary>
        /// Joins value and unit with a space and trims the result. For example, "12" and "" give
        /// "12" instead of "12 ", and "" with "km/h" gives "km/h".
        /// </summary>
        void SetValue()
        {
            string name = $"{ParameterValue} {ParameterUnit}";
            _labelValue.Text = name.Trim();
        }
        #endregion
    }
}
