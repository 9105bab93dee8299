/*
 * Holds the image shown in the large view and its first and last position flags, and turns user
 * actions into events or edits of that image. Navigation and exclusion happen elsewhere:
 * OnShowPriv, OnShowNext and OnExclude only raise events for whoever owns the image collection.
 * Rotation and clearing the custom position change the active image directly. The setters for
 * ActiveImage, IsFirstImage and IsLastImage raise their events only on a real change, so listeners
 * such as ActiveImageViewModel refresh only when something differs.
 */
namespace NorreZo.UiModules.ActiveImageModule
{
    using System;
    using System.Threading;
    using System.Windows;

    using NorreZo.Domain;
    using NorreZo.UiModules.SettingsModule;

    internal class ActiveImageModel
    {
        #region Public events

        /// <summary>
        /// Listeners get both images so they can detach handlers from the old one and attach them
        /// to the new one.
        /// </summary>
        internal delegate void ActiveImageChangedDelegate(ProcessedImage oldValue, ProcessedImage newValue);

        internal event ActiveImageChangedDelegate ActiveImageChanged;

        internal event ThreadStart ShowPrivCalled;
    
        internal event ThreadStart ShowNextCalled;

        internal event ThreadStart PositionInCollectionChanged;

        internal event ThreadStart ExcludeActiveImage;

        #endregion

        #region ctor

        /// <summary>
        /// Settings is required and kept for the model's lifetime; a null argument throws at once.
        /// </summary>
        public ActiveImageModel(SettingsModel settings)
        {
            if(settings == null)
                throw new ArgumentNullException("settings");
            _settings = settings;
        }

        #endregion

        #region Internals

        internal ProcessedImage ActiveImage
        {
            get { return _activeImage; }
            set
            {
                // Compared by reference, so assigning the same object again raises nothing, while
                // a distinct but equal image still counts as a change.
                if(ReferenceEquals(_activeImage, value))
                    return;
                // The old value is captured before assignment because handlers need it to
                // unsubscribe.
                var oldImage = _activeImage;
                _activeImage = value;
                if(ActiveImageChanged != null)
                    ActiveImageChanged(oldImage, value);
            }
        }

        internal SettingsModel Settings
        {
            get { return _settings; }
        }

        #endregion

        private readonly SettingsModel _settings;
        private ProcessedImage _activeImage;

        public bool IsFirstImage
        {
            get { return _isFirstImage; }
            set
            {
                // Both position flags raise the same event, so updating both to new values raises
                // it twice.
                if (_isFirstImage == value)
                    return;
                _isFirstImage = value;
                if (PositionInCollectionChanged != null)
                    PositionInCollectionChanged();
            }
        }

        private bool _isFirstImage;
        private bool _isLarstImage;

        public bool IsLastImage
        {
            get { return _isLarstImage; }
            set
            {
                if (_isLarstImage == value)
                    return;
                _isLarstImage = value;
                if (PositionInCollectionChanged != null)
                    PositionInCollectionChanged();
            }
        }

        internal void OnShowPriv()
        {
            if (ShowPrivCalled != null)
                ShowPrivCalled();
        }

        internal void OnShowNext()
        {
            if (ShowNextCalled != null)
                ShowNextCalled();
        }

        /// <summary>
        /// Expects an active image to be set; the view collapses the commands panel when there is
        /// none.
        /// </summary>
        internal void OnClearCustomPosition()
        {
            _activeImage.CustomPosition = null;
        }

        /// <summary>
        /// Steps a quarter turn through a0, a90, a180 and a270, wrapping a270 back to a0; an angle
        /// outside these four cases is left unchanged.
        /// </summary>
        internal void OnRotateRight()
        {
            switch (_activeImage.RotateAngle)
            {
                case WatermarkAngle.a0:
                    _activeImage.RotateAngle = WatermarkAngle.a90;
                    break;
                        
                case WatermarkAngle.a90:
                    _activeImage.RotateAngle = WatermarkAngle.a180;
                    break;

                case WatermarkAngle.a180:
                    _activeImage.RotateAngle = WatermarkAngle.a270;
                    break;

                case WatermarkAngle.a270:
                    _activeImage.RotateAngle = WatermarkAngle.a0;
                    break;
            }
        }

        /// <summary>
        /// Inverse of OnRotateRight: a0 wraps to a270, so a right turn followed by a left turn
        /// restores the starting angle.
        /// </summary>
        internal void OnRotateLeft()
        {
            switch (_activeImage.RotateAngle)
            {
                case WatermarkAngle.a0:
                    _activeImage.RotateAngle = WatermarkAngle.a270;
                    break;
                        
                case WatermarkAngle.a90:
                    _activeImage.RotateAngle = WatermarkAngle.a0;
                    break;

                case WatermarkAngle.a180:
                    _activeImage.RotateAngle = WatermarkAngle.a90;
                    break;

                case WatermarkAngle.a270:
                    _activeImage.RotateAngle = WatermarkAngle.a180;
                    break;
            }
        }

        internal void OnExclude()
        {
            if (ExcludeActiveImage != null)
                ExcludeActiveImage();
        }
    }
}
