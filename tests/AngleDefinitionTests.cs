/*
 * Checks that AngleDefinition labels the four WatermarkAngle values in degrees, throws for any
 * other value, and compares by angle, so a new instance matches its entry in AllAngles.
 */
using System;
using System.Linq;
using NorreZo.UiModules.SettingsModule;
using Xunit;

namespace NorreZo.Tests
{
    public class AngleDefinitionTests
    {
        [Fact]
        public void AllAnglesAreLabelledInDegrees()
        {
            Assert.Equal(new[] { "0°", "90°", "180°", "270°" }, AngleDefinition.AllAngles.Select(a => a.ToString()));
            Assert.Throws<InvalidOperationException>(() => new AngleDefinition((WatermarkAngle)4).ToString());
        }

        [Fact]
        public void NewDefinitionMatchesItsEntryInTheAngleList()
        {
            // SettingsViewModel hands out a new AngleDefinition on each read; the list selects by Equals.
            var angle = new AngleDefinition(WatermarkAngle.a180);

            // IndexOf compares with Equals, so index 2 shows that a separate instance with the
            // same angle counts as equal.
            Assert.Equal(2, Array.IndexOf(AngleDefinition.AllAngles, angle));
            Assert.Equal(AngleDefinition.AllAngles[2].GetHashCode(), angle.GetHashCode());
            Assert.NotEqual(AngleDefinition.AllAngles[1], angle);
            Assert.False(angle.Equals(null));
            Assert.False(angle.Equals(WatermarkAngle.a180));
        }
    }
}
