/*
 * Starts the Windows Forms app with a form given a new XtractorModel, after routing both UI-thread
 * and other unhandled exceptions to one handler that shows the message and exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace APX_Radio_Xtractor
{
    static class Program
    {
        /// <summary>
        /// Set just before Application.Exit whenever an unexpected exception has been handled.
        /// </summary>
        internal static bool m_globalExceptionDetected = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // This must run before any form is created; CatchException sends UI-thread exceptions
            // to ThreadException instead of ending the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Covers exceptions on non-UI threads, which ThreadException does not receive.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(new XtractorModel()));
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {            
            HandleGlobalException(((Exception)e.ExceptionObject).Message);
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleGlobalException(e.Exception.Message);
        }

        static void HandleGlobalException(string errDetails)
        {
            MessageBox.Show("An unexpected error was encountered and the app must close\r\n" +
                             "Please contact Pritatro Solutions for assistance with this error. \r\n" +
                              errDetails, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_globalExceptionDetected = true;
            // Exit closes the open forms and lets Application.Run return, which ends Main.
            Application.Exit();
        }        
    }
}
