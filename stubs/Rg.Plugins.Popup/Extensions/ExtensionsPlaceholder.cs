// Stand-in for Rg.Plugins.Popup: the app imports this namespace but uses none of its members.
namespace Rg.Plugins.Popup.Extensions
{
    public static class ExtensionsPlaceholder
    {
    }
}
