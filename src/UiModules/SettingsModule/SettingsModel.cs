/*
 * Holds the watermark and window options as properties, saves them as XML and tells listeners when
 * an option changes. Most setters follow one pattern: they return if the value is unchanged, store
 * it, and then raise Changed, so listeners react only to real changes. IsSettingsShown and
 * Localization store their values without a comparison or an event. Load and Save use
 * XmlSerializer over the public read/write properties, with the file location from FilePath. The
 * field initializers supply the defaults for a fresh install and for any property missing from a
 * saved file.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace NorreZo.UiModules.SettingsModule
{
    public class SettingsModel
    {
        #region Public events

        /// <summary>
        /// Raised after a setter stores a different value; an instance produced by Load starts with
        /// no subscribers, so deserialization notifies no one.
        /// </summary>
        internal event ThreadStart Changed;

        #endregion

        #region Text

        public string Text
        {
            get { return _text; }
            set
            {
                // String == is ordinal, so a change in letter case alone still counts and raises
                // Changed.
                if (_text == value)
                    return;
                _text = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region Opacity

	    public int Opacity
	    {
            get { return _opacity; }
            set
            {
                // Stored as given with no range check.
                if (_opacity == value)
                    return;
                _opacity = value;
                if (Changed != null)
                    Changed();
            }
	    }

        #endregion

        #region bool IsBold

        public bool IsBold
        {
            get { return _isBold; }
            set
            {
                if(_isBold == value)
                    return;
                _isBold = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region IsSettingsShown

        public bool IsSettingsShown
        {
            get { return _isSettingsShown; }
            set
            {
                // No comparison and no Changed event, so toggling this never notifies Changed
                // listeners, though Save still writes it.
                _isSettingsShown = value;
            }
        }

        #endregion

        #region bool IsItalic

        public bool IsItalic
        {
            get { return _isItalic; }
            set
            {
                if(_isItalic == value)
                    return;
                _isItalic = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region FontSizeType FontSizeType

        public FontSizeType FontSizeType
        {
            get { return _fontSizeType; }
            set
            {
                if (_fontSizeType == value)
                    return;
                _fontSizeType = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region FontSizeType ImageSizeType

        /// <summary>
        /// Reuses the FontSizeType enum and, like FontSizeType, defaults to Percents.
        /// </summary>
        public FontSizeType ImageSizeType
        {
            get { return _imageSizeType; }
            set
            {
                if (_imageSizeType == value)
                    return;
                _imageSizeType = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region TextAlignment TextAlignment

        public TextAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                if (_textAlignment == value)
                    return;
                _textAlignment = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region bool IsUnderline

        public bool IsUnderline
        {
            get { return _isUnderline; }
            set
            {
                if(_isUnderline == value)
                    return;
                _isUnderline = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region int StrokeWidth

        public int StrokeWidth
        {
            get { return _strokeWidth; }
            set
            {
                if(_strokeWidth == value)
                    return;
                _strokeWidth = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region int RelativeImageSize

        public int RelativeImageSize
        {
            get { return _relativeImageSize; }
            set
            {
                if (_relativeImageSize == value)
                    return;
                _relativeImageSize = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region WatermarkAngle WatermarkAngle

        /// <summary>
        /// Uses the same WatermarkAngle values that ActiveImageModel steps through when rotating an
        /// image.
        /// </summary>
        public WatermarkAngle WatermarkAngle
        {
            get { return _watermarkAngle; }
            set
            {
                if(_watermarkAngle == value)
                    return;
                _watermarkAngle = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region bool KeepOriginalSize

        public bool KeepOriginalSize
        {
            get { return _keepOriginalSize; }
            set
            {
                if (_keepOriginalSize == value)
                    return;
                _keepOriginalSize = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region string FontName

        public string FontName
        {
            get { return _fontName; }
            set
            {
                if(_fontName == value)
                    return;
                _fontName = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region int FontSize

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                if(_fontSize == value)
                    return;
                _fontSize = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region string ImagePath

        /// <summary>
        /// Declared next to its property rather than with the other fields, and it starts null, so
        /// a default instance has no image path.
        /// </summary>
        private string _imagePath;

        public string ImagePath
        {
            get{return _imagePath;}
            set
            {
                if(_imagePath == value)
                    return;
                _imagePath = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region Color Color

        public Color Color
        {
            get { return _color; }
            set
            {
                // Color equality compares the channel values, so assigning an equal color built
                // separately raises nothing.
                if(_color == value)
                    return;
                _color = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region Color Stroke

        public Color Stroke
        {
            get { return _stroke; }
            set
            {
                if(_stroke == value)
                    return;
                _stroke = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region WatermarkSide Side

        public WatermarkSide Side
        {
            get { return _side; }
            set
            {
                if (_side == value)
                    return;
                _side = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region ContentType ContentType

        /// <summary>
        /// Defaults to OnlyText through the field initializer below.
        /// </summary>
        public ContentType ContentType
        {
            get { return _contentType; }
            set
            {
                if(_contentType == value)
                    return;
                _contentType = value;
                if(Changed != null)
                    Changed();
            }
        }

        #endregion

        #region int MaxWidth

        public int MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                if(_maxWidth == value)
                    return;
                _maxWidth = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        #region int MaxHeight

        public int MaxHeight
        {
            get { return _maxHeight; }
            set
            {
                if(_maxHeight == value)
                    return;
                _maxHeight = value;
                if (Changed != null)
                    Changed();
            }
        }

        #endregion

        /// <summary>
        /// XmlSerializer creates the object through the parameterless constructor, so these
        /// initializers run before the XML values are applied and remain for any element the file
        /// lacks.
        /// </summary>
        private string _text = "www.watermark-sample.example";
        private string _fontName = "Segoe UI";
        private int _fontSize = 5;
        private Color _color = Colors.White;
        private Color _stroke = Colors.Black;
        private int _strokeWidth = 1;
        private WatermarkSide _side = WatermarkSide.RightBottom;
        private int _maxWidth = 300;
        private int _maxHeight = 300;
        private bool _isBold = true;
        private bool _isItalic = false;
        private bool _isUnderline = false;
        private bool _isSettingsShown = true;
        private bool _keepOriginalSize = true;
        private ContentType _contentType = NorreZo.UiModules.SettingsModule.ContentType.OnlyText;
        private int _opacity = 100;
        private WatermarkAngle _watermarkAngle = WatermarkAngle.a0;
        private TextAlignment _textAlignment = TextAlignment.Center;
        private FontSizeType _fontSizeType = FontSizeType.Percents;
        private FontSizeType _imageSizeType = FontSizeType.Percents;
        private int _relativeImageSize = 7;
        /// <summary>
        /// Starts empty, and because its setter has no check, setting Localization never raises
        /// Changed.
        /// </summary>
        private string _localization = string.Empty;

        /// <summary>
        /// Resolves to settings.xml in a NorreZo folder under the local application data path.
        /// Each read creates the folder if it is absent, so both Load and Save can open the file.
        /// </summary>
        private static string FilePath
        {
            get
            {
                var localAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var settingsFolder = Path.Combine(localAppDataFolderPath, "NorreZo");
                var settingsPath = Path.Combine(settingsFolder, "settings.xml");
                if(!Directory.Exists(settingsFolder))
                    Directory.CreateDirectory(settingsFolder);
                return settingsPath;
            }
        }

        #region string Localization

        public string Localization
        {
            get { return _localization; }
            set { _localization = value; }
        }

        #endregion

        /// <summary>
        /// Returns a default instance when no file exists yet; otherwise the whole object is
        /// rebuilt from XML, and a malformed file makes Deserialize throw InvalidOperationException
        /// to the caller.
        /// </summary>
        internal static SettingsModel Load()
        {
            var filePath = FilePath;
            if (!File.Exists(filePath)) 
                return new SettingsModel();
            // The serializer works from the public read/write properties and needs the implicit
            // public parameterless constructor.
            var s = new XmlSerializer(typeof (SettingsModel));
            // The using block closes the stream even when deserialization throws.
            using (var sr = File.OpenRead(filePath))
                return (SettingsModel) s.Deserialize(sr);
        }

        /// <summary>
        /// Writes the current value of every public read/write property, including IsSettingsShown
        /// and Localization.
        /// </summary>
        internal void Save()
        {
            var filePath = FilePath;
            var s = new XmlSerializer(typeof(SettingsModel));
            // File.Create truncates an existing file, so the old settings are replaced rather than
            // merged.
            using(var fs = File.Create(filePath))
                s.Serialize(fs, this);
        }
    }
}
