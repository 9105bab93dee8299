using System;
using System.Windows;

namespace NorreZo.Utils.Logging
{
    static class Logger
    {
        /// <summary>
        /// Shows the exception modally over the main window and returns only after the user closes
        /// it.
        /// </summary>
        internal static void Log(Exception exception)
        {
            var model = new LogWindowModel(exception);
            var vm = new LogWindowViewModel(model);
            var window = new LogWindow
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = vm
                };
            window.ShowDialog();
        }
    }
}
