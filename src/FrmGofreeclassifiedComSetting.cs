/*
 * A Sunny.UI settings dialog that edits the live AppSession configuration for login, request
 * intervals, phone filtering and blocked URLs. On load, SetCfg copies the settings into the
 * controls, then SdhInit is raised so that phone-prefix previews are only built from then on.
 * After that, each control's change handler writes its value straight back into Session.Config, so
 * there is no separate save step. BtnReset pushes a fresh AppSettings through SetCfg, and the
 * defaults reach the session through those same handlers. The form registers itself in
 * App.TranslateForms and relabels its controls from the current CT strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmGofreeclassifiedComSetting : UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Stays false until the Load handler has filled the controls. This stops
        /// SetFilterPhoneInitial from running on the text and index changes that SetCfg causes.
        /// </summary>
        private bool SdhInit = false;
        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel uiLabel11;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel uiLabel7;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        public FrmGofreeclassifiedComSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;

            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            App.TranslateForms.Add(this);
            TranslateForm();
        }

        /// <summary>
        /// The format text is stored at once. The prefix preview is rebuilt only after load,
        /// because it reads FilterPhoneInitial, which may not be filled yet.
        /// </summary>
        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        /// SetCfg must run before SdhInit is set. The preview is then built once by hand, since the
        /// guarded handlers skipped it during filling.
        /// </summary>
        private void FrmGofreeclassifiedComSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Config);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        /// <summary>
        /// Only the controls are set here. Session.Config takes the default values only through the
        /// change handlers that SetCfg's assignments set off.
        /// </summary>
        private void BtnReset_Click(object sender, EventArgs e)
        {
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void Username_TextChanged(object sender, EventArgs e)
        {
            Session.Config.Username = Username.Text;
        }

        /// <summary>
        /// An empty box stores an empty string rather than encrypting it. Any other text is stored
        /// only in its RSA-encrypted form, and SetCfg decrypts it with the same key expression.
        /// </summary>
        private void Password_TextChanged(object sender, EventArgs e)
        {
            Session.Config.Password = string.IsNullOrEmpty(Password.Text) ? "" : Password.Text.EncryptRSA("SafeVnStreamRSA".SERT(524793460));
        }

        /// <summary>
        /// All six intervals are re-read on any edit. ToInt keeps each field's previous value for
        /// text it can't parse. For example, while IntervalListMin is cleared to "", the stored
        /// minimum stays unchanged until digits are typed.
        /// </summary>
        private void Interval_TextChanged(object sender, EventArgs e)
        {
            var cfg = Session.Config;
            cfg.IntervalListMin = ToInt(IntervalListMin.Text, cfg.IntervalListMin);
            cfg.IntervalListMax = ToInt(IntervalListMax.Text, cfg.IntervalListMax);
            cfg.IntervalNextPageMin = ToInt(IntervalNextPageMin.Text, cfg.IntervalNextPageMin);
            cfg.IntervalNextPageMax = ToInt(IntervalNextPageMax.Text, cfg.IntervalNextPageMax);
            cfg.IntervalDetailMin = ToInt(IntervalDetailMin.Text, cfg.IntervalDetailMin);
            cfg.IntervalDetailMax = ToInt(IntervalDetailMax.Text, cfg.IntervalDetailMax);
        }

        private static int ToInt(string text, int current) => int.TryParse(text, out var value) ? value : current;

        private void FilterUrls_TextChanged(object sender, EventArgs e)
        {
            Session.Config.FilterUrls = FilterUrls.Text;
        }

        /// <summary>
        /// Writes controls only and never reads them back. The Password box is cleared first, so an
        /// empty stored password leaves it blank instead of keeping the previous text.
        /// </summary>
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            Password.Text = "";
            if (!string.IsNullOrEmpty(cfg.Password))
            {
                Password.Text = cfg.Password.DecryptRSA("SafeVnStreamRSA".SERT(524793460));
            }
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
          
            // The stored format string picks the combo entry by exact text match.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;

        }

        #region translate
        /// <summary>
        /// Several labels share one key. The window title, the options tab and the options label
        /// all show t.Options, and the three seconds labels all show t.Seconds.
        /// </summary>
        public void TranslateForm()
        {
            var t = BaseConfig<CT>.Current;
            Text = t.Options;
            TabOptions.Text = t.Options;
            TabFilters.Text = t.Filters;
            LblLogin.Text = t.Login;
            LblUsername.Text = t.Username;
            LblPassword.Text = t.Password;

            LblOptions.Text = t.Options;
            IsSaveOnlyHasPhone.Text = t.IsSaveOnlyHasPhone;


            LblInterval.Text = t.Interval;
            LblIntervalList.Text = t.GetList;
            LblIntervalNextPage.Text = t.NextPage;
            LblIntervalDetail.Text = t.GetDetail;
            LblSecond1.Text = t.Seconds;
            LblSecond2.Text = t.Seconds;
            LblSecond3.Text = t.Seconds;


            LblFilterUrls.Text = t.FilterBlockedUrls;
            BtnReset.Text = t.ResetDefault;
        }
        #endregion

        /// <summary>
        /// Cleans the prefix box, stores it in the config, and renders a preview into
        /// FilterPhoneInitialInfo. The preview entries are built only when both the phone format
        /// and the prefix text are non-empty.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            string result = "";
            try
            {
                // Setting Text here can raise FilterPhoneInitial_TextChanged again. That nested
                // call finds nothing left to remove, so it changes nothing further.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("\uD914".SERT(1562564915), "");
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // Takes the part of the selected format text that lies between two marker
                    // strings, for use as the shared prefix of every preview entry.
                    var left = PhoneFormat.Text.GetBetween("㮤".SERT(1286880140), "믯".SERT(710130630));
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Every piece gets the same left segment and a fixed suffix. For example,
                        // input that splits into three pieces gives three entries, joined by one
                        // separator.
                        string[] lines = FilterPhoneInitial.Text.Split("罥".SERT(48856926), StringSplitOptions.None);
                        var result2 = new List<string>();
                        foreach (string line in lines)
                        {
                            result2.Add(left + line + "짩짩".SERT(496486801));
                        }
                        result = string.Join("솀소".SERT(742375852), result2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The info label below is still set, with whatever result
                // holds at this point, which is empty if the failure came before the join.
                App.Debug("setfilterphoneinitial error:" + ex.Message, "臕臢臢臿臢".SERT(242123152));
            }
            // The localized PhoneInitial text is always appended, so the label is never just the
            // generated list.
            FilterPhoneInitialInfo.Text = result + "浅测".SERT(1898212715) + BaseConfig<CT>.Current.PhoneInitial;
        }

        /// <summary>
        /// Releases the designer component container before the base UIEditForm cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
