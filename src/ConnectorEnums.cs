/*
 * The header keys GenericDataParser reads, in wire order: "GF", version, CRC, sequence number,
 * total frame length (header included), command id.
 */
public class ConnectorEnums
{
    public enum eHeaher
    {
        GF,
        ver,
        CRC,
        SN,
        size_DATA,
        CMD_num,
        count
    }
}
