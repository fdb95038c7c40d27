namespace AlvaNex.ViewModels.Gateway
{
    /// <summary>
    /// The connection page shown while a chosen gateway connects.
    /// </summary>
    public interface IGatewaySubPageViewModel
    {
    }
}
