/*
 * Shows installer windows on their own threads so the caller keeps running. The splash window gets
 * the first image found beside the executing assembly and the product name from the config file
 * there. The error window gets the installation check's state.
 */
using Bobcat.Installer.Windows;
using Bobcat.Installer.States;
using Bobcat.Shared.Models;
using Bobcat.Shared;
using System.IO;
using System.Reflection;
using System.Linq;
using System;
using System.Windows;
using System.Threading;


namespace Bobcat.Installer
{
  public static class Installation
  {
    public static void ShowInstallationWindow()
    {
      var images = ImageHelper.GetImageFilePaths(_currentDir);
      // With no image beside the assembly, no splash window is shown.
      if (images.Any())
      {
        _StartThread(() =>
        {
          var window = new InstallationWindow(images.First(), _Config.Product);
          window.Show();
          new System.Windows.Application().Run(window);
        });
      }
    }

    public static void ShowErrorWindow(CheckInstallationState state)
    {
      // Run keeps the thread, and so the process, alive until the window is closed.
      _StartThread(() =>
      {
        var window = new ErrorWindow(state);
        window.Show();
        new System.Windows.Application().Run(window);
      });
    }

    static void _StartThread(Action action)
    {
      var thread = new Thread(action.Invoke);
      // WPF windows must be created on a single-threaded apartment thread.
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
    }

    static string _currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    static string _ConfigFilePath => Path.Combine(_currentDir, Constants.Config);
    /// <summary>
    /// The config file is parsed again on every access; nothing is cached.
    /// </summary>
    static Config _Config => Config.FromJsonFile(_ConfigFilePath);
  }
}
