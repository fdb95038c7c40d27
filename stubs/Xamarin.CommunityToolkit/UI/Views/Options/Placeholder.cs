// Stand-in for Xamarin.CommunityToolkit: the app imports this namespace but uses none of its members.
namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    public static class OptionsPlaceholder
    {
    }
}
