// Stand-in for ReactiveUI.XamForms: the app imports this namespace but uses none of its members.
namespace ReactiveUI.XamForms
{
    public static class XamFormsPlaceholder
    {
    }
}
