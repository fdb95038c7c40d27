/*
 * Shows a labelled Picker and keeps its selection in step with a string Text. Setting ItemsSource
 * or Text selects the item equal to Text, or nothing if none matches. Picking an item writes its
 * ToString() back into Text, which is two-way, so the view model sees the choice. The picker's own
 * Title displays Placeholder as its prompt, and HasError recolours the frame border.
 */
using System.Collections;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A wizard choice: Title above a picker over ItemsSource; Text is the chosen item (two-way),
    /// Placeholder shows while nothing is chosen, and HasError marks the field red.
    /// </summary>
    public class WizardPopupPicker : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(WizardPopupPicker), string.Empty);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(WizardPopupPicker), null,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardPopupPicker)bindable).ShowItems());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WizardPopupPicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardPopupPicker)bindable).ShowText());
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(WizardPopupPicker), string.Empty);
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(WizardPopupPicker), false,
            propertyChanged: (bindable, oldValue, newValue) => ((WizardPopupPicker)bindable)._frame.BorderColor = WizardInput.BorderColor((bool)newValue));

        private readonly Picker _picker = new Picker();
        private readonly Frame _frame;

        public WizardPopupPicker()
        {
            var title = new Label { FontSize = 14, TextColor = Color.Black };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            _picker.SetBinding(Picker.TitleProperty, new Binding(nameof(Placeholder), source: this));
            _picker.SelectedIndexChanged += (sender, e) =>
            {
                // Only a real selection updates Text. When the index drops to -1 because nothing
                // matches or the list is empty, Text keeps its value, so a Text that is missing
                // from the list is not erased.
                if (_picker.SelectedItem != null)
                {
                    Text = _picker.SelectedItem.ToString();
                }
            };
            _frame = WizardInput.Frame(_picker);
            Content = new StackLayout { Spacing = 5, Children = { title, _frame } };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        private void ShowItems()
        {
            // ShowText runs next so that a Text set before the list arrived gets selected once the
            // list is in place.
            _picker.ItemsSource = ItemsSource;
            ShowText();
        }

        private void ShowText()
        {
            // A list filled after it was handed over (it sends no change notice) is read again.
            if (_picker.Items.Count != (ItemsSource?.Count ?? 0))
            {
                // The list is cleared first because assigning the same list object again would not
                // count as a change.
                _picker.ItemsSource = null;
                _picker.ItemsSource = ItemsSource;
            }
            // Example: with items A, B and C, Text B selects index 1, while Text X or a null list
            // gives -1 and clears the selection. Setting the index it already has raises no change
            // event, so this does not loop back into Text.
            _picker.SelectedIndex = ItemsSource?.IndexOf(Text) ?? -1;
        }
    }
}
