/*
 * Makes a Button act as one radio option. Its Clicked handler checks it and, when its parent is a
 * CustomRadioButtonGroupView, unchecks every other radio option in that parent, then runs
 * ClickCommand with CommandParameter. IsChecked and CircleColor both redraw the mark through
 * UpdateMark, so the border follows whichever of them changes.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A radio option: a click checks it (and unchecks the others of its group) and runs
    /// ClickCommand with CommandParameter. CircleColor is the colour of its mark.
    /// </summary>
    public class CustomRadioButton : Button
    {
        /// <summary>
        /// Binds two-way by default, so a click's change of IsChecked flows back to a bound view
        /// model.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CustomRadioButton), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomRadioButton)bindable).UpdateMark());
        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(CustomRadioButton));
        public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(CustomRadioButton), Color.Gray,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomRadioButton)bindable).UpdateMark());

        public CustomRadioButton()
        {
            Clicked += (sender, e) =>
            {
                // Outside a group view the sequence is empty, so only this button changes.
                foreach (var other in (Parent as CustomRadioButtonGroupView)?.Children.OfType<CustomRadioButton>() ?? Enumerable.Empty<CustomRadioButton>())
                {
                    other.IsChecked = other == this;
                }

                // Needed when the parent is not a group view, because then the loop above never
                // reached this button.
                IsChecked = true;
                ClickCommand?.Execute(CommandParameter);
            };
            // Draws the initial transparent border, since IsChecked starts at its default of false
            // and the property-changed callbacks do not run for a default value.
            UpdateMark();
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        public Color CircleColor
        {
            get => (Color)GetValue(CircleColorProperty);
            set => SetValue(CircleColorProperty, value);
        }

        private void UpdateMark()
        {
            // The width is 2 in both states and only the colour switches, so checking never
            // changes the button's size.
            BorderWidth = 2;
            BorderColor = IsChecked ? CircleColor : Color.Transparent;
        }
    }

    /// <summary>
    /// Holds radio options of which one is checked at a time.
    /// </summary>
    public class CustomRadioButtonGroupView : StackLayout
    {
    }
}
