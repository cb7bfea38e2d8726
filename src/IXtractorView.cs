using System.Windows.Forms;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// The view the presenter reports to; Form1 implements it.
    /// </summary>
    interface IXtractorView
    {
        string IpAddress { get; }
        void EnableViewElements();
        void ResetView();
        void UpdateCurrentTaskProgress(int currentValue);
        void UpdateStatusLabel(string labelText);
        DialogResult DisplayMessageBox(string userInfoMessage, string description, MessageBoxButtons buttonType, MessageBoxIcon iconType);
    }
}
