namespace G49
{
    /// <summary>
    /// 大獎影片(Big/Mega/JackPot 的 "movie")：播放同 StripperMovieCtrl。
    /// </summary>
    public class GameMovie : StripperMovieCtrl
    {
    }
}
