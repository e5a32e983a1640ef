// Stand-in for the Sunny.UI control library (not served): plain WinForms controls, called members only.
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIForm : Form
    {
        public void ShowSuccessDialog(string message, bool modal)
        {
            var dialog = new UIEditForm { Text = Text, StartPosition = FormStartPosition.CenterParent };
            var label = new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            dialog.Controls.Add(label);
            label.BringToFront();
            if (modal) dialog.ShowDialog(this); else dialog.Show(this);
        }
    }

    public class UIEditForm : UIForm
    {
        public UIEditForm()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// These derive straight from plain WinForms controls. Casts such as a UITextBox to TextBox
    /// hold in this stub, unlike Sunny.UI, whose controls sit on its own base classes.
    /// </summary>
    public class UITabControl : TabControl { }
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { }
}
