/*
 * Code-behind for the save dialog window. Dragging the grid with the left button moves the window,
 * and the close button closes it; the saving itself lives in SaveDialogViewModel.
 */
using System.Windows;
using System.Windows.Input;

namespace NorreZo.UiModules.SaveDialogModule
{
    /// <summary>
    /// Interaction logic for SaveDialogWindow.xaml
    /// </summary>
    public partial class SaveDialogWindow
    {
        public SaveDialogWindow()
        {
            InitializeComponent();
        }

        private void DragableGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
