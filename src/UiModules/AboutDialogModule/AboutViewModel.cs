/*
 * Reads the product name and file version for the about dialog from the entry assembly's
 * attributes. Each getter returns an empty string when there is no entry assembly or the attribute
 * is missing.
 */
using System.Reflection;

namespace NorreZo.UiModules.AboutDialogModule
{
    public static class AboutViewModel
    {
        public static string ProductVersion
        {
            get
            {
                // GetEntryAssembly can return null, for example when the code runs inside a
                // designer host rather than from the application's executable.
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    var attrs = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                    if (attrs.Length > 0)
                        return ((AssemblyFileVersionAttribute)attrs[0]).Version;
                }
                return string.Empty;
            }
        }

        public static string ProductName
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    var attrs = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                    if (attrs.Length > 0)
                        return ((AssemblyProductAttribute)attrs[0]).Product;
                }
                return string.Empty;
            }
        }
    }
}
