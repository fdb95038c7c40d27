using Xamarin.Forms;

namespace AlvaNex.Controls
{
    /// <summary>
    /// A numeric field with the unit its value is in (e.g. "m"), shown as the placeholder while
    /// the field is empty.
    /// </summary>
    public class DecimalUnitEntry : Entry
    {
        public static readonly BindableProperty UnitProperty = BindableProperty.Create(nameof(Unit), typeof(string), typeof(DecimalUnitEntry), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((DecimalUnitEntry)bindable).Placeholder = (string)newValue);

        public DecimalUnitEntry()
        {
            Keyboard = Keyboard.Numeric;
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }
    }
}
