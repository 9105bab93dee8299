/*
 * Draws a text and/or image watermark onto a drawing context and produces the bitmaps around it.
 * OnRender reads a ProcessedImage's settings and measures the logo and the text. It lays them side
 * by side in one block, places the block by a preset side or a custom position, rotates it by a
 * multiple of a quarter turn and returns the block's bounds in photo coordinates. CreateImage
 * decodes raw image bytes at a target size and rotates them. GetImageSize, CalculateNewSize and
 * CreateThumbnailImage work out or produce scaled sizes, and SaveWatermarkedImageTo rasterises a
 * finished drawing and writes it to disk in the requested format.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NorreZo.Domain;
using NorreZo.UiModules.SettingsModule;

namespace NorreZo.Utils.Watermark
{
    static class WatermarkHelper
    {
        #region Watermarking

        /// <summary>
        /// Works in three stages. It measures the logo and the text, then finds the block's
        /// unrotated top-left from Side or CustomPosition, then shifts that point so the block
        /// rotated about it lands on the same spot. It throws on a null image or context. For an
        /// angle outside the four quarter turns it draws unrotated and then throws
        /// InvalidOperationException.
        /// </summary>
        internal static Rect OnRender(ProcessedImage processedImage, DrawingContext dc)
        {
            #region Validation
            if (processedImage == null)
                throw new ArgumentNullException("processedImage");

            if (dc == null)
                throw new ArgumentNullException("dc");
            #endregion

            // Opacity is a percentage, so 40 becomes 0.4. It is pushed before anything is drawn,
            // so it applies to both the logo and the text.
            dc.PushOpacity(processedImage.Settings.Opacity/100.0);

            #region Set variables

            // The logo needs a content type other than text-only, a non-empty path and an existing
            // file. If the file is missing, the logo is dropped without an error and the block is
            // sized as text only.
            var haveImage = processedImage.Settings.ContentType != ContentType.OnlyText
                            && !String.IsNullOrEmpty(processedImage.Settings.ImagePath)
                            && File.Exists(processedImage.Settings.ImagePath);

            // Text needs a content type other than image-only and a non-empty string.
            var haveText = processedImage.Settings.ContentType != ContentType.OnlyImage
                           && !String.IsNullOrEmpty(processedImage.Settings.Text);

            double imageWidth = 0, imageHeight = 0;
            BitmapImage imageSource = null;
            if (haveImage)
            {
                imageSource = new BitmapImage(new Uri(processedImage.Settings.ImagePath));

                // Percents sizes the logo's height from the photo's height. An 800-pixel-high
                // photo at 10 gives 80, and a 300 by 150 logo then gets width 300 * 80 / 150 =
                // 160, keeping its aspect ratio.
                if (processedImage.Settings.ImageSizeType == FontSizeType.Percents)
                {
                    imageHeight = processedImage.FullImage.PixelHeight*processedImage.Settings.RelativeImageSize/100.0;
                    imageWidth = (imageSource.PixelWidth*imageHeight)/imageSource.PixelHeight;
                }
                else
                {
                    // Otherwise RelativeImageSize is taken directly as the logo height in pixels,
                    // and the width again follows the logo's aspect ratio.
                    imageHeight = processedImage.Settings.RelativeImageSize;
                    imageWidth = (imageSource.PixelWidth*imageHeight)/imageSource.PixelHeight;
                }
            }

            double textWidth = 0, textHeight = 0;
            FormattedText formattedText = null;
            if (haveText)
            {
                var typeface = new Typeface(processedImage.Settings.FontName);
                var brush = new SolidColorBrush(processedImage.Settings.Color);

                // In pixels the font size is used as it is; otherwise it is a percentage of the
                // photo height, so 5 on an 800-pixel photo gives 40.
                var size = processedImage.Settings.FontSizeType == FontSizeType.Pixels
                               ? processedImage.Settings.FontSize
                               : processedImage.FullImage.PixelHeight*processedImage.Settings.FontSize/100;

#pragma warning disable 612,618
                formattedText = new FormattedText(
                    processedImage.Settings.Text,
                    System.Globalization.CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    size,
                    brush);
#pragma warning restore 612,618

                // Styles apply to the whole string and are set before measuring, so bold or italic
                // text reports its wider size.
                if (processedImage.Settings.IsUnderline)
                    formattedText.SetTextDecorations(TextDecorations.Underline);

                if (processedImage.Settings.IsItalic)
                    formattedText.SetFontStyle(FontStyles.Italic);

                if (processedImage.Settings.IsBold)
                    formattedText.SetFontWeight(FontWeights.Bold);

                textWidth = formattedText.Width;
                textHeight = formattedText.Height;

                // Alignment is set after Width and Height are read; the drawing steps below shift
                // the text origin according to it.
                formattedText.TextAlignment = processedImage.Settings.TextAlignment;
            }

            double left = 0, top = 0;

            // Logo and text sit side by side with a 10-pixel gap only when both exist. The block's
            // height is the taller of the two, and each part is centred vertically within it.
            double waterWidth = haveImage && haveText ? imageWidth + textWidth + 10 : imageWidth + textWidth;
            var waterHeight = Math.Max(imageHeight, textHeight);

            // Preset columns keep a 10-pixel margin from the photo's edge, and the centre column
            // puts the block's midpoint on the photo's midpoint. A custom position is used
            // directly as the top-left. If Side matches none of the nine presets, left stays 0.
            if (processedImage.CustomPosition.HasValue)
                left = processedImage.CustomPosition.Value.X;
            else if (processedImage.Settings.Side == WatermarkSide.LeftTop
                     || processedImage.Settings.Side == WatermarkSide.LeftCenter
                     || processedImage.Settings.Side == WatermarkSide.LeftBottom)
                left = 10;
            else if (processedImage.Settings.Side == WatermarkSide.CenterTop
                     || processedImage.Settings.Side == WatermarkSide.CenterCenter
                     || processedImage.Settings.Side == WatermarkSide.CenterBottom)
                left = processedImage.FullImage.PixelWidth/2.0 - waterWidth/2.0;
            else if (processedImage.Settings.Side == WatermarkSide.RightTop
                     || processedImage.Settings.Side == WatermarkSide.RightCenter
                     || processedImage.Settings.Side == WatermarkSide.RightBottom)
                left = processedImage.FullImage.PixelWidth - 10 - waterWidth;

            // Rows follow the same rule vertically. For example, a 40-high block in a bottom row
            // of an 800-high photo gets top 800 - 10 - 40 = 750.
            if (processedImage.CustomPosition.HasValue)
                top = processedImage.CustomPosition.Value.Y;
            else if (processedImage.Settings.Side == WatermarkSide.LeftTop
                     || processedImage.Settings.Side == WatermarkSide.CenterTop
                     || processedImage.Settings.Side == WatermarkSide.RightTop)
                top = 10;
            else if (processedImage.Settings.Side == WatermarkSide.LeftCenter
                     || processedImage.Settings.Side == WatermarkSide.CenterCenter
                     || processedImage.Settings.Side == WatermarkSide.RightCenter)
                top = processedImage.FullImage.PixelHeight/2.0 - waterHeight/2.0;
            else if (processedImage.Settings.Side == WatermarkSide.LeftBottom
                     || processedImage.Settings.Side == WatermarkSide.CenterBottom
                     || processedImage.Settings.Side == WatermarkSide.RightBottom)
                top = processedImage.FullImage.PixelHeight - 10 - waterHeight;

            #endregion

            #region Set top left position for different angles
           

            // With a custom position the given point is itself the rotation pivot, so a rotated
            // block there is not shifted back into place.
            if (processedImage.CustomPosition.HasValue)
            {
                // nothing here
            }
            else if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a180)
            {
                // A half turn about the top-left swings the block up and to the left by its full
                // size. Moving the pivot to the block's bottom-right corner lands it back on the
                // unrotated rectangle.
                left += waterWidth;
                top += waterHeight;
            }
            else if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a90)
            {
                // A clockwise quarter turn about the pivot puts the block to its left, waterHeight
                // wide and waterWidth tall. Left and centre columns therefore move the pivot right
                // by waterHeight to keep the left edge in place.
                if (processedImage.Settings.Side == WatermarkSide.LeftTop
                    || processedImage.Settings.Side == WatermarkSide.LeftCenter)
                {
                    left += waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.LeftBottom)
                {
                    // Bottom rows also raise the pivot so the taller rotated block still ends 10
                    // pixels above the bottom. With 200 by 40 text on an 800-high photo, top goes
                    // from 750 to 750 - 200 + 40 = 590, and the block spans 590 to 790.
                    left += waterHeight;
                    top += -waterWidth + waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.CenterTop
                         || processedImage.Settings.Side == WatermarkSide.CenterCenter)
                {
                    left += waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.CenterBottom)
                {
                    left += waterHeight;
                    top += -waterWidth + waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.RightTop
                         || processedImage.Settings.Side == WatermarkSide.RightCenter)
                {
                    // Moving the pivot right by waterWidth puts it on the right margin. A 200-wide
                    // block on a 1000-wide photo gets pivot 990 and, rotated, spans 950 to 990.
                    left += waterWidth;
                }
                else if (processedImage.Settings.Side == WatermarkSide.RightBottom)
                {
                    left += waterWidth;
                    top += -waterWidth + waterHeight;
                }
            }
            else if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a270)
            {
                // A 270-degree turn puts the block above the pivot and to its right, waterHeight
                // wide. Top and centre rows therefore move the pivot down by waterWidth so the
                // block's top edge stays in place.
                if (processedImage.Settings.Side == WatermarkSide.LeftTop
                    || processedImage.Settings.Side == WatermarkSide.LeftCenter)
                {
                    top += waterWidth;
                }
                else if (processedImage.Settings.Side == WatermarkSide.LeftBottom)
                {
                    // For bottom rows the pivot moves down to the bottom margin, since the rotated
                    // block rises waterWidth above it.
                    top += waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.CenterTop
                         || processedImage.Settings.Side == WatermarkSide.CenterCenter)
                {
                    top += waterWidth;
                }
                else if (processedImage.Settings.Side == WatermarkSide.CenterBottom)
                {
                    top += waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.RightTop
                         || processedImage.Settings.Side == WatermarkSide.RightCenter)
                {
                    top += waterWidth;
                    // Right columns also move the pivot left so that the rotated block,
                    // waterHeight wide, ends at the right margin: left becomes photo width - 10 -
                    // waterHeight.
                    left += waterWidth - waterHeight;
                }
                else if (processedImage.Settings.Side == WatermarkSide.RightBottom)
                {
                    left += waterWidth - waterHeight;
                    top += waterHeight;
                }
            }

            // A quarter turn swaps the block's width and height, so the centre presets move it by
            // half the difference to keep the rotated block centred.
            if (!processedImage.CustomPosition.HasValue
                && (processedImage.Settings.WatermarkAngle == WatermarkAngle.a90
                    || processedImage.Settings.WatermarkAngle == WatermarkAngle.a270))
            {
                if (processedImage.Settings.Side == WatermarkSide.CenterTop
                    || processedImage.Settings.Side == WatermarkSide.CenterCenter
                    || processedImage.Settings.Side == WatermarkSide.CenterBottom)
                    left += (waterWidth - waterHeight)/2.0;

                if (processedImage.Settings.Side == WatermarkSide.LeftCenter
                    || processedImage.Settings.Side == WatermarkSide.CenterCenter
                    || processedImage.Settings.Side == WatermarkSide.RightCenter)
                    top += (waterHeight - waterWidth)/2.0;
            }
            #endregion

            // The translation is pushed before the rotation, so the rotation turns about the
            // computed pivot and all drawing below uses block coordinates starting at 0,0.
            dc.PushTransform(new TranslateTransform(left, top));
            dc.PushTransform(new RotateTransform(
                processedImage.Settings.WatermarkAngle == WatermarkAngle.a0
                ? 0
                : processedImage.Settings.WatermarkAngle == WatermarkAngle.a90
                ? 90
                : processedImage.Settings.WatermarkAngle == WatermarkAngle.a180
                ? 180
                : processedImage.Settings.WatermarkAngle == WatermarkAngle.a270
                ? 270
                : 0));


            // Exactly one branch runs for each of the four content types. With any other value the
            // block is measured and placed, but nothing is drawn.
            if (processedImage.Settings.ContentType == ContentType.OnlyImage)
            {
                #region Draw only image
                if (haveImage)
                    dc.DrawImage(imageSource, new Rect(0, 0, imageWidth, imageHeight));
                #endregion
            }
            else if (processedImage.Settings.ContentType == ContentType.OnlyText)
            {
                #region Draw only text
                if (haveText)
                {
                    // Centres the text vertically in the block, so 40-high text in an 80-high
                    // block starts at 20.
                    var top1 = waterHeight/2.0 - textHeight/2.0;
                    // The text's slot is the right-hand textWidth of the block, which here is the
                    // whole block. Left alignment puts the origin at the slot's start, while
                    // centre and right alignment move it by half or all of textWidth to match
                    // where FormattedText lays such text relative to its origin.
                    var left1 = formattedText.TextAlignment == TextAlignment.Center
                                    ? waterWidth - textWidth/2.0
                                    : formattedText.TextAlignment == TextAlignment.Right
                                          ? waterWidth
                                          : waterWidth - textWidth;

                    // Turning the text into geometry lets it be filled with Color and outlined
                    // with a pen in the Stroke colour and StrokeWidth.
                    var geometry = formattedText.BuildGeometry(new Point(left1, top1));

                    dc.DrawGeometry(
                        new SolidColorBrush(processedImage.Settings.Color),
                        new Pen(new SolidColorBrush(processedImage.Settings.Stroke), processedImage.Settings.StrokeWidth),
                        geometry);
                }
                #endregion
            }
            else if (processedImage.Settings.ContentType == ContentType.ImageBeforeText)
            {
                #region Draw image then text

                if (haveImage)
                {
                    // The logo starts at the block's left edge, centred vertically. The text then
                    // fills the slot after the logo and the 10-pixel gap.
                    var top1 = waterHeight / 2.0 - imageHeight / 2.0;
                    dc.DrawImage(imageSource, new Rect(0, top1, imageWidth, imageHeight));
                }

                if (haveText)
                {
                    var top1 = waterHeight / 2.0 - textHeight / 2.0;
                    var left1 = formattedText.TextAlignment == TextAlignment.Center
                                    ? waterWidth - textWidth/2.0
                                    : formattedText.TextAlignment == TextAlignment.Right
                                          ? waterWidth
                                          : waterWidth - textWidth;

                    var geometry = formattedText.BuildGeometry(new Point(left1, top1));

                    dc.DrawGeometry(
                        new SolidColorBrush(processedImage.Settings.Color),
                        new Pen(new SolidColorBrush(processedImage.Settings.Stroke), processedImage.Settings.StrokeWidth),
                        geometry);
                }
                #endregion
            }
            else if (processedImage.Settings.ContentType == ContentType.TextBeforeImage)
            {
                #region Draw text then image

                if (haveText)
                {
                    // With the text first, its slot is the block's left-hand textWidth. Left
                    // alignment starts at 0, and centre and right alignment shift the origin by
                    // half or all of textWidth.
                    var top1 = waterHeight/2.0 - textHeight/2.0;
                    var left1 = formattedText.TextAlignment == TextAlignment.Center
                                    ? textWidth/2.0
                                    : formattedText.TextAlignment == TextAlignment.Right
                                          ? textWidth
                                          : 0;

                    var geometry = formattedText.BuildGeometry(new Point(left1, top1));

                    dc.DrawGeometry(
                        new SolidColorBrush(processedImage.Settings.Color),
                        new Pen(new SolidColorBrush(processedImage.Settings.Stroke), processedImage.Settings.StrokeWidth),
                        geometry);
                }

                if (haveImage)
                {
                    var top1 = waterHeight/2.0 - imageHeight/2.0;
                    // The logo is pinned to the block's right edge, after the text and the gap.
                    dc.DrawImage(imageSource, new Rect(waterWidth - imageWidth, top1, imageWidth, imageHeight));
                }

                #endregion
            }

            // Returns the rotated block's bounds in photo coordinates, derived from the pivot. At
            // 90 degrees the block lies waterHeight to the pivot's left, at 180 it lies up and to
            // the left by its full size, and at 270 it lies waterWidth above the pivot. The same
            // rule holds around a custom position.
            if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a0)
                return new Rect(left, top, waterWidth, waterHeight);
            if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a90)
                return new Rect(left - waterHeight, top, waterHeight, waterWidth);
            if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a180)
                return new Rect(left - waterWidth, top - waterHeight, waterWidth, waterHeight);
            if (processedImage.Settings.WatermarkAngle == WatermarkAngle.a270)
                return new Rect(left, top - waterWidth, waterHeight, waterWidth);
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Decodes encoded image bytes straight to the final size and rotates them by the given
        /// quarter turn; null bytes give null. The result is frozen, so it can be read from any
        /// thread.
        /// </summary>
        internal static BitmapSource CreateImage(
            Byte[] imageData, 
            WatermarkAngle rotateAngle,
            int width, 
            int height
            )
        {
            if (imageData == null)
            {
                return null;
            }

            var img = new BitmapImage();
            img.BeginInit();

            // Decoding happens before rotation, so for 90 and 270 the decode size swaps width and
            // height. Asking for 400 by 300 decodes at 300 by 400, and the rotation turns that
            // back into 400 by 300.
            var needFlip = rotateAngle == WatermarkAngle.a90
                           || rotateAngle == WatermarkAngle.a270;

            img.DecodePixelWidth = needFlip ? height : width;
            img.DecodePixelHeight = needFlip ? width : height;

            img.StreamSource = new MemoryStream(imageData);
            img.CreateOptions = BitmapCreateOptions.None;
            img.CacheOption = BitmapCacheOption.Default;
            img.EndInit();
            img.Freeze();

            // Any angle other than the three rotated values, a0 included, maps to 0, so the image
            // is only scaled.
            var rotateValue = rotateAngle == WatermarkAngle.a90
                           ? 90
                           : rotateAngle == WatermarkAngle.a180
                           ? 180
                           : rotateAngle == WatermarkAngle.a270
                           ? 270
                           : 0;

            var rotImg = new TransformedBitmap(img, new RotateTransform(rotateValue, 0.5, 0.5));
            rotImg.Freeze();
            return rotImg;
        }

        #endregion

        #region Static helper methods

        /// <summary>
        /// Reads only the pixel size of the image. A null or empty path and a missing file both
        /// throw before the file is opened.
        /// </summary>
        internal static System.Drawing.Size GetImageSize(string filePath)
        {
            #region Validation

            if (String.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            if (!File.Exists(filePath))
                throw new ArgumentException("The following file doesn't exist.", "filePath");

            #endregion

            // Read through a stream that is closed on return, so the photo is not left locked
            // until the decoder is collected.
            using (var stream = File.OpenRead(filePath))
            {
                var original = BitmapDecoder.Create(
                    stream,
                    BitmapCreateOptions.None,
                    BitmapCacheOption.None);

                // Only the first frame is measured; any further frames are ignored.
                var firstFrame = original.Frames[0];
                return new System.Drawing.Size(firstFrame.PixelWidth, firstFrame.PixelHeight);
            }
        }

        /// <summary>
        /// Scales a size down to fit within MaxWidth by MaxHeight, keeping the aspect ratio and
        /// never enlarging.
        /// </summary>
        internal static System.Drawing.Size CalculateNewSize(
            System.Drawing.Size currentSize,
            SettingsModel settings)
        {
            #region Validation

            if (settings == null)
                throw new ArgumentNullException("settings");

            // System.Drawing.Size.IsEmpty is true only when both sides are zero, so a size with
            // just one zero side passes this check.
            if (currentSize.IsEmpty)
                throw new ArgumentException("Current size cannot be empty.", "currentSize");

            if (settings.MaxWidth <= 0)
                throw new ArgumentException("maxWidth cannot be less zero.", "settings");

            if (settings.MaxHeight <= 0)
                throw new ArgumentException("maxHeight cannot be less zero.", "settings");

            #endregion

            var imageHeight = currentSize.Height;
            var imageWidth = currentSize.Width;

            // The larger of the two overshoot ratios decides. 4000 by 3000 against a 1000 by 1000
            // limit gives ratios 3 and 4, so 4 is used and the result is 1000 by 750.
            var shrinkRatio = Math.Max(imageHeight / Convert.ToSingle(settings.MaxHeight),
                                       imageWidth / Convert.ToSingle(settings.MaxWidth));

            // A photo already inside the limits gets ratio 1 and keeps its size.
            shrinkRatio = Math.Max(shrinkRatio, 1);  //ratio cannot be less than 1

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // rather than truncating.
            var newImageHeight = Convert.ToInt32(imageHeight / shrinkRatio);
            var newImageWidth = Convert.ToInt32(imageWidth / shrinkRatio);

            return new System.Drawing.Size(newImageWidth, newImageHeight);
        }

        /// <summary>
        /// Rasterises a finished DrawingImage at its own size and writes it as JPEG, BMP, PNG or
        /// GIF.
        /// </summary>
        static internal void SaveWatermarkedImageTo(DrawingImage drawingImage, string outputPath, ImageFormat format)
        {
            #region Validation

            if (drawingImage == null)
                throw new ArgumentNullException("drawingImage");

            if (String.IsNullOrEmpty(outputPath))
                throw new ArgumentNullException("outputPath");

            #endregion

            // The drawing's size in device-independent units becomes the bitmap's pixel size,
            // rounded to whole pixels.
            var height = Convert.ToInt32(drawingImage.Height);
            var width = Convert.ToInt32(drawingImage.Width);

            // The DrawingImage is drawn into a visual because RenderTargetBitmap renders visuals.
            // The context must be closed before rendering so that its content is committed.
            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawImage(drawingImage, new Rect(0, 0, width, height));
            drawingContext.Close();

            // 96 dots per inch = divide pixels by 96 to get size in inches
            var renderTargetBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            renderTargetBitmap.Render(drawingVisual);

            #region Encoding

            // For any format other than JPEG, BMP, PNG or GIF, no encoder is chosen and nothing is
            // written, with no error raised.
            BitmapEncoder encoder = null;

            if (format == ImageFormat.Jpeg)
                encoder = new JpegBitmapEncoder();

            if (format == ImageFormat.Bmp)
                encoder = new BmpBitmapEncoder();

            if (format == ImageFormat.Png)
                encoder = new PngBitmapEncoder();

            if (format == ImageFormat.Gif)
                encoder = new GifBitmapEncoder();

            if (encoder != null)
            {
                encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                // File.Create replaces any existing file at the path, and the using block closes
                // it once the single frame is encoded.
                using (var stream = File.Create(outputPath))
                {
                    encoder.Save(stream);
                }
            }
            
            #endregion
        }

        /// <summary>
        /// Makes a frozen bitmap that fits inside width by height while keeping the aspect ratio.
        /// Unlike CalculateNewSize, it also enlarges images smaller than the box.
        /// </summary>
        public static BitmapImage CreateThumbnailImage(string imageUri, Int32 width, Int32 height)
        {
            var image = global::System.Drawing.Image.FromFile(imageUri);

            var originalWidth = image.Width;
            var originalHeight = image.Height;

            var widthFactor = (double)width / originalWidth;
            var heightFactor = (double)height / originalHeight;
            // The smaller factor wins so that both sides fit. 4000 by 3000 into 200 by 200 gives
            // factors 0.05 and about 0.067, so 0.05 is used and the thumbnail is 200 by 150.
            var factor = (widthFactor <= heightFactor ? widthFactor : heightFactor);

            // The int casts truncate toward zero, so a side can come out one pixel short.
            originalWidth = (int)(originalWidth * factor);
            originalHeight = (int)(originalHeight * factor);

            var bitmap = new global::System.Drawing.Bitmap(originalWidth, originalHeight);
            var graphics = global::System.Drawing.Graphics.FromImage(bitmap);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(image, 0, 0, originalWidth, originalHeight);
            graphics.Dispose();
            image.Dispose();

            // The scaled GDI+ bitmap is re-encoded as BMP into memory so that WPF can decode it
            // into a BitmapImage.
            var ms = new MemoryStream();
            bitmap.Save(ms, global::System.Drawing.Imaging.ImageFormat.Bmp);

            var thumbImage = new BitmapImage();
            thumbImage.BeginInit();
            thumbImage.StreamSource = ms;
            thumbImage.EndInit();
            // Freezing lets the thumbnail be used from threads other than the one that created it.
            thumbImage.Freeze();

            bitmap.Dispose();

            return thumbImage;
        }

        #endregion
    }
}
