/*
 * The game-server link that games 40, 47, 49 and 50 share, the twin of the platform Network.
 * A game copies PlatformData's host, port and type into m_gameHost, m_gamePort and m_gameType and
 * calls setGameConnet with its command table and encryptor; that replaces any earlier link with a
 * GenericConnector for m_gameType and connects. Received bytes are polled every 0.1 s and one
 * package is handled each Update, which also copies the link state into isConnect. A ping (id 2,
 * C2S_DEFPing) goes out every 30 s; every package received restarts the 45 s watchdog, and when
 * it runs out, or a send fails, the link is closed and onGameNetDisconnet is raised. Close drops the link without
 * that notice (the platform does so on its way back to its lobby); a send without a link is
 * dropped. Lives on across scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameNet : MonoBehaviour
{
    public static GameNet instance;

    public string m_gameHost;
    public string m_gamePort;
    public int m_gameType;

    public bool isConnect = false;

    public event Action onGameNetDisconnet;

    private IConnector conn;

    void Awake()
    {
        instance = this;
        Application.runInBackground = true;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (conn == null)
        {
            return;
        }
        conn.Set_Package();
        isConnect = !conn.isNotConnected;
    }

    public void setGameConnet(Dictionary<int, ArrayList> table, IEncryptor encryptor)
    {
        if (conn != null)
        {
            conn.Quit();
        }
        AliveStop();

        conn = new GenericConnector(m_gameHost, int.Parse(m_gamePort), 10, m_gameType);
        conn.setEncryptor(encryptor);
        conn.setCommandPop(m_gameType);
        conn.setCommandTables(table);
        isConnect = false;

        ConnectToServer(m_gameHost, m_gamePort);
    }

    public void ConnectToServer(string ip, string port)
    {
        conn.Connect(ip, port);
        StartRecieve();
    }

    void StartRecieve()
    {
        CancelInvoke("RecievingPackage");
        CancelInvoke("SingleSend");
        InvokeRepeating("RecievingPackage", 0.5f, 0.1f);//每0.1秒接收封包
        InvokeRepeating("SingleSend", 0.5f, 30f);
    }

    void SingleSend()
    {
        conn.C2S_Command(2, new ArrayList());   // C2S_DEFPing
    }

    void RecievingPackage()
    {
        conn.Receive_GameData();
    }

    public void c2sCommand(int cmd, ArrayList data)
    {
        if (conn != null)
        {
            conn.C2S_Command(cmd, data);
        }
    }

    public void Info_Disconnected()
    {
        print("斷線");
        Close();
        if (onGameNetDisconnet != null)
        {
            onGameNetDisconnet();
        }
    }

    /// <summary>
    /// 關閉連線，不通知斷線 (回到平台大廳時)
    /// </summary>
    public void Close()
    {
        CancelInvoke("RecievingPackage");
        CancelInvoke("SingleSend");
        AliveStop();
        if (conn != null)
        {
            conn.Quit();
            conn = null;
        }
        isConnect = false;
    }

    public void AliveStart()
    {
        StartCoroutine("StillAliveCheck");
    }

    public void AliveStop()
    {
        StopCoroutine("StillAliveCheck");
    }

    IEnumerator StillAliveCheck()
    {
        //45秒沒反映 則判定中斷
        yield return new WaitForSeconds(45);
        Info_Disconnected();
    }
}
