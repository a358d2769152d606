/*
 * Builds one client frame (header and body) from a command id and its values.
 */
using System.Collections;

public interface IDataPacker
{
    byte[] PackingPackage(int cmmd_num, ArrayList parameters);
}
