namespace APX_Radio_Xtractor
{
    /// <summary>
    /// The radio model type, read from the first letter of the model number.
    /// </summary>
    enum ModelType
    {
        Unknown,
        Mobile,
        Portable,
        Consolette,
        TXM2000
    }
}
