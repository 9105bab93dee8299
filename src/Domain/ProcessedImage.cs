/*
 * Holds one source image file for watermarking. The constructor records its path, file info and
 * pixel size, then queues the instance with ProcessedImageUpdated so a background thread builds
 * its thumbnail. FullImage decodes the full bitmap only when asked, rotated by RotateAngle and
 * sized by the settings, and keeps it only weakly. Changing RotateAngle drops that bitmap and
 * rebuilds the thumbnail. SaveWatermarkedImageTo draws the full bitmap, lets
 * WatermarkHelper.OnRender draw over it, and writes the result.
 */
namespace NorreZo.Domain
{
   using Properties;
   using System;
   using System.Drawing;
   using System.Drawing.Imaging;
   using System.IO;
   using System.Threading;
   using System.Windows;
   using System.Windows.Media;
   using System.Windows.Media.Imaging;
   using UiModules.SettingsModule;
   using Utils.Watermark;
   using Point = System.Windows.Point;
   using Size = System.Drawing.Size;

   public class ProcessedImage
   {
      /// <summary>
      /// Raised only when the setter stores a value different from the old one.
      /// </summary>
      internal event ThreadStart CustomPositionChanged;
      internal event ThreadStart RotateAngleChanged;
      /// <summary>
      /// Raised on whichever thread ran InitializeSmallImage, which is the background queue thread
      /// for the first thumbnail.
      /// </summary>
      internal event ThreadStart SmallImageChanged;

      internal event ProcessedImageDelegate ExcludeCall;

      private readonly SettingsModel _settings;
      private readonly string _imageUri;
      private readonly FileInfo _fileInfo;
      private readonly Size _size;

      /// <summary>
      /// Weak so that large decoded bitmaps of many photos can be reclaimed; every reader must
      /// hold its Target in a local and call InitializeFullImage when that is null.
      /// </summary>
      private WeakReference _fullImage;
      private BitmapSource _smallImage;
      private WatermarkAngle _rotateAngle = WatermarkAngle.a0;
      private Point? _customPosition;

      /// <summary>
      /// Throws ArgumentNullException for a null or empty path or for null settings.
      /// </summary>
      public ProcessedImage(string imageUri, SettingsModel settings)
      {
         if (string.IsNullOrEmpty(imageUri)) { throw new ArgumentNullException("imageUri"); }
         if (settings == null) { throw new ArgumentNullException("settings"); }

         _imageUri = imageUri;
         _settings = settings;
         _fileInfo = new FileInfo(imageUri);

         _size = WatermarkHelper.GetImageSize(_imageUri);

         // Comes last because the worker thread may call InitializeSmallImage at once, and every
         // field must already be set.
         ProcessedImageUpdated.Add(this);
      }

      /// <summary>
      /// The next FullImage read decodes again, using the current angle and settings.
      /// </summary>
      internal void ReloadFullImage()
      {
         _fullImage = null;
      }

      internal Point? CustomPosition
      {
         get
         {
            return _customPosition;
         }
         set
         {
            // Nullable comparison: two nulls, or two equal points, count as no change, so no event
            // fires.
            if (_customPosition == value) { return; }

            _customPosition = value;

            if (CustomPositionChanged != null) { CustomPositionChanged(); }
         }
      }

      internal void OnExcludeCall()
      {
         if (ExcludeCall != null) { ExcludeCall(this); }
      }

      internal void SaveWatermarkedImageTo(string outputPath, ImageFormat format)
      {
         if (string.IsNullOrEmpty(outputPath)) { throw new ArgumentNullException("outputPath"); }

         // Held for the whole save, so OnRender's reads of FullImage get this bitmap, not a new decode.
         BitmapSource fullImage = FullImage;

         var drawingGroup = new DrawingGroup();
         var context = drawingGroup.Open();

         // The bitmap fills 0..PixelWidth by 0..PixelHeight. OnRender draws after it, so the
         // watermark lands on top.
         context.DrawImage(fullImage, new Rect(0, 0, fullImage.PixelWidth, fullImage.PixelHeight));
         WatermarkHelper.OnRender(this, context);

         // The DrawingGroup gets its content only once the context is closed, so this must come
         // before the DrawingImage is built.
         context.Close();

         WatermarkHelper.SaveWatermarkedImageTo(new DrawingImage(drawingGroup), outputPath, format);
      }

