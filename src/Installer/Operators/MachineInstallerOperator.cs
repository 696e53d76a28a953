using Bobcat.Installer.Layouts;
using Bobcat.Installer.Operations;
using Bobcat.Installer.States;
using Bobcat.Shared.Info;
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Operators;
using System.Collections.Generic;


namespace Bobcat.Installer.Operators
{
  /// <summary>
  /// Runs the machine-wide install steps in order; each step relies on files or folders made by the
  /// ones before it.
  /// </summary>
  public class MachineInstallerOperator : Operator<MachineInstallerState, Operation<MachineInstallerState>>
  {
    private readonly Operation<MachineInstallerState>[] _operations =
    {
      new InitializeOperation<MachineInstallerState>(),  // Ensure they have the correct files
      new CreateDirectoriesOperation<MachineInstallerState>(),  // Prepare directories for files
      new CopyPackageFilesOperation<MachineInstallerState>(),  // Copy installation file(s) from install folder
      new Bobcat.Installer.Operations.ExtractNupkgOperation<MachineInstallerState>(),  // Extract the package into the app version folder
      new CopyExeFilesOperation<MachineInstallerState>(),  // Copy executable files
      new CopyConfigFileOperation<MachineInstallerState>(),  // Copy the config file over
      new AddUninstallRegistryOperation<MachineInstallerState>(),  // Add uninstall registry entries
      new InstallServiceOperation(),  // Install service
      new StartServiceOperation(),  // Start service
      new Bobcat.Installer.Operations.BobcatAwareOperation<MachineInstallerState>(),  // Bobcat knows about install
      new LaunchApplicationOperation<MachineInstallerState>() //launch it now so user can see the app right away
    };

    private IInstallerLayout _layout = new MachineInstallerLayout();
    private FileLogger _fileLogger;

    public MachineInstallerOperator()
    {
      // Company and product come from the temp config shipped beside the installer, since the
      // installed config is not copied until later.
      var config = _GetConfig(_layout.GetTempConfigFilePath());
      var company = config.Company;
      var product = config.Product;
      // Logs go to both the local and the system path, and every handler below writes to both.
      _fileLogger = new FileLogger(_layout.GetLocalLogFilePath(company, product), _layout.GetSystemLogFilePath(company, product));
    }

    protected override IEnumerable<Operation<MachineInstallerState>> Operations
    {
      get
      {
        return _operations;
      }
    }

    protected override FileLogger FileLogger
    {
      get
      {
        return _fileLogger;
      }
    }

    protected override MachineInstallerState _CreateInitialState()
    {
      return new MachineInstallerState(_layout);
    }

    protected override void _HandleInfo(OperationInfo info)
    {
      FileLogger.All(info);
    }

    protected override void _HandleValidationFailure(ValidationFailureOperationInfo info)
    {
      FileLogger.All(info);
    }

    protected override void _HandleException(ExceptionOperationInfo info)
    {
      FileLogger.All(info);
    }

    protected static Config _GetConfig(string filePath)
    {
      return Config.FromJsonFile(filePath);
    }
  }
}
