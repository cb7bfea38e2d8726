// Stand-in for the maker's PritatroSolutions.SubscriberTools.Library (not to be had here):
// the usage warning that must be accepted before the tool runs.
using System.Drawing;
using System.Windows.Forms;

namespace PritatroSolutions.SubscriberTools.Library
{
    public class UserWarning : Form
    {
        private Label m_versionLabel = new Label();

        public UserWarning()
        {
            Text = "Warning";
            ClientSize = new Size(420, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;

            Label warningLabel = new Label();
            warningLabel.Location = new Point(12, 12);
            warningLabel.Size = new Size(396, 80);
            warningLabel.Text = "This tool reads and changes diagnostic data in the radio. " +
                                "It is for use by authorized service personnel only. " +
                                "Accept to continue, or Decline to close the program.";
            m_versionLabel.Location = new Point(12, 96);
            m_versionLabel.Size = new Size(396, 20);

            Button acceptButton = new Button();
            acceptButton.Text = "&Accept";
            acceptButton.Location = new Point(228, 128);
            acceptButton.DialogResult = DialogResult.OK;
            Button declineButton = new Button();
            declineButton.Text = "&Decline";
            declineButton.Location = new Point(318, 128);
            declineButton.DialogResult = DialogResult.Cancel;

            AcceptButton = acceptButton;
            CancelButton = declineButton;
            Controls.AddRange(new Control[] { warningLabel, m_versionLabel, acceptButton, declineButton });
        }

        /// <summary>
        /// Shows the warning modally; true only when the user accepts it.
        /// </summary>
        public bool DisplayWarn(string version)
        {
            m_versionLabel.Text = "Version " + version;
            return ShowDialog() == DialogResult.OK;
        }
    }
}
