/*
 * Saves a settings object to an XML string and loads it back, checking every field. It then loads
 * with nothing saved: null text with true gives an object holding defaults, and empty text with
 * false gives null.
 */
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class SerializationUtilsTests
    {
        [Fact]
        public void Settings_round_trip_through_xml_and_defaults_apply_when_nothing_is_saved()
        {
            var saved = new GlobalOptions { UserLanguage = "en-US", LastEmployeeCode = "00123", RememberLastUser = false, DataWithPreview = true };

            var loaded = SerializationUtils.LoadObjectFromString<GlobalOptions>(SerializationUtils.SaveObjectToString(saved), true);

            Assert.Equal("en-US", loaded.UserLanguage);
            Assert.Equal("00123", loaded.LastEmployeeCode);
            Assert.False(loaded.RememberLastUser);
            Assert.True(loaded.DataWithPreview);
            // RememberLastUser reads true here although the saved copy held false, so the value
            // comes from a fresh default object.
            Assert.True(SerializationUtils.LoadObjectFromString<GlobalOptions>(null, true).RememberLastUser);
            Assert.Null(SerializationUtils.LoadObjectFromString<GlobalOptions>("", false));
        }
    }
}
