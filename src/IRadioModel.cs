/*
 * Declares what the presenter asks of the radio model: a Progress event, write-only settings for
 * the connection, debug-entry text and response, read wait timer and whether to keep processing,
 * read-only flags for exceeded memory use and a lost connection, and the log, reset, streaming,
 * reset-arming and debug-exit operations.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// The radio operations the presenter drives; XtractorModel implements it.
    /// </summary>
    interface IRadioModel
    {
        event EventHandler<ProgressChangedEventArgs> Progress;

        string DebugEnterString { set; }
        string DebugEnterResponse { set; }
        IConnection DataConnection { set; }
        bool ContinueProcessing { set; }
        bool MaxMemoryUseageExceeded { get; }
        int ReadWaitTimer { set; }
        bool ConnectionLost { get; }

        StringBuilder GetLogData(List<string> cmdSet);
        StringBuilder GetResetData();
        void SendCommands(List<string> cmdSet);
        StringBuilder GetStreamingData();
        void MasterClear();
        void ArmReset();
        void DisarmReset();
        void ForceResetCapture();
        void ExitDebug();
        void ResetModel();
    }
}
