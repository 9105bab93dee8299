/*
 * Binds the main window to the shared DomainModel. It wraps the model's active-image, scroll-bar
 * and settings models in their own view models, builds the save-dialog model over the same
 * DomainModel, and exposes commands that open an image, show the about and save dialogs, toggle
 * the settings panel and open a web page. It watches the model's Images collection and turns each
 * switch between empty and non-empty into two visibility properties, so the image viewers and the
 * developer text are never visible at the same time. Opening an image also points the save
 * dialog's destination folder at that image's folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using NorreZo.Properties;
using NorreZo.UiModules.AboutDialogModule;
using NorreZo.UiModules.ActiveImageModule;
using NorreZo.UiModules.SaveDialogModule;
using NorreZo.UiModules.ScrollBarModule;
using NorreZo.UiModules.SettingsModule;
using NorreZo.Utils.Mvvm;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;

namespace NorreZo.Domain
{
    public class DomainViewModel : ViewModelBase
    {
        #region Fields

        private readonly DomainModel _model;

        private readonly ActiveImageViewModel _activeImageViewModel;
        private readonly ScrollBarViewModel _scrollBarViewModel;
        private readonly SettingsViewModel _settingsViewModel;
        private readonly SaveDialogModel _saveDialogModel;
        /// <summary>
        /// Cached emptiness of _model.Images. It starts false, so the developer text shows until
        /// the first image arrives, and it is compared with the live collection so change
        /// notifications are raised only on a real transition.
        /// </summary>
        private bool _hasAnyImages;

        #endregion

        #region Constructors

        internal DomainViewModel(DomainModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
            // A null model throws before this subscription. Once subscribed, the model's
            // collection holds a reference to this view model for as long as the handler stays
            // attached.
            _model.Images.CollectionChanged += OnImagesCollectionChanged;

            _activeImageViewModel = new ActiveImageViewModel(_model.ActiveImageModel);
            _scrollBarViewModel = new ScrollBarViewModel(_model.ScrollBarModel);
            _settingsViewModel = new SettingsViewModel(_model.Settings);
            _saveDialogModel = new SaveDialogModel(_model);
        }

        #endregion

        private void OnImagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding a second image or removing one of several leaves Any() unchanged, so nothing
            // is raised. Only the first add or the removal of the last image flips the flag and
            // notifies both visibility bindings.
            if (_hasAnyImages == _model.Images.Any())
                return;

            _hasAnyImages = _model.Images.Any();

            RaisePropertyChanged("ShowImageViewers");
            RaisePropertyChanged("ShowDeveloperText");
        }

        public Visibility ShowImageViewers
        {
            // Hidden rather than Collapsed keeps the viewers' layout space reserved while there
            // are no images.
            get { return _hasAnyImages ? Visibility.Visible : Visibility.Hidden; }
        }

        public string Localization
        {
            get { return _model.Localization; }
            set { _model.Localization = value; }
        }

        public IEnumerable<Tuple<string, string>> AvailableLocalizations
        {
            get
            {
                // Pairs of display name and culture name for the language picker, built anew on
                // each read. The default entry has an empty culture name, and App leaves the UI
                // culture untouched when its stored localization is empty.
                return new[]
                           {
                               new Tuple<string, string>(Resources.DomainViewModel_AvailableLocalizations_Default_language, String.Empty),
                               new Tuple<string, string>("English", "en-US"),
                               new Tuple<string, string>("Русский", "ru-RU"),
                           };
            }
        }

        public Visibility ShowDeveloperText
        {
            // Collapsed, unlike the viewers' Hidden, so once images exist the text takes no space.
            get { return _hasAnyImages ? Visibility.Collapsed : Visibility.Visible; }
        }

        public SettingsViewModel SettingsViewModel
        {
            get { return _settingsViewModel; }
        }

        public ScrollBarViewModel ScrollBarViewModel
        {
            get { return _scrollBarViewModel; }
        }

        public ActiveImageViewModel ActiveImageViewModel
        {
            get { return _activeImageViewModel; }
        }

        public SaveDialogModel SaveDialogModel
        {
            get { return _saveDialogModel; }
        }

        #region Commands

        public SimpleCommand ShowHideSettingsCommand
        {
            // Each read wraps the handler in a new SimpleCommand instance.
            get { return new SimpleCommand(OnShowHideSettings); }
        }

        public SimpleCommand OpenImageCommand
        {
            get { return new SimpleCommand(OnOpenImage); }
        }

        public SimpleCommand OpenFolderCommand
        {
            // Bound as the open-folder command but runs BuyFullVersion, which shows a message box
            // and then opens the feedback page.
            get { return new SimpleCommand(BuyFullVersion); }
        }

        public SimpleCommand SaveCommand
        {
            get { return new SimpleCommand(OnSave); }
        }

        public SimpleCommand AboutCommand
        {
            get { return new SimpleCommand(OnAbout); }
        }

        public SimpleCommand FeedbackCommand
        {
            get { return new SimpleCommand(OnFeedback); }
        }

        #endregion

        #region OnCommand methods

        private void OnFeedback()
        {
            // Passes a web address to Process.Start, so the shell hands it to the default browser.
            Process.Start("http://www.watermarkstudio.example/");
        }

        private void BuyFullVersion()
        {
            var result = System.Windows.Forms.MessageBox.Show("Add Folder functionality not available in trial version. Please buy the full version from www.watermarkstudio.example website.");
            OnFeedback();
        }

        /// <summary>
        /// Show information about application 
        /// </summary>
        private void OnAbout()
        {
            // Owned by the main window so the modal dialog stays above it.
            var aboutWindow = new AboutWindow() {Owner = System.Windows.Application.Current.MainWindow};
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// Save watermarked images to local disk
        /// </summary>
        private void OnSave()
        {
            var saveWindow = new SaveDialogWindow { Owner = System.Windows.Application.Current.MainWindow };
            // Each save gets a fresh SaveDialogViewModel over the one shared SaveDialogModel, so
            // the destination folder set when an image was opened carries into the dialog.
            saveWindow.DataContext = new SaveDialogViewModel(SaveDialogModel);
            saveWindow.ShowDialog();
        }

        /// <summary>
        /// Open all images from specified folder and watermark it
        /// </summary>
        private void OnOpenFolder()
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            var result = folderBrowserDialog.ShowDialog();

            if (result != System.Windows.Forms.DialogResult.OK)
                return;

            _saveDialogModel.DestinitionFolder = folderBrowserDialog.SelectedPath;

            var images = new List<string>();
            images.AddRange(Directory.GetFileSystemEntries(folderBrowserDialog.SelectedPath, "*.bmp"));
            images.AddRange(Directory.GetFileSystemEntries(folderBrowserDialog.SelectedPath, "*.jpg"));
            images.AddRange(Directory.GetFileSystemEntries(folderBrowserDialog.SelectedPath, "*.jpeg"));
            images.AddRange(Directory.GetFileSystemEntries(folderBrowserDialog.SelectedPath, "*.png"));

            _scrollBarViewModel.SetProgressBar(true, 0);
            var loader = new BackgroundWorker();
            loader.DoWork += (sender, e) =>
            {
                var processedImages = new ProcessedImage[images.Count];
                _hasAnyImages = true;
                RaisePropertyChanged("ShowImageViewers");
                RaisePropertyChanged("ShowDeveloperText");
                for (var i = 0; i < images.Count; i++)
                {
                    var processedImage = new ProcessedImage(images[i], _model.Settings);
                    processedImages[i] = processedImage;
                    _scrollBarViewModel.SetProgressBar(true,
                        (i + 1) / Convert.ToDouble(images.Count) * 100);
                }
                e.Result = processedImages;
            };
            loader.RunWorkerCompleted += (sender, e) =>
            {
                var processedImages = (ProcessedImage[])e.Result;
                for (var i = 0; i < processedImages.Length; i++)
                {
                    _model.AddImage(processedImages[i]);
                }
                _scrollBarViewModel.SetProgressBar(false, 0);
                _model.SelectImage(_model.Images.Count - 1);
            };
            loader.RunWorkerAsync();
        }

        /// <summary>
        /// Open image from file and watermark it
        /// </summary>
        private void OnOpenImage()
        {
            var openDialog = new Microsoft.Win32.OpenFileDialog();
            openDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG)|*.BMP;*.JPG;*.JPEG;*.PNG|All files (*.*)|*.*";

            // ShowDialog returns a nullable bool, and cancelling gives false, so the method
            // returns before anything changes.
            if (openDialog.ShowDialog(System.Windows.Application.Current.MainWindow).Value == false)
                return;

            // Set before the image is processed, so the save destination follows the folder of the
            // last chosen file even if building the ProcessedImage throws.
            _saveDialogModel.DestinitionFolder = Path.GetDirectoryName(openDialog.FileName);

            // Built synchronously on the UI thread from the file path and the current settings.
            var processedImage = new ProcessedImage(openDialog.FileName, _model.Settings);
            _model.AddImage(processedImage);
            // Count - 1 is the last index of Images, selected right after the add.
            _model.SelectImage(_model.Images.Count - 1);
            
        }

        public Visibility PanelVisibility
        {
            // Derived from IsSettingsShown with no notification of its own; in this class its
            // change is raised only by OnShowHideSettings after that method flips the flag.
            get { return _settingsViewModel.IsSettingsShown ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void OnShowHideSettings()
        {
            _settingsViewModel.IsSettingsShown = !_settingsViewModel.IsSettingsShown;
            RaisePropertyChanged("PanelVisibility");
        }

        #endregion
    }
}
