/*
 * Scene component that holds server addresses, the player's server, game id and pid, and a static
 * list of open panels. Awake publishes it as the shared instance, and Start then initializes the
 * SDK manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    public string loginInIP;
    public string orderUrl;
    public string serverUrl;
    public string Gid;
    public int ServerID;

    public string Pid
    {
        get;
        set;
    }

    public static List<GameObject> openPanels = new List<GameObject>(); //已打开的面板

    private static Game _instance;
    public static Game GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        SDKManager.GetInstance().Init();
    }

    public static void ResetOpenPanel()
    {
        foreach (GameObject panel in openPanels)
        {
            panel.SetActive(false);
        }
        // Each listed panel is hidden first, and then the list is emptied, so panels registered
        // later start a fresh list.
        openPanels.Clear();
    }
}
