using AlvaNex.CustomControls;

namespace AlvaNex.ViewModels
{
    /// <summary>
    /// The home screen's popups, as the start-up update flow shows them.
    /// </summary>
    public interface IHomePageViewModel
    {
        DialogAlert DialogAlert { get; set; }

        DialogAlertSingle DialogAlertSingle { get; set; }
    }
}
