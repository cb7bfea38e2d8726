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

        string DebugEnterString { get; set; }
        string DebugEnterResponse { get; set; }
        IConnection DataConnection { get; set; }
        bool ContinueProcessing { get; set; }
        bool MaxMemoryUseageExceeded { get; set; }
        int ReadWaitTimer { get; set; }
        bool ConnectionLost { get; set; }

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
