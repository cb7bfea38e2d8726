namespace APX_Radio_Xtractor.BackEnd
{
    /// <summary>
    /// Marshals a progress value onto the UI thread.
    /// </summary>
    delegate void ProgressUpdater(int currentValue);
}
