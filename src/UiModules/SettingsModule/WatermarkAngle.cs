/*
 * Quarter-turn rotations that ProcessedImage maps to 0, 90, 180 and 270 degrees.
 */
namespace NorreZo.UiModules.SettingsModule
{
   public enum WatermarkAngle
   {
      a0,
      a90,
      a180,
      a270,
   }
}
