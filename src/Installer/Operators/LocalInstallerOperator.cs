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
  /// Runs the per-user install steps in order: the machine-wide ones less the service steps.
  /// </summary>
  public class LocalInstallerOperator : Operator<LocalInstallerState, Operation<LocalInstallerState>>
  {
    private readonly Operation<LocalInstallerState>[] _operations =
    {
      new InitializeOperation<LocalInstallerState>(),  // Ensure they have the correct files
      new CreateDirectoriesOperation<LocalInstallerState>(),  // Prepare directories for files
      new CopyPackageFilesOperation<LocalInstallerState>(),  // Copy installation file(s) from install folder
      new Bobcat.Installer.Operations.ExtractNupkgOperation<LocalInstallerState>(),  // Extract the package into the app version folder
      new CopyExeFilesOperation<LocalInstallerState>(),  // Copy executable files
      new CopyConfigFileOperation<LocalInstallerState>(),  // Copy the config file over
      new AddUninstallRegistryOperation<LocalInstallerState>(),  // Add uninstall registry entries
      new Bobcat.Installer.Operations.BobcatAwareOperation<LocalInstallerState>(),  // Bobcat knows about install
      new LaunchApplicationOperation<LocalInstallerState>() //launch it now so user can see the app right away
    };

    private IInstallerLayout _layout = new LocalInstallerLayout();
    private FileLogger _fileLogger;

    public LocalInstallerOperator()
    {
      // Company and product come from the temp config shipped beside the installer, since the
      // installed config is not copied until later.
      var config = _GetConfig(_layout.GetTempConfigFilePath());
      var company = config.Company;
      var product = config.Product;
      // Logs go to both the local and the system path, and every handler below writes to both.
      _fileLogger = new FileLogger(_layout.GetLocalLogFilePath(company, product), _layout.GetSystemLogFilePath(company, product));
    }

    protected override IEnumerable<Operation<LocalInstallerState>> Operations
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

    protected override LocalInstallerState _CreateInitialState()
    {
      return new LocalInstallerState(_layout);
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
