/*
 * Reads every public static string property of Resources once under the neutral culture and once
 * under ru-RU. Each text must be present, differ between the two cultures and keep the same set of
 * numbered placeholders. Strings fixes the property order, so the two arrays line up by index.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using NorreZo.Properties;
using Xunit;

namespace NorreZo.Tests
{
    public class ResourcesTests
    {
        private static readonly PropertyInfo[] Strings = typeof(Resources)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(string))
            .ToArray();

        private static string[] ReadAll(string cultureName)
        {
            // App sets the thread's UI culture from the saved language; the resources follow it.
            var saved = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo(cultureName);
            try
            {
                // The getters look up text by the current UI culture, so they must run inside the
                // try, before finally restores the saved culture.
                return Strings.Select(p => (string)p.GetValue(null)).ToArray();
            }
            finally
            {
                CultureInfo.CurrentUICulture = saved;
            }
        }

        private static string[] Placeholders(string text)
        {
            // Sorting makes the comparison ignore order, so "{1} {0}" and "{0} {1}" match; the
            // pattern counts only single-digit placeholders.
            return Regex.Matches(text, @"\{\d\}").Select(m => m.Value).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void EveryStringHasANeutralAndARussianText()
        {
            var neutral = ReadAll(string.Empty);
            var russian = ReadAll("ru-RU");

            Assert.NotEmpty(Strings);
            for (var i = 0; i < Strings.Length; i++)
            {
                var name = Strings[i].Name;
                Assert.False(string.IsNullOrEmpty(neutral[i]), name);
                Assert.False(string.IsNullOrEmpty(russian[i]), name);
                Assert.True(neutral[i] != russian[i], name + " is not translated");
                Assert.Equal(Placeholders(neutral[i]), Placeholders(russian[i]));
            }
        }
    }
}
