namespace AlvaNex.Services
{
    public interface ICrossMultilingualService
    {
        void SetCurrentLanguage(string language);
    }
}
