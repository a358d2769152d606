/*
 * How a game logs in (each game's _NetworkType); EngineerLogin, the default of every game,
 * goes through the platform's token.
 */
public enum NetworkType
{
    EngineerLogin,
    NoNetwork,
    APK,
    Standalone,
    WebSocket
}
