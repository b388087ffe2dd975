/*
 * Shows a modal Yes/No question that closes by itself if the user does not answer in time. Show
 * builds the form, blocks in ShowDialog, then reads the private result field. The button handlers
 * and the one-second timer write that field before they close the form. The caption carries a
 * countdown, and at zero the box closes with DialogResult.None, which callers get instead of Yes
 * or No.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DeskMonix
{
    public class AutoCloseMessageBox : Form
    {
        private Label messageLabel;
        private Button yesButton;
        private Button noButton;
        private Timer countdownTimer;
        private int remainingSeconds;
        /// <summary>
        /// Returns Yes or No for a click, or None on timeout; result is read after ShowDialog
        /// returns but before the using block disposes the form.
        /// </summary>
        public static DialogResult Show(string text, string caption, int timeoutSeconds = 3)
        {
            using (AutoCloseMessageBox msgBox = new AutoCloseMessageBox(text, caption, timeoutSeconds))
            {
                msgBox.ShowDialog();
                return msgBox.result;
            }
        }
        /// <summary>
        /// Starts as None, so any close that goes through neither button reports no answer.
        /// </summary>
        private DialogResult result = DialogResult.None;

        private AutoCloseMessageBox(string text, string caption, int timeoutSeconds)
        {
            Text = string.Format("{0} ({1})", caption, timeoutSeconds);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(350, 150);
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;

            remainingSeconds = timeoutSeconds;

            messageLabel = new Label()
            {
                Text = text,
                Dock = DockStyle.Top,
                Height = 50,
                TextAlign = ContentAlignment.MiddleCenter
            };

            yesButton = new Button()
            {
                Text = "Yes",
                DialogResult = DialogResult.Yes,
                Left = 70,
                Width = 80,
                Top = 70
            };

            noButton = new Button()
            {
                Text = "No",
                DialogResult = DialogResult.No,
                Left = 180,
                Width = 80,
                Top = 70
            };

            // Each handler stores its answer before Close so Show can return it; the buttons' own
            // DialogResult values are not what Show reports.
            yesButton.Click += (s, e) => { result = DialogResult.Yes; Close(); };
            noButton.Click += (s, e) => { result = DialogResult.No; Close(); };

            Controls.Add(messageLabel);
            Controls.Add(yesButton);
            Controls.Add(noButton);

            countdownTimer = new Timer();
            countdownTimer.Interval = 1000;
            // With timeoutSeconds = 3 the caption reads "(3)", then "(2)", "(1)", "(0)" one second
            // apart, and the third tick closes the box. A timeout of 0 or less still waits one
            // tick, because the check runs after the decrement.
            countdownTimer.Tick += (s, e) =>
            {
                remainingSeconds--;
                Text = string.Format("{0} ({1})", caption, remainingSeconds);
                if (remainingSeconds <= 0)
                {
                    result = DialogResult.None;
                    countdownTimer.Stop();
                    Close();
                }
            };
            countdownTimer.Start();
            // Show disposes the box after any answer, and the timer goes with it.
            Disposed += (s, e) => countdownTimer.Dispose();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AutoCloseMessageBox
            // 
            this.ClientSize = new System.Drawing.Size(340, 220);
            this.Name = "AutoCloseMessageBox";
            this.Load += new System.EventHandler(this.AutoCloseMessageBox_Load);
            this.ResumeLayout(false);
        }

        private void AutoCloseMessageBox_Load(object sender, EventArgs e)
        {
        }
    }
}
