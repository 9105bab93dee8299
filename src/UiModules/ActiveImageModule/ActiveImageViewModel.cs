/*
 * Exposes the active-image model to WPF bindings as commands that forward to the model's action
 * methods and as Visibility values derived from the active image and its position flags. The
 * constructor subscribes to the model's change events. Each handler raises PropertyChanged for the
 * names the view binds to, so the view re-reads the getters. When the active image is replaced,
 * the handler moves the CustomPositionChanged subscription from the old image to the new one,
 * keeping the clear-position button in step with the image on screen.
 */
namespace NorreZo.UiModules.ActiveImageModule
{
    using System;
    using System.Windows;
    using NorreZo.UiModules.SettingsModule;
    using Utils.Mvvm;
    using NorreZo.Domain;

    public class ActiveImageViewModel : ViewModelBase
    {
        #region ctor

        /// <summary>
        /// An image already active before construction gets no CustomPositionChanged subscription,
        /// since that handler is attached only in OnActiveImageChanged.
        /// </summary>
        internal ActiveImageViewModel(ActiveImageModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
            _model.ActiveImageChanged += OnActiveImageChanged;
            _model.PositionInCollectionChanged += OnPositionInCollectionChanged;
        }

        private void OnPositionInCollectionChanged()
        {
            RaisePropertyChanged("NextImageVisibility");
            RaisePropertyChanged("PrevImageVisibility");
        }

        #endregion

        private readonly ActiveImageModel _model;

        public SettingsModel Settings
        {
            get { return _model.Settings; }
        }

        public SimpleCommand ShowPrivCommand
        {
            // Each read builds a new SimpleCommand around the model method, so no command state is
            // kept between reads.
            get { return new SimpleCommand(_model.OnShowPriv); }
        }

        public SimpleCommand ShowNextCommand
        {
            get { return new SimpleCommand(_model.OnShowNext); }
        }

        public SimpleCommand ClearCustomPositionCommand
        {
            get { return new SimpleCommand(_model.OnClearCustomPosition); }
        }

        public SimpleCommand RotateRightCommand
        {
            get { return new SimpleCommand(_model.OnRotateRight); }
        }

        public SimpleCommand ExcludeCommand
        {
            get { return new SimpleCommand(_model.OnExclude); }
        }

        public SimpleCommand RotateLeftCommand
        {
            get { return new SimpleCommand(_model.OnRotateLeft); }
        }

        public Visibility ClearCustomPositionCommandVisibility
        {
            get
            {
                // Collapsed when there is no image or its CustomPosition has no value; visible
                // only while a custom position is set.
                if (_model.ActiveImage == null || !_model.ActiveImage.CustomPosition.HasValue)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        private void OnActiveImageChanged(ProcessedImage oldValue, ProcessedImage newValue)
        {
            RaisePropertyChanged("ActiveImage");
            // A new image can change whether the previous and next buttons apply, so both are
            // refreshed even when the position flags stayed the same.
            OnPositionInCollectionChanged();
            RaisePropertyChanged("ImageCommandsPanelVisibility");
            RaisePropertyChanged("ClearCustomPositionCommandVisibility");
            // Detaching from the old image stops its later position changes from refreshing the
            // button for an image that is no longer shown.
            if (oldValue != null)
                oldValue.CustomPositionChanged -= OnCustomPositionChanged;
            if (newValue != null)
                newValue.CustomPositionChanged += OnCustomPositionChanged;

        }

        private void OnCustomPositionChanged()
        {
            RaisePropertyChanged("ClearCustomPositionCommandVisibility");
        }

        public void SetActiveImage(ProcessedImage selectedImage)
        {
            _model.ActiveImage = selectedImage;
        }

        public ProcessedImage ActiveImage
        {
            get { return _model.ActiveImage; }
        }

        public Visibility NextImageVisibility
        {
            get
            {
                if(_model.ActiveImage == null)
                    return Visibility.Collapsed;
                // With an image active and IsLastImage true, the next button is collapsed; with no
                // image, both navigation buttons collapse whatever the flags say.
                return _model.IsLastImage ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility PrevImageVisibility
        {
            get
            {
                if(_model.ActiveImage == null)
                    return Visibility.Collapsed;
                return _model.IsFirstImage ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility ImageCommandsPanelVisibility
        {
            get
            {
                if (_model.ActiveImage == null)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public static ActiveImageViewModel Designer
        {
            get
            {
                var m = new ActiveImageModel(new SettingsModel());
                var instance = new ActiveImageViewModel(m);
                // Set after the view model exists so the change event attaches the
                // CustomPositionChanged handler, as it would at run time.
                m.ActiveImage = new ProcessedImage(string.Empty, m.Settings);
                return instance;
            }
        }
    }
}
