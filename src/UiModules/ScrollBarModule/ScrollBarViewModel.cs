/*
 * Presents the image collection to the thumbnail strip as a parallel list of
 * ProcessedSmallImageViewModel wrappers, together with the selection and a loading progress bar.
 * The wrapper list is filled once in the constructor and then kept index-aligned with the source
 * through its CollectionChanged events. The selection lives in ScrollBarModel. The SelectedImage
 * setter writes the wrapped image back to the model, and the model's SelectedItemChanged makes the
 * view re-read the getter, which finds the matching wrapper by reference.
 */
namespace NorreZo.UiModules.ScrollBarModule
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;

    using NorreZo.Domain;
    using Utils.Mvvm;
    using System.Collections.Generic;

    public class ScrollBarViewModel : ViewModelBase
    {
        private readonly ScrollBarModel _model;

        internal ScrollBarViewModel(ScrollBarModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
            _model.SelectedItemChanged += OnSelectedItemChanged;
            // Existing images are wrapped in source order below; later additions and removals
            // arrive through this handler.
            _model.Images.CollectionChanged += OnImagesCollectionChanged;
            for (var i = 0; i < _model.Images.Count; i++)
            {
                _internalCollection.Add(new ProcessedSmallImageViewModel(_model.Images[i]));
            }
        }

        #region CollectionChanged

        private void OnImagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored; other collection actions leave the wrapper list as
            // it is.
            if(e.Action == NotifyCollectionChangedAction.Add)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var newImage = (ProcessedImage)e.NewItems[i];
                    // Inserting at NewStartingIndex + i keeps each wrapper at its source position;
                    // adding two images at index 3 puts wrappers at 3 and 4.
                    _internalCollection.Insert(e.NewStartingIndex + i, new ProcessedSmallImageViewModel(newImage));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Removing from the highest index down keeps the lower indexes valid; for two
                // items removed at index 5, index 6 goes first, then index 5.
                for (int i = e.OldItems.Count - 1; i >= 0; i--)
                {
                    _internalCollection.RemoveAt(e.OldStartingIndex + i);
                }
            }
        }

        #endregion

        #region ProgressBar

        public Visibility ProgressVisibility
        {
            get { return _isImagesLoading ? Visibility.Visible : Visibility.Collapsed; }
        }

        public double ProgressPercents
        {
            get { return _imageLoadingPercents; }
        }

        private bool _isImagesLoading;

        private double _imageLoadingPercents;

        internal void SetProgressBar(bool isLoading, double progress)
        {
            // Visibility is raised only when the loading flag flips, while the percentage is
            // raised on every call so the bar follows each step.
            if (_isImagesLoading != isLoading)
            {
                _isImagesLoading = isLoading;
                RaisePropertyChanged("ProgressVisibility");
            }

            _imageLoadingPercents = progress;
            RaisePropertyChanged("ProgressPercents");
        }

        #endregion

        #region SelectedImage

        private void OnSelectedItemChanged()
        {
            RaisePropertyChanged("SelectedImage");
        }

        private readonly ObservableCollection<ProcessedSmallImageViewModel> _internalCollection =
            new ObservableCollection<ProcessedSmallImageViewModel>();

        /// <summary>
        /// The getter expects a wrapper for the active image in the list, because First throws when
        /// nothing matches.
        /// </summary>
        public ProcessedSmallImageViewModel SelectedImage
        {
            // Matches the wrapper by reference to the model's active image. The list writes null
            // when its selected item is removed, which clears the model's selection.
            get { return _model.ActiveImage == null ? null : _internalCollection.First(x => x.Source == _model.ActiveImage); }
            set { _model.ActiveImage = value == null ? null : value.Source; }
        }

        #endregion

        public ObservableCollection<ProcessedSmallImageViewModel> Images
        {
            get { return _internalCollection; }
        }

        public static ScrollBarViewModel Designer
        {
            get
            {
                var collection = new ProcessedImage[] { new ProcessedImage(string.Empty, new NorreZo.UiModules.SettingsModule.SettingsModel()) };
                var m = new ScrollBarModel(new ObservableCollection<ProcessedImage>(collection));
                return new ScrollBarViewModel(m);
            }
        }
    }
}
