// Host: the console program. Usage: Host [--prefs PATH] < commands
// PlayerPrefs live in PATH (else $ONELINE_PREFS, else prefs.json beside the program).
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public const string PrefsVariable = "ONELINE_PREFS";

        public static int Main(string[] args)
        {
            string prefs = null;
            // Only --prefs followed by a path is accepted; anything else, or --prefs as the last
            // argument, prints the usage and exits with 2.
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length)
                {
                    prefs = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--prefs PATH] < commands");
                    return 2;
                }
            }

            // An empty path counts as none, so an empty --prefs or an empty ONELINE_PREFS falls
            // through to prefs.json in the program's directory.
            if (string.IsNullOrEmpty(prefs))
            {
                prefs = Environment.GetEnvironmentVariable(PrefsVariable);
            }
            if (string.IsNullOrEmpty(prefs))
            {
                prefs = Path.Combine(AppContext.BaseDirectory, "prefs.json");
            }

            // Commands are read from standard input until it ends, and the exit code is then 0.
            GameHost.Run(Console.In, Console.Out, prefs);
            return 0;
        }
    }
}
