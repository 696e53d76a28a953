/*
 * Builds, in code, a window titled with the product, sized to its content and centered, holding
 * the install-folder message and a Close button that closes the window.
 */
using Bobcat.Installer.States;
using System.Windows;
using System.Windows.Controls;


namespace Bobcat.Installer.Windows
{
  /// <summary>
  /// Says that the product is already installed, and where.
  /// </summary>
  public class ErrorWindow : Window
  {
    public ErrorWindow(CheckInstallationState state)
    {
      Title = state.Product;
      SizeToContent = SizeToContent.WidthAndHeight;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      var close = new Button { Content = "Close", Margin = new Thickness(12), HorizontalAlignment = HorizontalAlignment.Right };
      close.Click += (sender, args) => Close();
      Content = new StackPanel
      {
        Children =
        {
          new TextBlock { Text = $"{state.Product} is already installed in {state.InstalledDirPath}.", Margin = new Thickness(12) },
          close
        }
      };
    }
  }
}
