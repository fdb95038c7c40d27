// Stand-in for Xamarin.Essentials.Interfaces (the phone's part): injectable faces of the Essentials stand-in.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials.Interfaces
{
    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public interface IMainThread
    {
        Task InvokeOnMainThreadAsync(Func<Task> funcTask);
    }

    public interface IFileSystem
    {
        string CacheDirectory { get; }
    }
}

namespace Xamarin.Essentials.Implementation
{
    using Xamarin.Essentials.Interfaces;

    public class ConnectivityImplementation : IConnectivity
    {
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;
    }

    public class MainThreadImplementation : IMainThread
    {
        public Task InvokeOnMainThreadAsync(Func<Task> funcTask) => MainThread.InvokeOnMainThreadAsync(funcTask);
    }

    public class FileSystemImplementation : IFileSystem
    {
        public string CacheDirectory => FileSystem.CacheDirectory;
    }
}
