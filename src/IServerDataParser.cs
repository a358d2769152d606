/*
 * Cuts one server frame off the received bytes and reads its fields by the command table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public interface IServerDataParser
{
    void setCommandTable(Dictionary<int, ArrayList> _mCommandTable);
    Hashtable S2C_Command(List<Byte> Package);
}
