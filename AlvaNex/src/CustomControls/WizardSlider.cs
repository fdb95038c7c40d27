/*
 * Builds a labelled slider whose bounds and position follow this control's Minimum, Maximum and
 * Value. When the user moves the slider, a step-snapped number is written back into Value. Any
 * change to those three properties runs UpdateSlider, which pushes the values into the inner
 * slider while _updating is set. That flag makes the slider's ValueChanged ignore those pushes, so
 * they are not snapped and written back. The Value label shows at most two decimals.
 */
using System;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A wizard number: Title and Subtitle (the unit) beside the value, and a slider from Minimum
    /// to Maximum that moves Value (two-way) in StepValue steps.
    /// </summary>
    public class WizardSlider : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(WizardSlider), string.Empty);
        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(WizardSlider), string.Empty);
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(WizardSlider), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardSlider)bindable).UpdateSlider());
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(WizardSlider), 1d,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardSlider)bindable).UpdateSlider());
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(double), typeof(WizardSlider), 1d);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(WizardSlider), 0d, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardSlider)bindable).UpdateSlider());

        private readonly Slider _slider = new Slider();
        /// <summary>
        /// True only inside UpdateSlider. It marks slider changes made by this control rather than
        /// by the user.
        /// </summary>
        private bool _updating;

        public WizardSlider()
        {
            var title = new Label { FontSize = 14, TextColor = Color.Black, HorizontalOptions = LayoutOptions.StartAndExpand };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var subtitle = new Label { FontSize = 12, TextColor = Color.Gray };
            subtitle.SetBinding(Label.TextProperty, new Binding(nameof(Subtitle), source: this));
            var value = new Label { FontSize = 14, TextColor = Color.Black };
            value.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this, stringFormat: "{0:0.##}"));
            _slider.ValueChanged += (sender, e) =>
            {
                if (!_updating)
                {
                    var step = StepValue > 0 ? StepValue : 1;
                    // Snaps to the nearest step, then rounds to 10 decimals to drop floating-point
                    // noise. With step 0.1, 0.68 gives 7 steps, which computes as
                    // 0.7000000000000001 and is stored as 0.7. Midpoints round to even, so with
                    // step 0.5, 1.25 becomes 1.0. A zero or negative step is treated as 1.
                    Value = Math.Round(Math.Round(e.NewValue / step) * step, 10);
                }
            };
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.StartAndExpand, Children = { title, subtitle } }, value } },
                    _slider
                }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Subtitle
        {
            get => (string)GetValue(SubtitleProperty);
            set => SetValue(SubtitleProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double StepValue
        {
            get => (double)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// The slider takes the range only while it is valid (Minimum below Maximum), setting the
        /// bounds in an order the slider accepts.
        /// </summary>
        private void UpdateSlider()
        {
            _updating = true;
            // When Minimum is not below Maximum, the slider keeps its old bounds, but Value is
            // still pushed below.
            if (Minimum < Maximum)
            {
                // The slider rejects a minimum at or above its current maximum. Example: moving
                // the bounds from 0–1 to 5–10 must raise the maximum to 10 before the minimum can
                // become 5, while every other move sets the minimum first.
                if (Minimum >= _slider.Maximum)
                {
                    _slider.Maximum = Maximum;
                    _slider.Minimum = Minimum;
                }
                else
                {
                    _slider.Minimum = Minimum;
                    _slider.Maximum = Maximum;
                }
            }

            // Set after the bounds so the value is placed within the new range. The slider may
            // clamp it, but because _updating is still set, the clamped value does not reach
            // Value.
            _slider.Value = Value;
            _updating = false;
        }
    }
}
