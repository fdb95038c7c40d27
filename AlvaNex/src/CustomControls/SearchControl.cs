/*
 * Wraps an Entry and a clear Button in a horizontal stack and binds the entry's text, placeholder,
 * colours and font to this control's properties, so callers configure and bind only the
 * SearchControl. Text is two-way at both ends: typing flows from the entry into Text and on to the
 * bound view model, and setting Text, including from the clear button, flows back into the entry.
 * Every text change and every EnableClearButton change re-evaluates whether the clear button is
 * shown. Pressing the keyboard's search key raises Completed, which runs OnCompleteCommand.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A search box: Text is two-way, Completed runs OnCompleteCommand, the optional clear button
    /// empties the text, and IsFocus (or OnStartFocus when shown) focuses the entry.
    /// </summary>
    public class SearchControl : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SearchControl), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty SearchPlaceHolderProperty = BindableProperty.Create(nameof(SearchPlaceHolder), typeof(string), typeof(SearchControl), string.Empty);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(SearchControl), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SearchControl), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SearchControl));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SearchControl), 14d);
        public static readonly BindableProperty EnableClearButtonProperty = BindableProperty.Create(nameof(EnableClearButton), typeof(bool), typeof(SearchControl), false,
            propertyChanged: (bindable, oldValue, newValue) => ((SearchControl)bindable).UpdateClearButton());
        public static readonly BindableProperty OnCompleteCommandProperty = BindableProperty.Create(nameof(OnCompleteCommand), typeof(ICommand), typeof(SearchControl));
        public static readonly BindableProperty OnStartFocusProperty = BindableProperty.Create(nameof(OnStartFocus), typeof(bool), typeof(SearchControl), false);
        /// <summary>
        /// The callback fires only when the value actually changes, so IsFocus must go back to
        /// false before setting it to true can focus the entry again. Setting it to false does not
        /// unfocus the entry.
        /// </summary>
        public static readonly BindableProperty IsFocusProperty = BindableProperty.Create(nameof(IsFocus), typeof(bool), typeof(SearchControl), false,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if ((bool)newValue)
                {
                    ((SearchControl)bindable)._entry.Focus();
                }
            });

        private readonly Entry _entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, ReturnType = ReturnType.Search };
        /// <summary>
        /// The button starts hidden and only UpdateClearButton shows it. Its text colour follows
        /// TextColor.
        /// </summary>
        private readonly Button _clearButton = new Button { Text = "\u2715", BackgroundColor = Color.Transparent, WidthRequest = 40, IsVisible = false };

        public SearchControl()
        {
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(SearchPlaceHolder), source: this));
            _entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
            _entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _entry.SetBinding(Entry.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            _entry.SetBinding(Entry.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            _clearButton.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _entry.Completed += (sender, e) =>
            {
                // A missing command, or one whose CanExecute returns false, is skipped. The
                // command is always called with a null parameter.
                if (OnCompleteCommand?.CanExecute(null) == true)
                {
                    OnCompleteCommand.Execute(null);
                }
            };
            // Runs after every keystroke and also after Text is set from outside, since both
            // change the entry's text.
            _entry.TextChanged += (sender, e) => UpdateClearButton();
            // Emptying Text reaches the entry through the two-way binding, and the entry's
            // TextChanged then hides this button again.
            _clearButton.Clicked += (sender, e) => Text = string.Empty;
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Children = { _entry, _clearButton } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string SearchPlaceHolder
        {
            get => (string)GetValue(SearchPlaceHolderProperty);
            set => SetValue(SearchPlaceHolderProperty, value);
        }

        public Color PlaceholderColor
        {
            get => (Color)GetValue(PlaceholderColorProperty);
            set => SetValue(PlaceholderColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public bool EnableClearButton
        {
            get => (bool)GetValue(EnableClearButtonProperty);
            set => SetValue(EnableClearButtonProperty, value);
        }

        public ICommand OnCompleteCommand
        {
            get => (ICommand)GetValue(OnCompleteCommandProperty);
            set => SetValue(OnCompleteCommandProperty, value);
        }

        public bool OnStartFocus
        {
            get => (bool)GetValue(OnStartFocusProperty);
            set => SetValue(OnStartFocusProperty, value);
        }

        public bool IsFocus
        {
            get => (bool)GetValue(IsFocusProperty);
            set => SetValue(IsFocusProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Runs each time the control is given a parent, so OnStartFocus focuses the entry
            // again on every re-attach. Nothing happens when the control is removed, because
            // Parent is then null.
            if (Parent != null && OnStartFocus)
            {
                // Focus is queued on the main thread instead of being called here, so it runs
                // after the current parent-setting work rather than in the middle of it.
                Device.BeginInvokeOnMainThread(() => _entry.Focus());
            }
        }

        private void UpdateClearButton()
        {
            // Example: with EnableClearButton true, Text "ab" shows the button, while null or
            // empty text hides it. With EnableClearButton false the button stays hidden whatever
            // the text.
            _clearButton.IsVisible = EnableClearButton && !string.IsNullOrEmpty(Text);
        }
    }
}
