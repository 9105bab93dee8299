/*
 * Four choices of watermark content: text only, image only, or both in either order.
 */
namespace NorreZo.UiModules.SettingsModule
{
   public enum ContentType
   {
      OnlyText,
      ImageBeforeText,
      TextBeforeImage,
      OnlyImage,
   }
}
