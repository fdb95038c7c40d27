namespace AlvaNex.ViewModels.Log.Dismessa
{
    public interface IDismessaLogPageViewModel
    {
        /// <summary>
        /// Shows the tab at the position: 0 all, 1 alarms, 2 warnings.
        /// </summary>
        void SelectionChanged(int NewPosition);
    }
}
