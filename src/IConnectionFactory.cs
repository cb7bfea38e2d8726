namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Builds the connection for the selected radio platform; ConnectionFactory implements it.
    /// </summary>
    interface IConnectionFactory
    {
        IConnection GetTcpConnection();
        IConnection GetTcpConnection(string ipAddress);
        IConnection GetSerialConnection();
    }
}
