/*
 * Drives the save dialog, which writes every image in the domain model with its watermark in the
 * selected format. OnSave first checks the destination and creates the folder on the UI thread,
 * optionally as a timestamped subfolder. A BackgroundWorker then saves the images one at a time,
 * updating Progress after each, and GetUniqueFilename keeps existing files from being overwritten.
 * When the work ends, an error goes to Logger; otherwise the folder is opened if that option was
 * on when the save started. _folder carries the final path from OnSave to the completion handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NorreZo.Properties;
using NorreZo.Utils.Logging;
using NorreZo.Utils.Mvvm;
using MessageBox = System.Windows.Forms.MessageBox;

namespace NorreZo.UiModules.SaveDialogModule
{
    class SaveDialogViewModel : ViewModelBase
    {
        private SaveDialogModel _model;
        private double _progress;
        /// <summary>
        /// Defaults: no subfolder, open the folder after saving, and JPEG output.
        /// </summary>
        private bool _createSubfolder = false;
        private string _folder;
        private bool _openDestinitionFolder = true;
        private ImageFormat _format = ImageFormat.Jpeg;

        internal SaveDialogViewModel(SaveDialogModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            Model = model;
        }

        public SimpleCommand ChooseSaveFolderCommand
        {
            get
            {
                return new SimpleCommand(ChooseSaveFolder);
            }
        }

        public SimpleCommand SaveCommand
        {
            get
            {
                return new SimpleCommand(OnSave);
            }
        }

        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        public ImageFormat Format
        {
            get { return _format; }
            set { _format = value;
            RaisePropertyChanged("Format");
            }
        }

        /// <summary>
        /// Returns the path as it is when no file exists there. Otherwise it appends " (n)",
        /// counting n up from 1 until the name is free: if "photo.jpeg" and "photo (1).jpeg" both
        /// exist, the result is "photo (2).jpeg". Relative paths are first resolved against the
        /// current directory.
        /// </summary>
        private static string GetUniqueFilename(string fullPath)
        {
            if (!Path.IsPathRooted(fullPath))
                fullPath = Path.GetFullPath(fullPath);

            if (File.Exists(fullPath))
            {
                string fileName = Path.GetFileName(fullPath);
                // Cutting the file name off the end keeps the directory part, including its
                // trailing separator.
                string path = fullPath.Substring(0, fullPath.Length - fileName.Length);
                string name = Path.GetFileNameWithoutExtension(fullPath);
                string ext = Path.GetExtension(fullPath);
                
                int i = 1;
                do
                {
                    fullPath = Path.Combine(path, string.Format("{0} ({1}){2}", name, i++, ext));
                }
                while (File.Exists(fullPath));
            }
            return fullPath;
        }

        private void OnSave()
        {
            string dirPath = Model.DestinitionFolder;
            
            if (string.IsNullOrEmpty(dirPath))
            {
                MessageBox.Show(Resources.SaveDialogViewModel_OnSave_Please_specify_a_valid_path_, "NorreZo", MessageBoxButtons.OK);
                return;
            }

            try
            {
                // The timestamp uses hyphens between the parts of the date and the time, so the
                // folder name contains no colons.
                if (CreateSubfolder) dirPath = Path.Combine(dirPath, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"));              
                // CreateDirectory also creates missing parent folders. Any failure here shows the
                // message and returns before anything is saved.
                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.SaveDialogViewModel_OnSave_Cannot_create_directory__Please_specify_a_valid_path_, "NorreZo", MessageBoxButtons.OK);
                return;
            }

            // Kept for worker_RunWorkerCompleted, which opens this folder, including a created
            // subfolder.
            _folder = dirPath;

            Progress = 0;

            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
                                 {
                                     // The image count is read once, and the loop reads Model and
                                     // Format from the worker thread.
                                     for (int i = 0, n = Model.DomainModel.Images.Count; i < n; i++)
                                     {
                                         Domain.ProcessedImage image = Model.DomainModel.Images[i];

                                         var name = Path.GetFileNameWithoutExtension(image.FileInfo.Name);
                                         // The extension follows Format; any format other than
                                         // these four adds no extension.
                                         if (Format == ImageFormat.Bmp) name += ".bmp";
                                         else if (Format == ImageFormat.Png) name += ".png";
                                         if (Format == ImageFormat.Jpeg) name += ".jpeg";
                                         if (Format == ImageFormat.Gif) name += ".gif";
                                         var uniqueName = GetUniqueFilename(Path.Combine(dirPath, name));

                                         image.SaveWatermarkedImageTo(uniqueName, Format);

                                         // Progress is a percentage set after each image. With 4
                                         // images it goes 25, 50, 75, 100, and it is then reset to
                                         // 0.
                                         Progress = ((i + 1) / Convert.ToDouble(Model.DomainModel.Images.Count)) * 100;
                                     }

                                     Progress = 0;
                                 };
            worker.RunWorkerAsync();
            // A failed save shows the error window. The folder is opened afterwards only when that
            // option is set and the save succeeded.
            worker.RunWorkerCompleted += (sender, e) => { if (e.Error != null) Logger.Log(e.Error); };
            // The option is read when the save starts, so changing it later has no effect on this
            // run.
            if (OpenDestinitionFolder) worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Opens the destination folder through Process.Start on the directory path. Nothing is
        /// opened when the work threw.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) return;
            Process.Start(_folder);
        }

        public SaveDialogModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public bool OpenDestinitionFolder
        {
            get { return _openDestinitionFolder; }
            set
            {
                _openDestinitionFolder = value;
                RaisePropertyChanged("OpenDestinitionFolder");
            }
        }

        public bool CreateSubfolder
        {
            get { return _createSubfolder; }
            set { _createSubfolder = value;
            RaisePropertyChanged("CreateSubfolder");
            }
        }

        /// <summary>
        /// The folder browser can create new folders. Cancelling leaves the destination unchanged;
        /// otherwise the model's change notification updates the view.
        /// </summary>
        private void ChooseSaveFolder()
        {
            var fbd = new FolderBrowserDialog { ShowNewFolderButton = true };
            DialogResult dr = fbd.ShowDialog();
            if (dr != DialogResult.OK) return;
            
            Model.DestinitionFolder = fbd.SelectedPath;
        }
    }
}
