/*
 * Entry subclass that adds no members and keeps the base behaviour.
 */
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
           
        }
    }
}
