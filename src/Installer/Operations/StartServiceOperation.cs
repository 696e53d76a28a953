/*
 * Starts the registered service through sc.exe, using the same sanitized name as the create step
 * so both address the same service; a non-zero exit from sc.exe throws.
 */
using Bobcat.Installer.States;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Starts the service that InstallServiceOperation registered.
  /// </summary>
  public class StartServiceOperation : Operation<MachineInstallerState>
  {
    public override MachineInstallerState Consume(MachineInstallerState state)
    {
      InstallServiceOperation.RunServiceControl($"start {ServiceHelper.GetSanitizedName(state.GetProduct())}");
      return state;
    }

    public override string GetMessage(MachineInstallerState state)
    {
      return $"Starting the service {ServiceHelper.GetSanitizedName(state.GetProduct())}";
    }
  }
}
