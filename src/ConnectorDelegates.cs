/*
 * GenericConnector's dispatch: commandPop maps a command id to a func handler, commandSet maps a
 * game type to the s2cCommandSet that fills commandPop.
 */
using System.Collections;

public delegate void func(Hashtable serverData);

public delegate void s2cCommandSet();
