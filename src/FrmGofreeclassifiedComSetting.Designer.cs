using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmGofreeclassifiedComSetting
    {
        private void InitializeComponent()
        {
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage();
            TabFilters = new TabPage();

            LblLogin = new UILabel { Location = new Point(20, 15), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            LblUsername = new UILabel { Location = new Point(20, 45), AutoSize = true };
            Username = new UITextBox { Location = new Point(170, 42), Width = 220 };
            LblPassword = new UILabel { Location = new Point(20, 75), AutoSize = true };
            Password = new UITextBox { Location = new Point(170, 72), Width = 220, PasswordChar = '*' };

            LblInterval = new UILabel { Location = new Point(20, 110), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            LblIntervalList = new UILabel { Location = new Point(20, 140), AutoSize = true };
            IntervalListMin = new UITextBox { Location = new Point(170, 137), Width = 50 };
            uiLabel11 = new UILabel { Location = new Point(225, 140), AutoSize = true, Text = "-" };
            IntervalListMax = new UITextBox { Location = new Point(240, 137), Width = 50 };
            LblSecond1 = new UILabel { Location = new Point(295, 140), AutoSize = true };
            LblIntervalNextPage = new UILabel { Location = new Point(20, 170), AutoSize = true };
            IntervalNextPageMin = new UITextBox { Location = new Point(170, 167), Width = 50 };
            uiLabel7 = new UILabel { Location = new Point(225, 170), AutoSize = true, Text = "-" };
            IntervalNextPageMax = new UITextBox { Location = new Point(240, 167), Width = 50 };
            LblSecond2 = new UILabel { Location = new Point(295, 170), AutoSize = true };
            LblIntervalDetail = new UILabel { Location = new Point(20, 200), AutoSize = true };
            IntervalDetailMin = new UITextBox { Location = new Point(170, 197), Width = 50 };
            uiLabel1 = new UILabel { Location = new Point(225, 200), AutoSize = true, Text = "-" };
            IntervalDetailMax = new UITextBox { Location = new Point(240, 197), Width = 50 };
            LblSecond3 = new UILabel { Location = new Point(295, 200), AutoSize = true };

            LblOptions = new UILabel { Location = new Point(20, 235), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            IsSaveOnlyHasPhone = new UICheckBox { Location = new Point(20, 260), AutoSize = true };
            BtnReset = new UISymbolButton { Location = new Point(20, 295), Width = 160 };

            LblPhoneFormat = new UILabel { Location = new Point(20, 15), AutoSize = true, Text = "Phone format" };
            PhoneFormat = new UIComboBox { Location = new Point(170, 12), Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
            PhoneFormat.Items.AddRange(new object[] { "XXX-XXXX-XXXX", "XX-XXXX-XXXX", "XXXX-XX-XXXX", "XXXXXXXXXXX" });
            LblFilterPhoneInitial = new UILabel { Location = new Point(20, 45), AutoSize = true, Text = "Phone initial" };
            FilterPhoneInitial = new UITextBox { Location = new Point(170, 42), Size = new Size(220, 60), Multiline = true };
            FilterPhoneInitialInfo = new UILabel { Location = new Point(170, 107), AutoSize = true };
            LblFilterUrls = new UILabel { Location = new Point(20, 135), AutoSize = true };
            FilterUrls = new UITextBox { Location = new Point(20, 160), Size = new Size(370, 130), Multiline = true, ScrollBars = ScrollBars.Vertical };

            Load += FrmGofreeclassifiedComSetting_Load;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            BtnReset.Click += BtnReset_Click;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            Username.TextChanged += Username_TextChanged;
            Password.TextChanged += Password_TextChanged;
            foreach (var box in new[] { IntervalListMin, IntervalListMax, IntervalNextPageMin, IntervalNextPageMax, IntervalDetailMin, IntervalDetailMax })
            {
                box.TextChanged += Interval_TextChanged;
            }
            FilterUrls.TextChanged += FilterUrls_TextChanged;

            TabOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblInterval,
                LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1,
                LblIntervalNextPage, IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2,
                LblIntervalDetail, IntervalDetailMin, uiLabel1, IntervalDetailMax, LblSecond3, LblOptions, IsSaveOnlyHasPhone, BtnReset });
            TabFilters.Controls.AddRange(new Control[] { LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, FilterPhoneInitialInfo, LblFilterUrls, FilterUrls });
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });
            Controls.Add(Tab1);
            Tab1.BringToFront();
            ClientSize = new Size(430, 400);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
