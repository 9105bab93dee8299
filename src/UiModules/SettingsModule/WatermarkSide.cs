/*
 * Nine watermark anchor positions, a 3x3 grid of horizontal and vertical placements.
 */
namespace NorreZo.UiModules.SettingsModule
{
   public enum WatermarkSide
   {
      LeftTop,
      CenterTop,
      RightTop,
      LeftCenter,
      CenterCenter,
      RightCenter,
      LeftBottom,
      CenterBottom,
      RightBottom,
   }
}
