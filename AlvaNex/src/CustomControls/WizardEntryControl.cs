/*
 * Builds the wizard's bordered input fields. Both controls wrap an inner text view in a frame from
 * WizardInput and bind its text two-way to their own Text. The single-line control checks the
 * length itself whenever Text or MaximumTextLength changes and writes the result to IsError. The
 * multi-line control passes the limit to the editor's MaxLength and only displays IsError as it is
 * set from outside. In both controls, a change to IsError recolours the frame border.
 */
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A wizard text field: two-way Text, and IsError (told back to the view model, red border) while the text is
    /// longer than MaximumTextLength (32, the control unit's text length, unless set).
    /// </summary>
    public class WizardEntryControl : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WizardEntryControl), string.Empty, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardEntryControl)bindable).CheckLength());
        public static readonly BindableProperty MaximumTextLengthProperty = BindableProperty.Create(nameof(MaximumTextLength), typeof(int), typeof(WizardEntryControl), 32,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardEntryControl)bindable).CheckLength());
        /// <summary>
        /// Two-way so the result of CheckLength also reaches the bound view model. A value written
        /// from outside lasts only until the next change to Text or to the limit.
        /// </summary>
        public static readonly BindableProperty IsErrorProperty = BindableProperty.Create(nameof(IsError), typeof(bool), typeof(WizardEntryControl), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardEntryControl)bindable)._frame.BorderColor = WizardInput.BorderColor((bool)newValue));

        private readonly Frame _frame;

        public WizardEntryControl()
        {
            var entry = new WizardEntry();
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // The frame is kept in a field so an IsError change can recolour its border later.
            Content = _frame = WizardInput.Frame(entry);
        }

        /// <summary>
        /// Example: with the default limit of 32, a 33-character text sets IsError, 32 characters
        /// clear it, and a null text counts as length 0. The text itself is left as typed.
        /// </summary>
        private void CheckLength() => IsError = (Text?.Length ?? 0) > MaximumTextLength;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MaximumTextLength
        {
            get => (int)GetValue(MaximumTextLengthProperty);
            set => SetValue(MaximumTextLengthProperty, value);
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }
    }

    /// <summary>
    /// A wizard multi-line text field: two-way Text, a length limit, and a red border while IsError
    /// is set.
    /// </summary>
    public class WizardEditorControl : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WizardEditorControl), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty MaximumTextLengthProperty = BindableProperty.Create(nameof(MaximumTextLength), typeof(int), typeof(WizardEditorControl), int.MaxValue);
        public static readonly BindableProperty IsErrorProperty = BindableProperty.Create(nameof(IsError), typeof(bool), typeof(WizardEditorControl), false,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardEditorControl)bindable)._frame.BorderColor = WizardInput.BorderColor((bool)newValue));

        private readonly Frame _frame;

        public WizardEditorControl()
        {
            var editor = new CustomEditor { HeightRequest = 100 };
            editor.SetBinding(Editor.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // The editor itself stops input beyond this length. The default of int.MaxValue leaves
            // it effectively unbounded.
            editor.SetBinding(InputView.MaxLengthProperty, new Binding(nameof(MaximumTextLength), source: this));
            Content = _frame = WizardInput.Frame(editor);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MaximumTextLength
        {
            get => (int)GetValue(MaximumTextLengthProperty);
            set => SetValue(MaximumTextLengthProperty, value);
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }
    }

    /// <summary>
    /// Shared look for the wizard inputs: one frame style and one pair of border colours, so the
    /// wizard fields all look the same.
    /// </summary>
    internal static class WizardInput
    {
        /// <summary>
        /// Returns the error colour when isError is true and the normal border colour otherwise.
        /// The normal colour is also the one Frame starts with.
        /// </summary>
        internal static Color BorderColor(bool isError) => Color.FromHex(isError ? "#C41212" : "#EBEBEB");

        internal static Frame Frame(View input) =>
            new Frame { Padding = new Thickness(10, 0), CornerRadius = 0, HasShadow = false, BackgroundColor = Color.White, BorderColor = BorderColor(false), Content = input };
    }
}
