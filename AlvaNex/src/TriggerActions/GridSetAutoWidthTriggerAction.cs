/*
 * Makes a Grid square by setting its requested width to its current height, and skips null grids
 * and heights that are not positive, as they are before layout.
 */
using Xamarin.Forms;

namespace AlvaNex.TriggerActions
{
    public class GridSetAutoWidthTriggerAction : TriggerAction<Grid>
    {
        protected override void Invoke(Grid sender)
        {
            if (sender != null && sender.Height > 0)
            {
                sender.WidthRequest = sender.Height;
            }
        }
    }
}
