/*
 * Code-behind for the main window's own title bar, where a drag area moves the window and three
 * buttons minimize it, toggle maximize and close it.
 */
using System.Windows;
using System.Windows.Input;

namespace NorreZo
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow
  {
    public MainWindow()
    {
      InitializeComponent();
      // Caps the height at what a maximized window on the primary screen gets.
      MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
    }

    private void DragableGridMouseDown(object sender, MouseButtonEventArgs e)
    {
      // DragMove throws unless the left button is down, hence the check.
      if (e.LeftButton == MouseButtonState.Pressed)
        DragMove();
    }

    private void MinimizeButton_Click(object sender, RoutedEventArgs e)
    {
      WindowState = WindowState.Minimized;
    }

    private void MaximizeButton_Click(object sender, RoutedEventArgs e)
    {
      if (WindowState == WindowState.Maximized)
        WindowState = WindowState.Normal;
      else
        WindowState = WindowState.Maximized;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
