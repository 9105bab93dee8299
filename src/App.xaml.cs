using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using NorreZo.Domain;
using NorreZo.Utils.Logging;

namespace NorreZo
{
    public partial class App 
    {
        /// <summary>
        /// A single model is shared for the whole process, and so is the view model that the first
        /// DomainViewModel access builds over it.
        /// </summary>
        private static readonly DomainModel _domainModel = new DomainModel();
        private static DomainViewModel _domainViewModel;

        public static DomainViewModel DomainViewModel
        {
            get { return _domainViewModel ?? (_domainViewModel = new DomainViewModel(_domainModel)); }
        }

        public App()
        {
            DispatcherUnhandledException += OnUnhandledException;

            // The culture is set in the constructor, before the startup window loads, so resource
            // strings use the saved language. An empty setting keeps the system culture.
            if (!String.IsNullOrEmpty(_domainModel.Settings.Localization))
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(_domainModel.Settings.Localization);
        }

        /// <summary>
        /// UI-thread exceptions are logged and marked handled, so the app keeps running instead of
        /// closing.
        /// </summary>
        private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Logger.Log(e.Exception);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _domainModel.Settings.Save();
            base.OnExit(e);
        }
    }
}
