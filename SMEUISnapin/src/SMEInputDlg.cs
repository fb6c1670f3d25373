/*
 * A modal prompt that asks for one line of text. The constructor lays out a label, the public text
 * box and OK and Cancel buttons. Ask shows the form, reads the box and disposes the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SMEUISnapin
{
    /// <summary>
    /// A one-line input box.
    /// </summary>
    public class SMEInputDlg : Form
    {
        public TextBox textValue = new TextBox();

        public SMEInputDlg(string strTitle, string strPrompt)
        {
            Text = strTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 110);
            Label label = new Label();
            label.Text = strPrompt;
            label.Location = new Point(12, 12);
            label.AutoSize = true;
            textValue.Location = new Point(12, 36);
            textValue.Size = new Size(336, 20);
            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            // A button's DialogResult closes a modal form with that result, so neither button
            // needs a click handler.
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(192, 72);
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(273, 72);
            Controls.AddRange(new Control[] { label, textValue, buttonOK, buttonCancel });
            // Enter acts as OK and Esc acts as Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The text typed, or null when cancelled.
        /// </summary>
        public static string Ask(string strTitle, string strPrompt)
        {
            using (SMEInputDlg dlg = new SMEInputDlg(strTitle, strPrompt))
            {
                // Any result other than OK, including closing the window, gives null. The text is
                // read inside the using block, before the form is disposed.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.textValue.Text : null;
            }
        }
    }
}
