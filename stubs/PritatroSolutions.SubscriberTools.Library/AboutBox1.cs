// Stand-in for the maker's PritatroSolutions.SubscriberTools.Library (not to be had here):
// the About box, showing what the application sets on it.
using System.Drawing;
using System.Windows.Forms;

namespace PritatroSolutions.SubscriberTools.Library
{
    public class AboutBox1 : Form
    {
        private Label m_appNameLabel = new Label();
        private Label m_versionLabel = new Label();
        private Label m_copyRightLabel = new Label();
        private Label m_companyLabel = new Label();
        private Label m_creatorLabel = new Label();
        private LinkLabel m_toolLink = new LinkLabel();

        public AboutBox1()
        {
            Text = "About";
            ClientSize = new Size(400, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            Label[] labels = { m_appNameLabel, m_versionLabel, m_copyRightLabel, m_companyLabel, m_creatorLabel, m_toolLink };
            int top = 12;
            foreach (Label label in labels)
            {
                label.Location = new Point(12, top);
                label.Size = new Size(376, label == m_creatorLabel ? 48 : 20);
                top += label.Height + 6;
                Controls.Add(label);
            }

            Button okButton = new Button();
            okButton.Text = "&OK";
            okButton.Location = new Point(313, 198);
            okButton.DialogResult = DialogResult.OK;
            AcceptButton = okButton;
            Controls.Add(okButton);
        }

        public string AppName { get { return m_appNameLabel.Text; } set { m_appNameLabel.Text = value; } }
        public string Version { get { return m_versionLabel.Text; } set { m_versionLabel.Text = "Version " + value; } }
        public string CopyRight { get { return m_copyRightLabel.Text; } set { m_copyRightLabel.Text = value; } }
        public string AboutBoxCompanyName { get { return m_companyLabel.Text; } set { m_companyLabel.Text = value; } }
        public string CreatorName { get { return m_creatorLabel.Text; } set { m_creatorLabel.Text = value; } }
        public string ToolLink { get { return m_toolLink.Text; } set { m_toolLink.Text = value; } }
    }
}
