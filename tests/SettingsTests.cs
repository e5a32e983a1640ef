/*
 * Tests that the settings dialog shows the stored config, writes each edit straight back into it
 * and restores the defaults on reset. Also tests that FormatPhone lays out the digits and filters
 * by initial.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.Shared;
using Xunit;

namespace Obsalin.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Names the RSA key container. EncryptRSA and DecryptRSA must use the same name to
        /// round-trip.
        /// </summary>
        private const string Key = "SafeVnStreamRSA";

        [Fact]
        public void DialogShowsTheConfigKeepsEachChangeAndResets()
        {
            Ui.UseFormsContext();
            var cfg = new AppSettings { Username = "alice", Password = "secret".EncryptRSA(Key), PhoneFormat = "XX-XXXX-XXXX", FilterPhoneInitial = "090", IsSaveOnlyHasPhone = true, IntervalDetailMin = 7, FilterUrls = "spam" };
            var session = new AppSession(Program.Code, "Gofreeclassified.com", cfg);
            using var dialog = new FrmGofreeclassifiedComSetting(session);
            TextBox Box(string name) => Ui.Field<TextBox>(dialog, name);
            var info = Ui.Field<Label>(dialog, "FilterPhoneInitialInfo");
            dialog.Show();

            // The password box shows the decrypted text, not the stored cipher.
            Assert.Equal(("alice", "secret", "7", "spam"), (Box("Username").Text, Box("Password").Text, Box("IntervalDetailMin").Text, Box("FilterUrls").Text));
            Assert.Equal("XX-XXXX-XXXX", Ui.Field<ComboBox>(dialog, "PhoneFormat").Text);
            Assert.True(Ui.Field<CheckBox>(dialog, "IsSaveOnlyHasPhone").Checked);
            Assert.Contains("090", info.Text);

            Box("Username").Text = "bob";
            Box("Password").Text = "new pass";
            Box("IntervalListMax").Text = "9";
            Box("FilterPhoneInitial").Text = "080";
            Ui.Field<ComboBox>(dialog, "PhoneFormat").SelectedIndex = 0;
            Ui.Field<CheckBox>(dialog, "IsSaveOnlyHasPhone").Checked = false;
            // Each edit has already reached cfg with no save step. The password is decrypted
            // before comparing because it is stored encrypted.
            Assert.Equal(("bob", "new pass", 9, "080", "XXX-XXXX-XXXX", false), (cfg.Username, cfg.Password.DecryptRSA(Key), cfg.IntervalListMax, cfg.FilterPhoneInitial, cfg.PhoneFormat, cfg.IsSaveOnlyHasPhone));
            Assert.Contains("080", info.Text);

            Ui.Field<Button>(dialog, "BtnReset").PerformClick();
            // Comparing JSON checks every property against a new AppSettings in one step.
            Assert.Equal(JsonConvert.SerializeObject(new AppSettings()), JsonConvert.SerializeObject(cfg));
            Assert.Equal("", Box("Username").Text);
        }

        [Fact]
        public void FormatPhoneLaysOutTheDigitsAndFiltersByInitial()
        {
            Assert.Equal("090-1234-5678", StringHelper.FormatPhone("090 1234 5678", "XXX-XXXX-XXXX", ""));
            // 12 digits against 11 X's, so only the digits come back, with the plus sign, spaces
            // and dash removed.
            Assert.Equal("819012345678", StringHelper.FormatPhone("+81 90-1234-5678", "XXX-XXXX-XXXX", ""));
            Assert.Equal("090-1234-5678", StringHelper.FormatPhone("09012345678", "XXX-XXXX-XXXX", "090"));
            // The number does not start with 090, so the phone is dropped as an empty string.
            Assert.Equal("", StringHelper.FormatPhone("08012345678", "XXX-XXXX-XXXX", "090"));
        }
    }
}
