// Platform start-up and login form (PGLogin, Version) and the vertical scroll list, run in the
// engine stand-in.
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlatformTests
{
    static string AssetsDir()
    {
        string dir = System.AppContext.BaseDirectory;
        // Climbs parent directories from the test binaries until one holds assets/tables.unity3d,
        // so the tests run from whichever build folder they are started in.
        while (!Directory.Exists(Path.Combine(dir, "assets", "tables.unity3d"))) {
            dir = Path.GetDirectoryName(dir);
        }
        return Path.Combine(dir, "assets");
    }

    /// <summary>The persistent platform object of the Login scene, and the form on "Login".</summary>
    static PGLogin LoginScene(string assets)
    {
        Engine.Reset();
        Engine.AssetsPath = assets;
        PGLogin form = null;
        Engine.Build(() => {
            GameObject root = new GameObject("Platform");
            ServerModel model = root.AddComponent<ServerModel>();
            model.downloadPath = assets;
            model.isNetwork = false;
            root.AddComponent<PlatformData>();
            root.AddComponent<BaseLoader>();
            root.AddComponent<Network>();
            P_GameCtrl ctrl = root.AddComponent<P_GameCtrl>();
            GameObject bar = new GameObject("LoadingBar");
            bar.transform.SetParent(root.transform);
            ctrl.loadingBar = bar.AddComponent<LoadingBar>();
            GameObject box = new GameObject("MessageBox");
            box.transform.SetParent(new GameObject("MessagePanel").transform);
            new GameObject("Text").transform.SetParent(box.transform);
            // The panel starts inactive, so the box is not active in the hierarchy and Message
            // returns null until something opens it.
            box.transform.parent.gameObject.SetActive(false);
            ctrl.messageBox = box;
            form = new GameObject("Login").AddComponent<PGLogin>();
        });
        return form;
    }

    static string Message()
    {
        GameObject box = P_GameCtrl.instance.messageBox;
        return box.activeInHierarchy ? box.GetComponentInChildren<Text>().text : null;
    }

    [Fact]
    public void NewerTableVersionForcesAnUpdate()
    {
        string assets = Directory.CreateTempSubdirectory("platform-version-").FullName;
        string tables = Path.Combine(assets, "tables.unity3d");
        Directory.CreateDirectory(tables);
        foreach (string file in Directory.GetFiles(Path.Combine(AssetsDir(), "tables.unity3d"))) {
            File.Copy(file, Path.Combine(tables, Path.GetFileName(file)), true);
        }
        // Writes a table version one above the client's Version.version into the copied tables, so
        // start-up meets a newer table set; the other copied files stay unchanged.
        File.WriteAllText(Path.Combine(tables, "version.json"), "{ \"Version\": " + (Version.version + 1) + " }");

        LoginScene(assets);
        // Start-up runs over frames, so the test polls until the message box appears.
        Assert.True(Harness.Until(() => Message() != null));

        Assert.Equal("版本需要更新 !", Message());
        // Closing the update message requests that the application quit.
        P_GameCtrl.instance.onCloseMsgBtnX();
        Assert.True(Engine.QuitRequested);
        Directory.Delete(assets, true);
    }

    [Fact]
    public void PartnerAndFacebookLoginsAreNotSaved()
    {
        PGLogin form = LoginScene(AssetsDir());
        // The loading bar hides once start-up has finished, and only then are the form's callbacks
        // and buttons used.
        Assert.True(Harness.Until(() => !P_GameCtrl.instance.loadingBar.gameObject.activeSelf));

        form.FB_CallBack(new FBCallBackData { result = -1 });
        Assert.Equal("Facebook 登入失敗。", Message());
        // A failed Facebook result shows the failure message and leaves the uid as it was before
        // the callback.
        Assert.Equal("TS000001", ServerModel.inst.uid);

        form.FB_CallBack(new FBCallBackData { result = 1, account = "fb01@FB", password = "fbpw" });
        Assert.Equal("fb01@FB", ServerModel.inst.uid);
        Assert.Equal("fbpw", ServerModel.inst.pw);
        // A successful Facebook result copies its account and password into the model, without the
        // golden-account flag.
        Assert.False(ServerModel.inst.isGoldenAccount);

        form.accountInput.text = "partner01";
        form.passwordInput.text = "pw";
        ExecuteEvents.Click(form.partnerLoginBtn.gameObject);
        Assert.Equal("partner01", ServerModel.inst.uid);
        Assert.False(ServerModel.inst.isGoldenAccount);

        P_GameCtrl.instance.loginSucceed();
        // Neither the Facebook nor the partner login is written to the ACCOUNT preference when the
        // login succeeds.
        Assert.Equal("", PlayerPrefs.GetString("ACCOUNT"));
    }

    [Fact]
    public void VerticalScrollMovesAnItemThatLeavesTheTopToTheBottom()
    {
        Engine.Reset();
        RectTransform[] items = new RectTransform[4];
        Engine.Build(() => {
            GameObject list = new GameObject("List");
            GameObject content = new GameObject("content");
            content.transform.SetParent(list.transform);
            content.AddComponent<VerticalLayoutGroup>().spacing = 10;
            list.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
            for (int i = 0; i < items.Length; i++) {
                items[i] = (RectTransform)new GameObject("item" + i).transform;
                items[i].SetParent(content.transform);
                items[i].gameObject.AddComponent<LayoutElement>().minHeight = 90;
                // Items are 90 high with 10 spacing, so they sit one 100-unit pitch apart, at 0,
                // -100, -200 and -300.
                items[i].localPosition = new Vector3(0, -100 * i, 0);
            }
            list.AddComponent<InfiniteVerticalScroll>();
        });
        Engine.Frame(0.05f);

        // Raising the content by 150 takes item0 past the top. It is moved to -400, one pitch
        // below item3, while item1 keeps its place at -100.
        items[0].parent.localPosition = new Vector3(0, 150, 0);
        Engine.Frame(0.05f);
        Assert.Equal(-400f, items[0].localPosition.y);
        Assert.Equal(-100f, items[1].localPosition.y);

        // Bringing the content back to 0 returns item0 to the top slot.
        items[0].parent.localPosition = new Vector3(0, 0, 0);
        Engine.Frame(0.05f);
        Assert.Equal(0f, items[0].localPosition.y);
    }
}
