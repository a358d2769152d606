/*
 * Which of the player's point balances a game plays with (each game's _PointType).
 */
public enum PointType
{
    GPoint,
    PPoint,
    TPoint,
    SPoint
}
