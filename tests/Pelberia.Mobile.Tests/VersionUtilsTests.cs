/*
 * Unit tests pinning how VersionUtils compares a Version against major, minor and optional build
 * numbers, and how it validates and shortens version strings.
 */
using System;
using Pelberia.Mobile;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class VersionUtilsTests
    {
        [Fact]
        public void IsVersionGreater_compares_major_then_minor_then_build()
        {
            var v = new Version(2, 11, 3);
            Assert.True(VersionUtils.IsVersionGreater(v, 2, 10));
            // With no build given, 2.11.3 is not greater than 2.11, so these cases expect the
            // build to count only when passed.
            Assert.False(VersionUtils.IsVersionGreater(v, 2, 11));
            Assert.True(VersionUtils.IsVersionGreater(v, 2, 11, 2));
            Assert.False(VersionUtils.IsVersionGreater(v, 2, 11, 3));
            // A higher major, 3 against 2, wins whatever the minor and build are.
            Assert.False(VersionUtils.IsVersionGreater(v, 3, 0, 0));
            Assert.True(VersionUtils.IsVersionGreaterOrEqualTo(v, 2, 11));
        }

        [Fact]
        public void IsValid_and_ToLinuxVersion_keep_three_parts()
        {
            Assert.True(VersionUtils.IsValid("2.11.0.43194"));
            Assert.False(VersionUtils.IsValid("2.x"));
            // The fourth part, 43194, is dropped, leaving major.minor.build.
            Assert.Equal("2.11.0", VersionUtils.ToThreePartVersion("2.11.0.43194"));
        }
    }
}
