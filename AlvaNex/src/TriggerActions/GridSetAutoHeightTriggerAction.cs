/*
 * Makes a Grid square by setting its requested height to its current width, and skips null grids
 * and widths that are not positive, as they are before layout.
 */
using Xamarin.Forms;

namespace AlvaNex.TriggerActions
{
    public class GridSetAutoHeightTriggerAction : TriggerAction<Grid>
    {
        protected override void Invoke(Grid sender)
        {
            if (sender != null && sender.Width > 0)
            {
                sender.HeightRequest = sender.Width;
            }
        }
    }
}
