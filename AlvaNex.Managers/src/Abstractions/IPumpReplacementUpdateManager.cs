using System.Threading.Tasks;

namespace AlvaNex.Managers.Abstractions
{
    public interface IPumpReplacementUpdateManager
    {
        /// <summary>
        /// True when every market was downloaded and the local pump replacement data replaced.
        /// </summary>
        Task<bool> Update();
    }
}
