/*
 * The connector that the network owners (Network, ChatNetwork, GameNet and the games' own
 * Network classes) talk through: GenericConnector on a socket, MockConnector with none.
 */
using System.Collections;
using System.Collections.Generic;

public interface IConnector
{
    bool isNotConnected { get; }

    void setEncryptor(IEncryptor value);
    void setCommandPop(int gametype);
    void setCommandTables(Dictionary<int, ArrayList> _mCommandTable);

    IEnumerator Connect(string _ip, string _port);
    void Receive_GameData();
    void Set_Package();
    void C2S_Command(int cmmd_num, ArrayList parameters);
    void Quit();
}
