/*
 * Button with square corners, a resource-backed default background colour, and its own Pressed and
 * Released events. These events are raised only when other code calls OnPressed or OnReleased.
 */
using System;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    public sealed class CustomEventButton : Button
    {
        #region Properties
        /// <summary>
        /// The default comes from the application resource "Cerulean" when the type is first
        /// initialised, so that key must already exist in Application.Current.Resources.
        /// </summary>
        static readonly BindableProperty DefaultBackgroundColorProperty = BindableProperty.Create(
           nameof(DefaultBackgroundColor),
           typeof(Color),
           typeof(CustomEventButton),
           defaultValue: (Color)Application.Current.Resources["Cerulean"],
           BindingMode.TwoWay,
           null,
           null,
           null,
           null,
           null);
        public Color DefaultBackgroundColor
        {
            get => (Color)GetValue(DefaultBackgroundColorProperty);
            set => SetValue(DefaultBackgroundColorProperty, value);
        }
        #endregion
        #region Events
        /// <summary>
        /// These events are separate from the base Button's press events and are raised only by the
        /// methods below.
        /// </summary>
        public event EventHandler Pressed;
        public event EventHandler Released;
        #endregion
        public CustomEventButton()
        {
            CornerRadius = 0;
        }

        #region Methods
        public void OnPressed()
        {
            Pressed?.Invoke(this, EventArgs.Empty);
        }

        public void OnReleased()
        {
            Released?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
