/*
 * Shows a modal dialog built in code, with a prompt, a single-line text box and OK and Cancel
 * buttons, and returns which button closed it. The text box starts with the caller's value, shows
 * input in uppercase, limits its length to maxLength, and lets the key handler accept only hex
 * digits. After the dialog closes, the current text is written back through the ref parameter
 * whether OK or Cancel was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RdsProject
{
    class InputBox
    {
        public static DialogResult show(string title, string promptText, ref string value, int maxLength)
        {
            Form form = new Form();

            Label label = new Label();

            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;

            label.Text = promptText;

            textBox.Text = value;
            textBox.CharacterCasing = CharacterCasing.Upper;
            textBox.KeyPress += new KeyPressEventHandler(textBox_keyPress);
            textBox.MaxLength = maxLength;

            buttonOk.Text = "OK";
            buttonCancel.Text = "Cancel";

            // Setting DialogResult on a button makes a click close the modal form with that
            // result; AcceptButton and CancelButton below also map Enter and Esc to these buttons.
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            // 坐標

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            //窗體

            form.ClientSize = new Size(396, 107);

            form.Controls.AddRange(new System.Windows.Forms.Control[] {label, textBox, buttonOk, buttonCancel});

            // The width is recomputed after the controls are added, growing to fit an auto-sized
            // prompt but never going below 300.
            form.ClientSize = new System.Drawing.Size(Math.Max(300, label.Right + 10),
                                              form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Marking a key as handled keeps it out of the text box, so only digits and A to F in
        /// either case get through; CharacterCasing then shows the letters in uppercase.
        /// </summary>
        private static void textBox_keyPress(object sender, KeyPressEventArgs e)
        {
            //處理鍵盤按下的判斷
            if (Char.IsDigit(e.KeyChar))
            {
                //判斷是否為數值
                e.Handled = false;
                return;
            }
            else if (e.KeyChar >= 'A' && e.KeyChar <= 'F' || e.KeyChar >= 'a' && e.KeyChar <= 'f')
            {
                e.Handled = false;
                return;
            }

            //其他均為不可用
            e.Handled = true;
        }
    }
}
