using System;
using System.Windows;

namespace NorreZo.Utils.Logging
{
    static class Logger
    {
        /// <summary>
        /// Shows the exception modally over the main window and returns only after the user closes
        /// it. A call from another thread, such as the thumbnail worker, is run on the UI thread,
        /// which owns the main window.
        /// </summary>
        internal static void Log(Exception exception)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action(() => Log(exception)));
                return;
            }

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
