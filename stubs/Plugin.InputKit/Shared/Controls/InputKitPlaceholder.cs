// Stand-in for Plugin.InputKit: the XAML declares this namespace's prefix but uses none of its controls.
namespace Plugin.InputKit.Shared.Controls
{
    public static class InputKitPlaceholder
    {
    }
}
