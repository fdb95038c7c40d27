// Stand-in for Xamarin.CommunityToolkit: the app imports this namespace but uses none of its members.
namespace Xamarin.CommunityToolkit.Extensions
{
    public static class ExtensionsPlaceholder
    {
    }
}
