/*
 * Shows a ProcessedImage with its watermark drawn on top, and lets the user drag the watermark
 * with the left mouse button. The Image and Settings properties move RefreshPicture from the old
 * object's change events to the new one's, so changes to position, rotation or settings redraw the
 * picture. RefreshPicture redraws the single DrawingGroup that the constructor wraps as Source,
 * and stores the watermark rectangle in _bounds. The mouse handlers turn the cursor position into
 * image pixels and start a drag only on a press inside _bounds. While dragging, they write a
 * clamped CustomPosition, whose change event triggers the next redraw.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using NorreZo.Domain;
using NorreZo.UiModules.SettingsModule;
using NorreZo.Utils.Watermark;
using Point = System.Windows.Point;

namespace NorreZo.Controls
{
    public class WatermarkedImage : System.Windows.Controls.Image
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image",
            typeof(ProcessedImage),
            typeof(WatermarkedImage),
            new PropertyMetadata(null, OnImageChanged));

        public SettingsModel Settings
        {
            get { return (SettingsModel)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
            "Settings",
            typeof(SettingsModel),
            typeof(WatermarkedImage),
            new PropertyMetadata(null, OnSettingsChanged));

        public ProcessedImage Image
        {
            get { return (ProcessedImage)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = (WatermarkedImage)d;
            image.OnImageChanged((ProcessedImage)e.OldValue, (ProcessedImage)e.NewValue);
        }

        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = (WatermarkedImage)d;
            image.OnSettingsChanged((SettingsModel)e.OldValue, (SettingsModel)e.NewValue);
        }

        /// <summary>
        /// Only the Changed subscription moves here. Unlike an image change, nothing is redrawn at
        /// once, so the picture updates when the new settings next raise Changed or another event
        /// fires.
        /// </summary>
        private void OnSettingsChanged(SettingsModel oldValue, SettingsModel newValue)
        {
            if (oldValue != null) oldValue.Changed -= RefreshPicture;
            if (newValue != null) newValue.Changed += RefreshPicture;
        }

        /// <summary>
        /// The one drawing shown through Source. Each refresh replaces its content through Open, so
        /// Source never has to be reassigned.
        /// </summary>
        private readonly DrawingGroup _drawingGroup = new DrawingGroup();
        /// <summary>
        /// Offset of the grab point from the watermark's top-left corner, in image pixels. It is
        /// non-null only while a drag is in progress.
        /// </summary>
        private Point? _diff;
        /// <summary>
        /// Watermark rectangle in image pixel coordinates, as returned by WatermarkHelper.OnRender
        /// at the last redraw. It is used both for hit tests and for clamping drags.
        /// </summary>
        private Rect _bounds;

        public WatermarkedImage()
        {
            Source = new DrawingImage(_drawingGroup);
        }

        private void OnImageChanged(ProcessedImage oldValue, ProcessedImage newValue)
        {
            if (oldValue != null)
            {
                oldValue.CustomPositionChanged -= RefreshPicture;
                oldValue.RotateAngleChanged -= RefreshPicture;
            }

            if (newValue != null)
            {
                newValue.CustomPositionChanged += RefreshPicture;
                newValue.RotateAngleChanged += RefreshPicture;
            }
            // Redraws at once, so the control shows the new image, or shows nothing when newValue
            // is null.
            RefreshPicture();
        }

        private void RefreshPicture()
        {
            if (Image == null)
            {
                // Opening and closing the group without drawing anything clears its content, so no
                // stale picture stays visible.
                _drawingGroup.Open().Close();
            }
            else
            {
                DrawingContext drawingContext = _drawingGroup.Open();

                // The image is drawn at its pixel size, so one drawing unit equals one image
                // pixel. GetMousePosition relies on this when it maps mouse coordinates.
                drawingContext.DrawImage(Image.FullImage, new Rect(0, 0, Image.FullImage.PixelWidth, Image.FullImage.PixelHeight));
                _bounds = WatermarkHelper.OnRender(Image, drawingContext);

                drawingContext.Close();
            }
        }

        /// <summary>
        /// Scales the control-relative cursor position back to image pixels, using the width ratio
        /// for both axes. For example, a 2000 px wide image shown at an ActualWidth of 500 gives a
        /// scale of 0.25, so a cursor at (100, 40) maps to (400, 160). It reads Image.FullImage, so
        /// it needs a non-null Image.
        /// </summary>
        private Point GetMousePosition(MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition(this);
            double scale = ActualWidth / Image.FullImage.PixelWidth;
            return new Point(mousePosition.X / scale, mousePosition.Y / scale);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Point mousePosition = GetMousePosition(e);
            if (Source != null && _bounds.Contains(mousePosition))
            {

                // The new top-left corner is always the cursor minus this offset, so the watermark
                // moves with the cursor instead of jumping its corner onto it.
                _diff = new Point(mousePosition.X - _bounds.X, mousePosition.Y - _bounds.Y);

                // Capture keeps move and release events coming even when the cursor leaves the
                // control. Handled keeps the press from bubbling up to the window's drag handler.
                CaptureMouse();
                e.Handled = true;
                
                // While dragging, the closed-hand cursor is loaded from the application's resource
                // stream.
                var handle = new System.Uri("NorreZo;component/Styles/CursorHand.cur", System.UriKind.RelativeOrAbsolute);
                StreamResourceInfo si = Application.GetResourceStream(handle);
                Cursor = new System.Windows.Input.Cursor(si.Stream);
            }

            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {

            // Only a press that started a drag sets _diff, so only then is capture released and
            // the cursor reset.
            if (_diff != null)
            {
                _diff = null;

                ReleaseMouseCapture();
                Cursor = Cursors.Arrow;
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point mousePosition = GetMousePosition(e);
            if (_diff != null)
            {
                // Clamps the top-left corner so the watermark stays at least 5 px from every edge.
                // For example, with an image 1000 px wide and a watermark 200 px wide, x is held
                // within 5 to 795.
                double x = mousePosition.X - _diff.Value.X;
                if (x < 5) x = 5;
                if (x > Image.FullImage.PixelWidth - _bounds.Width - 5) x = Image.FullImage.PixelWidth - _bounds.Width - 5;

                double y = mousePosition.Y - _diff.Value.Y;
                if (y < 5) y = 5;
                if (y > Image.FullImage.PixelHeight - _bounds.Height - 5) y = Image.FullImage.PixelHeight - _bounds.Height - 5;

                // Which corner of the bounds CustomPosition stores depends on the angle: top-left
                // for a0, top-right for a90, bottom-right for a180 and bottom-left for a270. Any
                // other angle value leaves the position unchanged.
                if (Image.Settings.WatermarkAngle == WatermarkAngle.a0)
                    Image.CustomPosition = new Point(x, y);
                else if (Image.Settings.WatermarkAngle == WatermarkAngle.a90)
                    Image.CustomPosition = new Point(x + _bounds.Width, y);
                else if (Image.Settings.WatermarkAngle == WatermarkAngle.a180)
                    Image.CustomPosition = new Point(x + _bounds.Width, y + _bounds.Height);
                else if (Image.Settings.WatermarkAngle == WatermarkAngle.a270)
                    Image.CustomPosition = new Point(x, y + _bounds.Height);
            }
            else if (Source != null && _bounds.Contains(mousePosition))
            {
                // Hovering over the watermark without dragging shows the open-hand cursor.
                var handle = new System.Uri("NorreZo;component/Styles/CursorOpenHand.cur", System.UriKind.RelativeOrAbsolute);
                StreamResourceInfo si = Application.GetResourceStream(handle);
                Cursor = new System.Windows.Input.Cursor(si.Stream);
            }
            else
            {
                Cursor = Cursors.Arrow;
            }

            base.OnMouseMove(e);
        }
    }
}
