using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmGofreeclassifiedCom
    {
        private FlowLayoutPanel PnlTop;
        private UISymbolButton BtnStart;
        private UISymbolButton BtnStop;
        private UISymbolButton BtnSetting;
        private ProgressBar Progres;
        private Timer timerSaveSetting;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView;

        private void InitializeComponent()
        {
            PnlTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            BtnStart = new UISymbolButton { Text = "Start" };
            BtnStop = new UISymbolButton { Text = "Stop" };
            BtnSetting = new UISymbolButton { Text = BaseConfig<CT>.Current.Options };
            Progres = new ProgressBar { Size = new Size(400, 23) };
            LstLog = new ListBox { Dock = DockStyle.Bottom, Height = 160 };
            webView = new Microsoft.Web.WebView2.WinForms.WebView2 { Dock = DockStyle.Fill };
            timerSaveSetting = new Timer { Interval = 10000 };

            BtnStart.Click += BtnStart_Click;
            BtnStop.Click += BtnStop_Click;
            BtnSetting.Click += BtnSetting_Click;
            timerSaveSetting.Tick += TimerSaveSetting_Tick;
            Load += FrmGofreeclassifiedCom_Load;

            PnlTop.Controls.AddRange(new Control[] { BtnStart, BtnStop, BtnSetting, Progres });
            Controls.AddRange(new Control[] { webView, LstLog, PnlTop });
            ClientSize = new Size(800, 560);
        }
    }
}
