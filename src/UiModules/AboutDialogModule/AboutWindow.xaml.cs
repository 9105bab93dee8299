/*
 * Code-behind for the about window. Pressing the left button on the drag grid moves the window;
 * the check is there because DragMove needs the left button to be down.
 */
using System.Windows;
using System.Windows.Input;

namespace NorreZo.UiModules.AboutDialogModule
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void DragableGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
