/*
 * Drives the game through the frame loop of Engine.Run and a loopback GameServer. The tests check
 * what reaches that server, QKSDKManager.Calls and Umeng.GA.Calls. The constructor resets the
 * engine and the static state of QKSDKManager and Umeng.GA, and because these tests share statics,
 * parallel runs are turned off. Helpers build the start scene, run frames until the Landing level
 * loads, sign in and wait for a request to a given path. Engine.Run returns false on timeout, so
 * each wait is wrapped in Assert.True.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor and Dispose run around every test.
/// </summary>
public class GameTests : IDisposable
{
    readonly string url;
    readonly GameServer server;
    SDKManager sdk;

    public GameTests()
    {
        Engine.Reset();
        // Binding port 0 makes the OS choose a free loopback port, which is read back and then
        // released so GameServer can bind it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = new GameServer(url);
        QKSDKManager.Calls.Clear();
        // A null Account makes QKSDKManager.Login report Login_Fail, and BindState and Paid go
        // back to their defaults.
        QKSDKManager.Account = null;
        QKSDKManager.BindState = "0";
        QKSDKManager.Paid = false;
        Umeng.GA.Calls.Clear();
    }

    /// <summary>
    /// Closing the listener makes GameServer's pending GetContextAsync throw, which ends its serve
    /// loop.
    /// </summary>
    public void Dispose() => server.Dispose();

    /// <summary>
    /// Uid, token and user name joined by spaces; once all three are empty this is two spaces.
    /// </summary>
    static string User => SDKManager.Uid + " " + SDKManager.Token + " " + SDKManager.UserName;

    void BuildStartScene()
    {
        // Message boxes are expected to be parented to this camera's transform.
        new GameObject("UICamera");
        sdk = new GameObject("SDKManager").AddComponent<SDKManager>();
        var game = new GameObject("Game").AddComponent<Game>();
        // Start methods run only in the next Engine.Run frame, so these URLs are set before any
        // Start uses them.
        game.loginInIP = url;
        game.orderUrl = url + "/order/";
        game.serverUrl = url + "/notice/";
    }

    GameObject StartToLanding()
    {
        BuildStartScene();
        // Runs frames for up to 5 seconds until the start scene has loaded the Landing level.
        Assert.True(Engine.Run(5, () => Application.loadedLevelName == "Landing"));
        // LoadLevel only drops objects, so the Landing scene is built here by hand, with the
        // button hidden so that showing it can be checked.
        var freeLandBtn = new GameObject("FreeLandBtn");
        freeLandBtn.SetActive(false);
        new GameObject("Landing").AddComponent<Landing>().freeLandBtn = freeLandBtn;
        // One short run lets Landing.Start register the landing screen with the SDK manager.
        Engine.Run(0.05);
        return freeLandBtn;
    }

    void Login(string account)
    {
        // QKSDKManager hands this whole string over as the login message, and the tests expect it
        // read as uid, token and name, e.g. "u1 t1 alice"; null makes the login fail.
        QKSDKManager.Account = account;
        sdk.Login();
        // The wait ends once the /sdklogin/ answer, "pid_" plus the uid, is stored in Game.Pid.
        Assert.True(Engine.Run(5, () => Game.GetInstance().Pid == "pid_" + SDKManager.Uid));
    }

    void SetRole()
    {
        // Role values expected later in orders and SDK calls: server 7, game id g1, nickname
        // alice, level 12, VIP 3 and 50 diamonds.
        Game.GetInstance().ServerID = 7;
        Game.GetInstance().Gid = "g1";
        var data = GameData.GetInstance();
        (data.NickName, data.Level, data.VipLevel, data.Diamond) = ("alice", 12, 3, 50);
    }

    Dictionary<string, string> Request(string path)
    {
        // Waits until a request to the path has been logged, then returns the form of the latest
        // such request.
        Assert.True(Engine.Run(5, () => server.Requests.Any(r => r.path == path)));
        return server.Requests.Last(r => r.path == path).form;
    }

    [Fact]
    public void StartUp_PostsDeviceLoginAndLoadsLanding()
    {
        StartToLanding();
        // LoadLevel drops every object not passed to DontDestroyOnLoad, so finding Game here shows
        // it was kept.
        Assert.NotNull(GameObject.Find("Game"));
        // The device name from QKSDKManager.GetAllInfo is expected in the vDeviceName field.
        Assert.Equal(Environment.MachineName, Request("/devicelogin/")["vDeviceName"]);
    }

    [Fact]
    public void InitFailure_ShowsRetryBoxWhoseClickRunsInitAgain()
    {
        BuildStartScene();
        // An empty key makes QKSDKManager.Init answer Init_Fail; it is set before the first Start
        // runs.
        sdk.QK_HW_Key = "";
        // The failure must produce a message box within one second.
        Assert.True(Engine.Run(1, () => GameObject.Find("MessageBox") != null));
        var box = GameObject.Find("MessageBox");
        Assert.Same(GameObject.Find("UICamera").transform, box.transform.parent);
        Assert.Equal("The SDK failed to start. Tap to try again.", box.GetComponent<UILabel>().text);
        // With a non-empty key, the retried Init succeeds.
        sdk.QK_HW_Key = "key";
        // OnClick acts as a tap through UIEventListener: the box hides itself, and its message
        // starts the init again.
        box.SendMessage("OnClick");
        Assert.False(box.activeSelf);
        Assert.True(Engine.Run(5, () => Application.loadedLevelName == "Landing"));
    }

    [Fact]
    public void Login_StoresAccountAndKeepsPid_FailureFallsBackToGuest()
    {
        GameObject freeLandBtn = StartToLanding();
        Login("u1 t1 alice");
        Assert.Equal("u1 t1 alice", User);
        // The uid is also expected in Umeng's profile sign-in.
        Assert.Contains("ProfileSignIn u1", Umeng.GA.Calls);
        // A successful login is expected to show the free-land button and close the SDK float
        // view.
        Assert.True(freeLandBtn.activeSelf);
        Assert.Contains("CloseFloatView", QKSDKManager.Calls);
        Assert.Equal("t1", Request("/sdklogin/")["token"]);
        // A failed login is expected to fall back to a guest login, whose uid starts with guest_
        // and which also gets a pid from /sdklogin/.
        Login(null);
        Assert.StartsWith("guest_", SDKManager.Uid);
    }

    [Fact]
    public void Logout_ClosesPanelsAndSendsNotice_ClearUserInfoKeepsDevice()
    {
        StartToLanding();
        new GameObject("MainUI").AddComponent<MainUI>();
        var panel = new GameObject("Panel");
        // Registered as open so the test can check that Logout hides open panels.
        Game.openPanels.Add(panel);
        Login("u1 t1 alice");
        sdk.Logout();
        Assert.False(panel.activeSelf);
        Assert.Contains("ProfileSignOff", Umeng.GA.Calls);
        // The logout notice reaches /notice/ as command 10002, MainScene's wait-for-logout
        // message, which is why MainUI is created above.
        Assert.Equal("10002", Request("/notice/")["CMD"]);
        // ClearUserInfo is expected to empty the uid, token and name but keep device details such
        // as DeviceName.
        sdk.ClearUserInfo();
        Assert.Equal("  ", User);
        Assert.Equal(Environment.MachineName, SDKManager.DeviceName);
    }

    [Fact]
    public void Pay_OrdersThenPays_UmengOnlyWhenPaid_OrderErrorStartsNoPayment()
    {
        StartToLanding();
        SetRole();
        Game.GetInstance().Pid = "p1";
        // Lets the test watch the connecting overlay being hidden after a failed order.
        Common.connectUI = new GameObject("ConnectUI");
        sdk.Pay("p", 2);
        // While Paid is false, QKSDKManager answers Pay_Fail but still records the call, so one
        // recorded call shows the payment reached the SDK.
        Assert.True(Engine.Run(5, () => QKSDKManager.Calls.Count == 1));
        // The order form carries pid p1, server 7 and p; the server's answer, order_1, becomes the
        // payment's order id.
        Assert.Equal("p1 7 p 1", string.Join(" ", Request("/order/").Values));
        // ChongZhi item 2 is expected to give 300 Diamonds at 4.99 USD, with diamond_300 as goods
        // id, followed by the role details.
        Assert.Equal("Pay 300 Diamonds order_1 4.99 diamond_300 p1 alice 12 7 3 4.99 USD ", QKSDKManager.Calls[0]);
        // A failed payment must not be reported to Umeng.
        Assert.DoesNotContain(Umeng.GA.Calls, c => c.StartsWith("Pay"));
        QKSDKManager.Paid = true;
        sdk.Pay("p", 2);
        // With Paid set, the success answer should record Pay 4.99 in Umeng.
        Assert.True(Engine.Run(5, () => Umeng.GA.Calls.Contains("Pay 4.99")));

        // GameServer answers an unknown path with 404, so the order request fails.
        Game.GetInstance().orderUrl = url + "/missing/";
        Common.connectUI.SetActive(true);
        sdk.Pay("p", 2);
        // A failed order must hide the overlay and start no payment, so the recorded count stays
        // at 2.
        Assert.True(Engine.Run(5, () => !Common.connectUI.activeSelf));
        Assert.Equal(2, QKSDKManager.Calls.Count);
    }

    [Fact]
    public void EnterUserCenter_RefreshesIsBind_GetUserInfoStoresUser()
    {
        StartToLanding();
        // "1" must read as bound, while "true" below must not.
        QKSDKManager.BindState = "1";
        sdk.EnterUserCenter();
        Assert.True(SDKManager.IsBind);
        QKSDKManager.BindState = "true";
        sdk.EnterUserCenter();
        Assert.False(SDKManager.IsBind);
        Login("u2 t2 bob");
        sdk.ClearUserInfo();
        // GetUserInfo asks QKSDKManager for the signed-in user and restores the uid, token and
        // name cleared just before.
        sdk.GetUserInfo();
        Assert.Equal("u2 t2 bob", User);
    }

    [Fact]
    public void PassThroughs_ReachSdkWithRoleDetails()
    {
        StartToLanding();
        SetRole();
        Login("u1 t1 bob");
        sdk.FacebookShare();
        sdk.EnterCustomerService();
        sdk.UpdateRoleInfo(true);
        sdk.ShowMessage();
        // The calls must carry server 7, the pid as role id, nickname, level, VIP, diamonds, game
        // id and the key value shown.
        Assert.Equal(new[] { "FacebookShare 7 pid_u1", "EnterCustomerService u1 bob 50 pid_u1 alice g1 7 YOUR_QK_KF_KEY",
            "UpdateRoleInfo True pid_u1 alice 12 7 3", "ShowMessage" }, QKSDKManager.Calls.TakeLast(4));
        // UpdateRoleInfo must also set Umeng's user level to the role level, 12.
        Assert.Equal("SetUserLevel 12", Umeng.GA.Calls.Last());
    }

    [Fact]
    public void UmengWrappers_ReachGA()
    {
        // No scene is needed: these static wrappers must reach Umeng.GA in call order.
        SDKManager.SendEventGuide("g");
        SDKManager.SendEventTask(5, 2);
        SDKManager.SendActivity("a");
        SDKManager.TianTiSearchStart();
        SDKManager.TianTiSearchEnd();
        SDKManager.JuDianSearchStart();
        SDKManager.JuDianSearchEnd();
        SDKManager.QiangTanSearchStart();
        SDKManager.QiangTanSearchEnd();
        SDKManager.Buy("i", 2.5);
        SDKManager.Buy("j");
        SDKManager.PayInfo(9.5);
        SDKManager.StartLevel("1");
        SDKManager.FinishLevel("2");
        SDKManager.FailLevel("3");
        Assert.Equal(new[] { "Event guide g", "Event task_2 5", "Event activity a", "EventBegin TianTiSearch", "EventEnd TianTiSearch",
            "EventBegin JuDianSearch", "EventEnd JuDianSearch", "EventBegin QiangTanSearch", "EventEnd QiangTanSearch",
            "Buy i 1 2.5", "Buy j 1 0", "Pay 9.5", "StartLevel 1", "FinishLevel 2", "FailLevel 3" }, Umeng.GA.Calls);
    }

    [Fact]
    public void RankUpPanel_ShowsRank_ClosesOnlyAfterHint()
    {
        StartToLanding();
        var panel = new GameObject("TianTiRankUpgrade");
        var rankUp = panel.AddComponent<TianTiRankUpgrade>();
        rankUp.rankSprite = new GameObject("RankSprite").AddComponent<UISprite>();
        rankUp.rankName = new GameObject("RankName").AddComponent<UILabel>();
        rankUp.closeLabelOBJ = new GameObject("CloseLabel");
        rankUp.closePanelLabelOBJ = new GameObject("CloseHint");
        rankUp.closePanelLabelOBJ.SetActive(false);
        // Rank 3 is expected to show the gold icon and name.
        rankUp.SetData(3);
        Assert.Equal("rank_gold Gold", rankUp.rankSprite.spriteName + " " + rankUp.rankName.text);
        Engine.Run(1);
        // After a second of frames the close hint is still hidden, so this click must leave the
        // panel open.
        rankUp.closeLabelOBJ.SendMessage("OnClick");
        Assert.True(panel.activeSelf);
        // The hint should appear within two more seconds.
        Assert.True(Engine.Run(2, () => rankUp.closePanelLabelOBJ.activeSelf));
        // Once the hint shows, a click closes the panel.
        rankUp.closeLabelOBJ.SendMessage("OnClick");
        Assert.False(panel.activeSelf);
        // Closing is expected to notify the server with command 10014.
        Assert.Equal("10014", Request("/notice/")["CMD"]);
    }
}
