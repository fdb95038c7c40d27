using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// A request needed the internet while the phone had no connection.
    /// </summary>
    public class NoInternetConnectivityException : Exception
    {
        public NoInternetConnectivityException() : base("No internet connectivity.") { }

        public NoInternetConnectivityException(string message) : base(message) { }
    }
}
