namespace APX_Radio_Xtractor
{
    /// <summary>
    /// The radio families the tool connects to: APX over TCP, XTS/XTL over a serial port.
    /// </summary>
    enum RadioPlatform
    {
        APX,
        XTS_XTL
    }
}
