/*
 * Carries the amount by which one progress event advances overall progress.
 */
using System;

namespace APX_Radio_Xtractor
{
    class ProgressChangedEventArgs : EventArgs
    {
        public int IncrementAmount { get; set; }
    }
}
