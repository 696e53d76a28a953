/*
 * Installer step that alerts the aware executables in the install directory, using the verb
 * "install", through a blocking call, then passes the state on unchanged.
 */
using Bobcat.Installer.States;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;


namespace Bobcat.Installer.Operations
{
  public class BobcatAwareOperation<TState> : Shared.Operations.BobcatAwareOperation<TState> where TState : InstallerState
  {
    public override string GetVerb()
    {
      return "install";
    }

    public override TState Consume(TState state)
    {
      BobcatAware.AlertAwareExecutablesBlocking(state.GetInstallDirPath(), GetVerb());
      return state;
    }
  }
}
