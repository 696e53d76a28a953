using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace Bobcat.Installer.Windows
{
  /// <summary>
  /// The splash shown while the install runs: the picture beside the installer, titled with the
  /// product.
  /// </summary>
  public class InstallationWindow : Window
  {
    public InstallationWindow(string imagePath, string product)
    {
      Title = $"Installing {product}";
      SizeToContent = SizeToContent.WidthAndHeight;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      WindowStyle = WindowStyle.None;
      ResizeMode = ResizeMode.NoResize;
      Content = new Image { Source = new BitmapImage(new Uri(imagePath)) };
    }
  }
}
