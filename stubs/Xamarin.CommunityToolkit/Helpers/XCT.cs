// Stand-in for Xamarin.CommunityToolkit: XCT.Init keeps the toolkit linked; there is nothing to set up here.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
