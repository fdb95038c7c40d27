// Stand-in for the phone (Android/iOS host): starts the app and prints what it shows until Enter is pressed.
using System;
using System.IO;
using System.Threading;

namespace AlvaNex.Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Arg(string name, string fallback)
            {
                var i = Array.IndexOf(args, name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
            }

            var dataFolder = Arg("--data", Path.Combine(Directory.GetCurrentDirectory(), ".appdata"));
            var host = PhoneHost.Start(dataFolder, Arg("--region", "de-CH"), Arg("--base-url", Environment.GetEnvironmentVariable("ALVANEX_BASE_URL")));
            host.OnMain(host.PrintScreenChanges).Wait();
            var seconds = int.Parse(Arg("--seconds", "0"));
            if (seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            else
            {
                Console.ReadLine();
            }
            // The exit code is 1 when any exception reached the main queue's error handler during
            // the run.
            return host.Errors.Count == 0 ? 0 : 1;
        }
    }
}
