/*
 * Wraps a watermark rotation so the four supported angles can be listed, shown as degree labels
 * and matched by value in a selection control.
 */
using System;
using NorreZo.Utils;

namespace NorreZo.UiModules.SettingsModule
{
  public class AngleDefinition
  {
    private readonly WatermarkAngle _angle;
    /// <summary>
    /// Built once when the type initializes, and the order here is the order callers of AllAngles
    /// see.
    /// </summary>
    private static readonly AngleDefinition[] _allAngles = GetAllAngleDefinitions();

    public AngleDefinition(WatermarkAngle angle)
    {
      _angle = angle;
    }

    private static AngleDefinition[] GetAllAngleDefinitions()
    {
      return new AngleDefinition[]
      {
        new AngleDefinition(WatermarkAngle.a0),
        new AngleDefinition(WatermarkAngle.a90),
        new AngleDefinition(WatermarkAngle.a180),
        new AngleDefinition(WatermarkAngle.a270),
      };
    }

    public WatermarkAngle Angle
    {
      get
      {
        return _angle;
      }
    }

    public static AngleDefinition[] AllAngles
    {
      get
      {
        return _allAngles;
      }
    }

    public override string ToString()
    {
      // Only the four listed angles have labels; any other enum value throws
      // InvalidOperationException.
      if (_angle == WatermarkAngle.a0)
        return "0°";
      else if (_angle == WatermarkAngle.a90)
        return "90°";
      else if (_angle == WatermarkAngle.a180)
        return "180°";
      else if (_angle == WatermarkAngle.a270)
        return "270°";

      else
        throw new InvalidOperationException();
    }

    public override bool Equals(object obj)
    {
      // Equality by angle lets a new wrapper match a list entry; null or another type is unequal.
      var other = obj as AngleDefinition;
      return other != null && _angle.Equals(other.Angle);
    }

    public override int GetHashCode()
    {
      // Hashes the same field that Equals compares, so equal wrappers hash alike.
      return _angle.GetHashCode();
    }
  }
}
