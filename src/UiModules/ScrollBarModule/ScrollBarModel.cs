/*
 * Keeps the source image collection for the thumbnail strip and the currently selected image,
 * raising SelectedItemChanged when the selection moves to a different object.
 */
namespace NorreZo.UiModules.ScrollBarModule
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;

    using NorreZo.Domain;

    internal class ScrollBarModel
    {
        /// <summary>
        /// The collection is kept by reference, so later changes to it are seen through Images.
        /// </summary>
        internal ScrollBarModel(ObservableCollection<ProcessedImage> images)
        {
            if (images == null)
                throw new ArgumentNullException("images");
            _images = images;
        } 

        #region Internals

        internal ObservableCollection<ProcessedImage> Images
        {
            get { return _images; }
        }

        internal ProcessedImage ActiveImage
        {
            get { return _activeImage; }
            set
            {
                // Reference comparison means that selecting the same image again raises nothing.
                if(ReferenceEquals(_activeImage,value))
                    return;
                _activeImage = value;
                if (SelectedItemChanged != null)
                    SelectedItemChanged();
            }
        }

        #endregion
        private readonly ObservableCollection<ProcessedImage> _images;
        private ProcessedImage _activeImage = null;

        internal event ThreadStart SelectedItemChanged;
    }
}
