// Stand-in for DOTween (DG.Tweening): src/ only imports the namespace (G49/SPFakeSceneMgr.cs) and
// calls none of its members, so nothing tweens here.
namespace DG.Tweening
{
    public static class DOTween { }
}
