/*
 * Exposes the watermark settings to the settings view by reading and writing straight through to
 * one SettingsModel, with display-only values added on top. Most setters just store the value.
 * Some also raise change notifications for the dependent visibility, alignment or title
 * properties. Option lists for the combo boxes are rebuilt on every read with localized labels.
 * The colour and angle properties translate between the model's raw values and the shared
 * ColorDefinition and AngleDefinition entries. A design-time instance and a command for picking
 * the watermark image complete the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NorreZo.Properties;
using NorreZo.Utils.Mvvm;
using Microsoft.Win32;

namespace NorreZo.UiModules.SettingsModule
{
  public class SettingsViewModel : ViewModelBase
  {
    private readonly SettingsModel _model;

    public string Text
    {
      get
      {
        return _model.Text;
      }
      set
      {
        // Equal values return early. A change may add or remove a line break, so the alignment
        // visibility and the effective editor alignment are announced.
        if (_model.Text == value)
          return;
        _model.Text = value;
        RaisePropertyChanged(() => this.TextAlignmentVisibility);
        RaisePropertyChanged(() => this.TextEditorAligment);
      }
    }

    public FontFamily FontName
    {
      get
      {
        // A fresh FontFamily is built from the stored name on each read, and the setter stores its
        // Source, the name it was made from.
        return new FontFamily(_model.FontName);
      }
      set
      {
        _model.FontName = value.Source;
        RaisePropertyChanged(() => this.FontName);
      }
    }

    public int Opacity
    {
      get
      {
        return _model.Opacity;
      }
      set
      {
        _model.Opacity = value;
        // Only the title is announced, since it embeds this value through a localized format
        // string.
        RaisePropertyChanged(() => this.OpacityTitle);
      }
    }

    public string OpacityTitle
    {
      get
      {
        return string.Format(Resources.SettingsViewModel_OpacityTitle_Opacity___0__, Opacity);
      }
    }

    public int FontSize
    {
      get
      {
        return _model.FontSize;
      }
      set
      {
        // Pass-through setters like this one store the value and raise no notification.
        _model.FontSize = value;
      }
    }

    public TextAlignment TextAlignment
    {
      get
      {
        return _model.TextAlignment;
      }
      set
      {
        _model.TextAlignment = value;
        RaisePropertyChanged(() => this.TextEditorAligment);
      }
    }

    public TextAlignment TextEditorAligment
    {
      get
      {
        // Alignment only matters for multi-line text, so single-line text is edited left-aligned.
        // With a line break and Center stored, this gives Center; without a line break it gives
        // Left whatever is stored.
        return TextAlignmentVisibility == Visibility.Visible ? TextAlignment : TextAlignment.Left;
      }
    }

    public AngleDefinition WatermarkAngle
    {
      get
      {
        return new AngleDefinition(_model.WatermarkAngle);
      }
      set
      {
        // Only the wrapped enum value is kept, so any AngleDefinition with the same angle stores
        // the same setting.
        _model.WatermarkAngle = value.Angle;
      }
    }

    public ColorDefinition Color
    {
      get
      {
        // First picks the earliest named colour with an equal value, so where two names share a
        // value the first one listed is shown. A colour that matches no name makes First throw
        // InvalidOperationException.
        return ColorDefinition.AllColors.First(x => x.Color == _model.Color);
      }
      set
      {
        _model.Color = value.Color;
      }
    }

    public ColorDefinition Stroke
    {
      get
      {
        // Same lookup as Color, with the same rules for shared values and unmatched colours.
        return ColorDefinition.AllColors.First(x => x.Color == _model.Stroke);
      }
      set
      {
        _model.Stroke = value.Color;
      }
    }

    public int StrokeWidth
    {
      get
      {
        return _model.StrokeWidth;
      }
      set
      {
        _model.StrokeWidth = value;
      }
    }

    public bool IsBold
    {
      get
      {
        return _model.IsBold;
      }
      set
      {
        _model.IsBold = value;
      }
    }

    public bool IsItalic
    {
      get
      {
        return _model.IsItalic;
      }
      set
      {
        _model.IsItalic = value;
      }
    }

    public bool IsUnderline
    {
      get
      {
        return _model.IsUnderline;
      }
      set
      {
        _model.IsUnderline = value;
      }
    }

    public bool IsSettingsShown
    {
      get
      {
        return _model.IsSettingsShown;
      }
      set
      {
        _model.IsSettingsShown = value;
      }
    }

    public WatermarkSide Side
    {
      get
      {
        return _model.Side;
      }
      set
      {
        _model.Side = value;
      }
    }

    public int MaxWidth
    {
      get
      {
        return _model.MaxWidth;
      }
      set
      {
        _model.MaxWidth = value;
      }
    }

    public int MaxHeight
    {
      get
      {
        return _model.MaxHeight;
      }
      set
      {
        _model.MaxHeight = value;
      }
    }

    public int RelativeImageSize
    {
      get
      {
        return _model.RelativeImageSize;
      }
      set
      {
        _model.RelativeImageSize = value;
      }
    }

    public FontSizeType FontSizeType
    {
      get
      {
        return _model.FontSizeType;
      }
      set
      {
        _model.FontSizeType = value;
      }
    }

    public FontSizeType ImageSizeType
    {
      get
      {
        return _model.ImageSizeType;
      }
      set
      {
        _model.ImageSizeType = value;
      }
    }

    public bool KeepOriginalSize
    {
      get
      {
        return _model.KeepOriginalSize;
      }
      set
      {
        // The early return skips a redundant notification, and a real change flips whether the
        // resize options are shown.
        if (_model.KeepOriginalSize == value)
          return;
        _model.KeepOriginalSize = value;
        RaisePropertyChanged(() => this.ResizeOptionsVisibility);
      }
    }

    public Visibility ResizeOptionsVisibility
    {
      get
      {
        // Resize options are hidden while the original size is kept.
        return KeepOriginalSize ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public ContentType ContentType
    {
      get
      {
        return _model.ContentType;
      }
      set
      {
        if (_model.ContentType == value)
          return;
        _model.ContentType = value;
        RaisePropertyChanged(() => this.ImageEditorVisibility);
        RaisePropertyChanged(() => this.TextEditorVisibility);
      }
    }

    public Visibility ImageEditorVisibility
    {
      get
      {
        // Each editor hides only for the content type that excludes it, so both show for the two
        // combined types. OnlyText hides the image editor and OnlyImage hides the text editor.
        return ContentType == ContentType.OnlyText ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public Visibility TextEditorVisibility
    {
      get
      {
        return ContentType == ContentType.OnlyImage ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public string ImagePath
    {
      get
      {
        // An unset path is displayed as the literal "None" rather than as empty text.
        if (string.IsNullOrEmpty(_model.ImagePath))
          return "None";
        else
          return _model.ImagePath;
      }
    }

    public string ImageFileName
    {
      get
      {
        if (string.IsNullOrEmpty(_model.ImagePath))
          return "None";
        else
          return Path.GetFileName(_model.ImagePath);
      }
    }

    public Tuple<WatermarkSide, string>[] PossibleSides
    {
      get
      {
        // A new array with localized labels is built on each read, ordered row by row from top
        // left to bottom right.
        return new Tuple<WatermarkSide, string>[]
        {
          new Tuple<WatermarkSide, string>(WatermarkSide.LeftTop, Resources.SettingsViewModel_PossibleSides_Left_Top),
          new Tuple<WatermarkSide, string>(WatermarkSide.CenterTop, Resources.SettingsViewModel_PossibleSides_Center_Top),
          new Tuple<WatermarkSide, string>(WatermarkSide.RightTop, Resources.SettingsViewModel_PossibleSides_Right_Top),
          new Tuple<WatermarkSide, string>(WatermarkSide.LeftCenter, Resources.SettingsViewModel_PossibleSides_Left_Center),
          new Tuple<WatermarkSide, string>(WatermarkSide.CenterCenter, Resources.SettingsViewModel_PossibleSides_Center_Center),
          new Tuple<WatermarkSide, string>(WatermarkSide.RightCenter, Resources.SettingsViewModel_PossibleSides_Right_Center),
          new Tuple<WatermarkSide, string>(WatermarkSide.LeftBottom, Resources.SettingsViewModel_PossibleSides_Left_Bottom),
          new Tuple<WatermarkSide, string>(WatermarkSide.CenterBottom, Resources.SettingsViewModel_PossibleSides_Center_Bottom),
          new Tuple<WatermarkSide, string>(WatermarkSide.RightBottom, Resources.SettingsViewModel_PossibleSides_Right_Bottom)
        };
      }
    }

    public Dictionary<ContentType, string> PossibleContentTypes
    {
      get
      {
        // Rebuilt on each read like the other option lists; the keys are the stored enum values
        // and the values are the localized labels.
        return new Dictionary<ContentType, string>()
        {
          { ContentType.ImageBeforeText, Resources.SettingsViewModel_PossibleContentTypes_Image_Before_Text },
          { ContentType.TextBeforeImage, Resources.SettingsViewModel_PossibleContentTypes_Text_Before_Image },
          { ContentType.OnlyImage, Resources.SettingsViewModel_PossibleContentTypes_Only_Image },
          { ContentType.OnlyText, Resources.SettingsViewModel_PossibleContentTypes_Only_Text }
        };
      }
    }

    public Dictionary<TextAlignment, string> AllTextAlignment
    {
      get
      {
        return new Dictionary<TextAlignment, string>()
        {
          { TextAlignment.Center , Resources.SettingsViewModel_AllTextAlignment_Center},
          { TextAlignment.Justify , Resources.SettingsViewModel_AllTextAlignment_Justify},
          { TextAlignment.Left , Resources.SettingsViewModel_AllTextAlignment_Left},
          { TextAlignment.Right , Resources.SettingsViewModel_AllTextAlignment_Right}
        };
      }
    }

    public Dictionary<FontSizeType, string> AllFontSizeTypes
    {
      get
      {
        return new Dictionary<FontSizeType, string>()
        {
          { FontSizeType.Percents, Resources.SettingsViewModel_AllFontSizeTypes_Percents },
          { FontSizeType.Pixels, Resources.SettingsViewModel_AllFontSizeTypes_Pixels }
        };
      }
    }

    public Visibility TextAlignmentVisibility
    {
      get
      {
        // Contains here is LINQ over the characters. A Windows line break ends in '\n', so any
        // multi-line text counts.
        return Text.Contains('\n') ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    public Array PossibleWatermarkAngle
    {
      get
      {
        return AngleDefinition.AllAngles;
      }
    }

    public SettingsViewModel(SettingsModel model)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      _model = model;
    }

    public static SettingsViewModel Designer
    {
      get
      {
        // Sample settings for design-time binding. The text is multi-line, an image path is set,
        // the content type is a combined one and resizing is allowed, so the alignment, image,
        // text and resize editors are all visible.
        var model = new SettingsModel
          {
            Text = "NorreZo" + Environment.NewLine + "http://www.watermark-tool.example",
            ImagePath = "d:\\image.png",
            KeepOriginalSize = false,
            ContentType = ContentType.ImageBeforeText
          };

        return new SettingsViewModel(model);
      }
    }

    public SimpleCommand OpenWatermarkImageCommand
    {
      get
      {
        // A new command object is handed out on each read.
        return new SimpleCommand(OnOpenWatermarkImageCommand);
      }
    }

    private void OnOpenWatermarkImageCommand()
    {
      var dialog = new OpenFileDialog();
      dialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG)|*.BMP;*.JPG;*.JPEG;*.PNG|All files (*.*)|*.*";
      // ShowDialog returns true only when a file was picked; on cancel nothing changes.
      if (dialog.ShowDialog(Application.Current.MainWindow).Value)
      {
        _model.ImagePath = dialog.FileName;
        // Both display properties derive from the path, so they are announced together.
        RaisePropertyChanged(() => this.ImagePath);
        RaisePropertyChanged(() => this.ImageFileName);
      }
    }
  }
}
