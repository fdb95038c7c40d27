/*
 * Defines a Xamarin.Forms Entry subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    public class WizardEntry : Entry
    {
        /// <summary>
        /// Takes no arguments and only runs the base Entry constructor.
        /// </summary>
        public WizardEntry()
        {
        }
    }
}
