/*
 * Loads the client's asset bundles (tables.unity3d, shared.unity3d, lobby.unity3d) from
 * ServerModel.inst.downloadPath through WWW, keeps each bundle once it is loaded, and hands the
 * asset asked for to the caller's callback. Scene bundles ("<scene>.scene") are downloaded only
 * when the scene is not already loadable, and LoadLevel switches to the scene by its name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseLoader : MonoBehaviour
{
    public static BaseLoader instance;

    /// <summary>
    /// 已下載的bundle；同一個bundle只下載一次，兩個同時的讀取會等同一個WWW
    /// </summary>
    private Dictionary<string, WWW> bundles = new Dictionary<string, WWW>();

    /// <summary>
    /// 讀取結果
    /// </summary>
    public class LoadResult
    {
        private UnityEngine.Object asset;

        public LoadResult(UnityEngine.Object _asset)
        {
            asset = _asset;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return asset as T;
        }
    }

    void Awake()
    {
        instance = this;
    }

    IEnumerator DownLoadBundle(string _bundle)
    {
        if (!bundles.ContainsKey(_bundle)) {
            bundles[_bundle] = new WWW(ServerModel.inst.downloadPath + "/" + _bundle);
        }
        WWW www = bundles[_bundle];
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogError("下載失敗 " + _bundle + " : " + www.error);
            bundles.Remove(_bundle);
        }
    }

    /// <summary>
    /// 從bundle讀取資源，讀到後呼叫_onLoaded
    /// </summary>
    public IEnumerator Load(string _bundle, string _asset, Type _type, Action<LoadResult> _onLoaded)
    {
        yield return StartCoroutine(DownLoadBundle(_bundle));
        if (!bundles.ContainsKey(_bundle)) {
            yield break;
        }

        UnityEngine.Object asset = bundles[_bundle].assetBundle.LoadAsset(_asset, _type);
        if (asset == null) {
            Debug.LogError("資源不存在 " + _bundle + "/" + _asset);
            yield break;
        }
        _onLoaded(new LoadResult(asset));
    }

    /// <summary>
    /// 下載場景bundle，_loadLevel為true時下載後切換場景
    /// </summary>
    public IEnumerator DownLoadLevel(string _bundle, string _scene, bool _loadLevel)
    {
        // 已在遊戲內的場景不用下載
        if (!Application.CanStreamedLevelBeLoaded(_scene)) {
            yield return StartCoroutine(DownLoadBundle(_bundle));
        }
        if (_loadLevel) {
            LoadLevel(_bundle, _scene, false);
        }
    }

    /// <summary>
    /// 切換場景
    /// </summary>
    public void LoadLevel(string _bundle, string _scene, bool _isAdditive)
    {
        SceneManager.LoadScene(_scene, _isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }
}