      public string ToolTipText
      {
         get
         {
            // Divides by 1024 until the value drops below 1024. For example, 5,242,880 bytes gives
            // 5120 and then 5, with index 2, so the text is "5.0 Mb".
            decimal size = _fileInfo.Length;
            byte index = 0;
            while (size >= 1024)
            {
               size /= 1024;
               index++;
            }

            string sizeType;
            switch (index)
            {
               case 0:
                  sizeType = Resources.ProcessedImage_ToolTipText__bytes;
                  break;
               case 1:
                  sizeType = "Kb";
                  break;
               case 2:
                  sizeType = "Mb";
                  break;
               case 3:
                  sizeType = "Gb";
                  break;
               case 4:
                  sizeType = "Tb";
                  break;
               // Sizes of 1024^5 bytes and above get no unit.
               default:
                  sizeType = string.Empty;
                  break;
            }
            string sizeString = string.Format("{0:F1} {1}", size, sizeType);

            return string.Format(Resources.ProcessedImage_ToolTipText_Location___0_, _imageUri) + Environment.NewLine +
                   string.Format(Resources.ProcessedImage_ToolTipText_Size___0_, sizeString) + Environment.NewLine +
                   string.Format(Resources.ProcessedImage_ToolTipText_Resolution___0___1_, _size.Width, _size.Height);
         }
      }

      public SettingsModel Settings
      {
         get
         {
            return _settings;
         }
      }

      public WatermarkAngle RotateAngle
      {
         get
         {
            return _rotateAngle;
         }
         set
         {
            if (_rotateAngle == value) { return; }

            _rotateAngle = value;

            // The full image is dropped and the thumbnail rebuilt on the calling thread before the
            // event, so listeners already see the new thumbnail.
            ReloadFullImage();
            InitializeSmallImage();

            if (RotateAngleChanged != null) { RotateAngleChanged(); }
         }
      }

      public BitmapSource FullImage
      {
         get
         {
            // Target is read into a local once, so the bitmap cannot be collected between the null
            // check and the return.
            var image = _fullImage == null ? null : (BitmapSource) _fullImage.Target;

            return image ?? InitializeFullImage();
         }
      }

      public BitmapSource SmallImage
      {
         get
         {
            // Until the thumbnail exists, each read returns a new empty BitmapImage instead of
            // null.
            return _smallImage ?? new BitmapImage();
         }
      }

      private BitmapSource InitializeFullImage()
      {
         // Width and height swap for quarter turns. For example, 4000x3000 at a90 becomes
         // 3000x4000.
         Size startSize = _rotateAngle == WatermarkAngle.a90 || _rotateAngle == WatermarkAngle.a270
                             ? new Size(_size.Height, _size.Width)
                             : _size;

         Size endSize = _settings.KeepOriginalSize
                           ? startSize
                           : WatermarkHelper.CalculateNewSize(startSize, _settings);

         byte[] buffer = File.ReadAllBytes(_imageUri); // read file to byte[] to prevent other program lock image file
         var image = WatermarkHelper.CreateImage(buffer, _rotateAngle, endSize.Width, endSize.Height);
         // Only a weak reference is stored; the returned value is what keeps the bitmap alive.
         _fullImage = new WeakReference(image);
         return image;
      }

      internal void InitializeSmallImage()
      {
         // Fits the unrotated size into 64x64, because rotation is applied afterwards.
         Size thumbnailSize = WatermarkHelper.CalculateNewSize(_size, new SettingsModel{MaxHeight = 64, MaxWidth = 64});
         var thumbnail = WatermarkHelper.CreateThumbnailImage(_imageUri, thumbnailSize.Width, thumbnailSize.Height);

         // Any other value maps to 0 degrees.
         double angle = RotateAngle == WatermarkAngle.a90 ? 90 :
                           RotateAngle == WatermarkAngle.a180 ? 180 :
                              RotateAngle == WatermarkAngle.a270 ? 270 : 0;

         _smallImage = new TransformedBitmap(thumbnail, new RotateTransform(angle, 0.5, 0.5));
         // Frozen so the UI thread can use it even when the queue thread built it.
         _smallImage.Freeze();

         if (SmallImageChanged != null) { SmallImageChanged(); }
      }

      /// <summary>
      /// The original file's pixel size, before any rotation or resizing.
      /// </summary>
      public Size Size
      {
         get
         {
            return _size;
         }
      }

      public FileInfo FileInfo
      {
         get
         {
            return _fileInfo;
         }
      }

      internal delegate void ProcessedImageDelegate(ProcessedImage image);
   }
}
