/*
 * The client's compiled-in version. P_GameCtrl.CheckVersion asks for an update (and quits) when
 * the version table in tables.unity3d is newer than this.
 */
public class Version
{
    public const int version = 1;
}
