/*
 * Wraps a ProcessedImage as a thumbnail list item, passing through its small image, tooltip text
 * and exclude action. It raises a SmallImage change whenever the image raises SmallImageChanged,
 * so bindings reload the thumbnail.
 */
using System;
using System.Windows.Media.Imaging;
using NorreZo.Utils.Mvvm;

namespace NorreZo.Domain
{
    public class ProcessedSmallImageViewModel : ViewModelBase
    {
        private readonly ProcessedImage _image;

        public ProcessedSmallImageViewModel(ProcessedImage image)
        {
            if (image == null) throw new ArgumentNullException("image");
            _image = image;

            _image.SmallImageChanged += OnSmallImageChanged;
        }

        private void OnSmallImageChanged()
        {
            RaisePropertyChanged("SmallImage");
        }

        public ProcessedImage Source
        {
            get { return _image; }
        }

        public BitmapSource SmallImage
        {
            get { return _image.SmallImage; }
        }

        public string ToolTipText
        {
            get { return _image.ToolTipText; }
        }

        public SimpleCommand ExcludeCommand
        {
            get
            {
                // Each read builds a new command that calls OnExcludeCall on the wrapped image.
                return new SimpleCommand(_image.OnExcludeCall);
            }
        }
    }
}
