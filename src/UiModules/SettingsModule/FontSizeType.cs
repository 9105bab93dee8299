/*
 * Two units for a font size: pixels or percents.
 */
namespace NorreZo.UiModules.SettingsModule
{
   public enum FontSizeType
   {
      Pixels,
      Percents,
   }
}
