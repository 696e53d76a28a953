using System.Linq;
using System.Reflection;
using Bobcat.Shared.PinnedLocations.Operators;
using Bobcat.Shared.Shortcuts.Operators;

[assembly: AssemblyMetadata("BobcatAware", "BobcatAware")]

namespace Bobcat.Examples.AwareApp
{
    /// <summary>
    /// The host's part of a Bobcat aware app: the installer starts it with "install", the updater
    /// with "update"; started with nothing, it is the app itself.
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            switch (args.FirstOrDefault())
            {
                case "install":
                    new ShortcutCreateOperator().Operate();
                    break;
                case "update":
                    new ShortcutUpdateOperator().Operate();
                    new UpdatePinnedLocationsOperator().Operate();
                    break;
            }
        }
    }
}
