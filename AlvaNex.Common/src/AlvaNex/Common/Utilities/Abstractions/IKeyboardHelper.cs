namespace AlvaNex.Common.Utilities.Abstractions
{
    /// <summary>
    /// Implemented by the platform, which owns the soft keyboard.
    /// </summary>
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
