namespace APX_Radio_Xtractor
{
    /// <summary>
    /// A link to the radio's debugger; TcpIPConnection and CommPortConnect implement it.
    /// </summary>
    public interface IConnection
    {
        bool IsOpen { get; }
        void Open();
        string Read();
        void Write(string writeData);
        bool IsDataAvailableToRead();
        void Close();
    }
}
