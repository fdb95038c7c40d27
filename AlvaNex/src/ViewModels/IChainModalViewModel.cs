using System.Threading.Tasks;

namespace AlvaNex.ViewModels
{
    /// <summary>
    /// A page of a modal wizard chain; CloseAsync closes the chain from that page.
    /// </summary>
    public interface IChainModalViewModel
    {
        Task CloseAsync();
    }
}
