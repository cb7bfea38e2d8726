using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace APX_Radio_Xtractor.Tests
{
    /// <summary>
    /// Drives the program's windows as a user does: finds a dialog once it shows and presses its button.
    /// </summary>
    static class UiHelper
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Once a window whose title is <paramref name="title"/> shows, hands it to <paramref name="act"/>.
        /// </summary>
        public static void WhenShown(string title, Action<Form> act)
        {
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == title);
                if (dialog != null)
                {
                    Application.Idle -= onIdle;
                    act(dialog);
                }
            };
            Application.Idle += onIdle;
        }

        public static void Press(Form dialog, string buttonText)
        {
            dialog.Controls.OfType<Button>().First(b => b.Text == buttonText).PerformClick();
        }

        /// <summary>
        /// Presses a message box's button once it shows; returns a holder for the text it showed.
        /// </summary>
        public static string[] AnswerMessageBox(string caption, string buttonText)
        {
            string[] shown = new string[1];
            WhenShown(caption, box =>
            {
                shown[0] = Field<string>(box, "msgbox_text");
                Press(box, buttonText);
            });
            return shown;
        }

        /// <summary>The settings file Form1 keeps beside the running executable.</summary>
        public static string ConfigFile
        {
            get { return System.IO.Path.ChangeExtension(Application.ExecutablePath, ".config"); }
        }

        /// <summary>
        /// Opens Form1 as Program does, answering the usage warning through its buttons; unless told
        /// to keep them, the settings an earlier window saved are cleared first.
        /// </summary>
        public static Form1 OpenForm(bool acceptWarning = true, bool keepSettings = false)
        {
            if (!keepSettings)
            {
                System.IO.File.Delete(ConfigFile);
            }
            WhenShown("Warning", warning => Press(warning, acceptWarning ? "&Accept" : "&Decline"));
            Form1 form = new Form1(new XtractorModel());
            form.Show();
            Application.DoEvents();
            return form;
        }
    }

    /// <summary>
    /// Write-protects a folder, for root too, as a read-only install folder is, until disposed. The
    /// mount stays in the mount namespace that tests/run gives the tests.
    /// </summary>
    sealed class WriteProtectedFolder : IDisposable
    {
        private readonly string m_folder;

        public WriteProtectedFolder(string folder)
        {
            m_folder = folder;
            RadioNetwork.Run("mount", "--bind \"" + folder + "\" \"" + folder + "\"");
            RadioNetwork.Run("mount", "-o remount,bind,ro \"" + folder + "\"");
        }

        public void Dispose()
        {
            RadioNetwork.Run("umount", "\"" + m_folder + "\"");
        }
    }
}
