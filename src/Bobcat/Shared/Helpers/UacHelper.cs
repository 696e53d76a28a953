/*
 * Reports whether the current Windows identity is in the Administrators role; under UAC a
 * non-elevated token is not, so this means elevated.
 */
using System.Security.Principal;

namespace Bobcat.Shared.Helpers
{
    internal static class UacHelper
    {
        public static bool IsProcessElevated
        {
            get
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }
    }
}
