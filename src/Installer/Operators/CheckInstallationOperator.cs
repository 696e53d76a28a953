/*
 * Runs one CheckInstallationOperation over a CheckInstallationState built on a
 * CheckInstallationLayout. Every info, validation failure and exception is written to the system
 * log only. The constructor reads the config from the layout's config path to name that log by
 * company and product, so the config is read before any operation runs.
 */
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
  public class CheckInstallationOperator : Operator<CheckInstallationState, Operation<CheckInstallationState>>
  {
    /// <summary>
    /// Static, so all instances share the same operation object.
    /// </summary>
    private static Operation<CheckInstallationState>[] _operations =
    {
      new CheckInstallationOperation()
    };

    private ICheckInstallationLayout _layout = new CheckInstallationLayout();

    private FileLogger _logger;

    public CheckInstallationOperator()
    {
      var config = _GetConfig(_layout.GetConfigFilePath());
      // The local log path is left empty because the handlers below only call System.
      _logger = new FileLogger(string.Empty, _layout.GetSystemLogFilePath(config.Company, config.Product));
    }

    protected override FileLogger FileLogger
    {
      get
      {
        return _logger;
      }
    }

    protected override IEnumerable<Operation<CheckInstallationState>> Operations
    {
      get
      {
        return _operations;
      }
    }

    protected override CheckInstallationState _CreateInitialState()
    {
      return new CheckInstallationState(_layout);
    }

    protected override void _HandleException(ExceptionOperationInfo info)
    {
      FileLogger.System(info);
    }

    protected override void _HandleInfo(OperationInfo info)
    {
      FileLogger.System(info);
    }

    protected override void _HandleValidationFailure(ValidationFailureOperationInfo info)
    {
      FileLogger.System(info);
    }

    protected static Config _GetConfig(string filePath)
    {
      return Config.FromJsonFile(filePath);
    }
  }
}
