/*
 * The connector a game builds in NoNetwork mode: no socket. Connect counts as connected at once
 * and returns an empty iteration, commands are only logged, nothing is ever received, and Quit
 * counts as disconnected.
 */
using System.Collections;
using System.Collections.Generic;

internal class MockConnector : IConnector
{
    public MockConnector(string _ip, int _port, int _timeout)
    {
        isNotConnected = true;
    }

    public bool isNotConnected { get; private set; }

    public void setEncryptor(IEncryptor value)
    {
    }

    public void setCommandPop(int gametype)
    {
    }

    public void setCommandTables(Dictionary<int, ArrayList> _mCommandTable)
    {
    }

    public IEnumerator Connect(string _ip, string _port)
    {
        isNotConnected = false;
        return new ArrayList().GetEnumerator();
    }

    public void Receive_GameData()
    {
    }

    public void Set_Package()
    {
    }

    public void C2S_Command(int cmmd_num, ArrayList parameters)
    {
        Debuger.Log(" 送出的  cmmd_num  :" + cmmd_num);
    }

    public void Quit()
    {
        isNotConnected = true;
    }
}
