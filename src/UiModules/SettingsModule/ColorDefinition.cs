/*
 * Builds the list of named WPF colours once and pairs each name with its Color value for selection
 * controls. ToString gives the name for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace NorreZo.UiModules.SettingsModule
{
  public class ColorDefinition
  {
    private readonly string _colorName;
    private readonly Color _color;
    private static readonly IList<ColorDefinition> _allColors = GetAllColors();

    public static IList<ColorDefinition> AllColors
    {
      get
      {
        return _allColors;
      }
    }

    public string Name
    {
      get
      {
        return _colorName;
      }
    }

    public Color Color
    {
      get
      {
        return _color;
      }
    }

    private ColorDefinition(string colorName, Color color)
    {
      // Null and empty names are both rejected with ArgumentNullException.
      if (string.IsNullOrEmpty(colorName))
        throw new ArgumentNullException("colorName");
      _colorName = colorName;
      _color = color;
    }

    private static IList<ColorDefinition> GetAllColors()
    {
      // Reflection over the Colors class yields one public static property per named colour.
      // ColorConverter accepts those names and turns each one back into its value.
      var colorNames = typeof(Colors).GetProperties().Select(x => x.Name).ToArray();
      var result = new ColorDefinition[colorNames.Length];
      var converter = new ColorConverter();
      for (int i = 0; i < result.Length; i++)
      {
        string colorName = colorNames[i];
        var color = (Color)converter.ConvertFrom(colorName);
        result[i] = new ColorDefinition(colorName, color);
      }
      return result;
    }

    public override string ToString()
    {
      return _colorName;
    }
  }
}
