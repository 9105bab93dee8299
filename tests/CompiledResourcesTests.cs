/*
 * Loads every entry of the assembly's compiled resource table into a map from entry name to
 * stream. It then checks that the two cursor files begin with the expected four-byte header and
 * that each listed view is present as compiled BAML.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using NorreZo.Properties;
using Xunit;

namespace NorreZo.Tests
{
    public class CompiledResourcesTests
    {
        [Fact]
        public void AssemblyHoldsTheCursorsAndEveryCompiledView()
        {
            var entries = new Dictionary<string, Stream>();
            var assembly = typeof(Resources).Assembly;
            // Dictionary.Add throws on a key it already holds, so a repeated entry name fails the
            // test here.
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("NorreZo.g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                    entries.Add((string)entry.Key, (Stream)entry.Value);
            }

            // WatermarkedImage builds a Cursor from each when the watermark is hovered and grabbed.
            foreach (var cursor in new[] { "styles/cursorhand.cur", "styles/cursoropenhand.cur" })
            {
                var header = new byte[4];
                // ReadExactly throws if fewer than four bytes remain, so a truncated cursor fails
                // before the header comparison.
                entries[cursor].ReadExactly(header);
                Assert.Equal(new byte[] { 0, 0, 2, 0 }, header);
            }

            Assert.Contains("mainwindow.baml", entries.Keys);
            Assert.Contains("uimodules/activeimagemodule/activeimageview.baml", entries.Keys);
            Assert.Contains("uimodules/scrollbarmodule/scrollbarview.baml", entries.Keys);
            Assert.Contains("uimodules/settingsmodule/settingsview.baml", entries.Keys);
            Assert.Contains("uimodules/savedialogmodule/savedialogwindow.baml", entries.Keys);
            Assert.Contains("uimodules/aboutdialogmodule/aboutwindow.baml", entries.Keys);
            Assert.Contains("utils/logging/logwindow.baml", entries.Keys);
        }
    }
}
