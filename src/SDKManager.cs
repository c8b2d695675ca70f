/*
 * Bridges the game to a native QK SDK (through QKSDKManager) and to Umeng analytics, as one
 * long-lived MonoBehaviour reached through GetInstance. Init hands the SDK this object's name and
 * keys; the SDK's results then arrive as string arguments to the GetMessage_QK_* methods. After a
 * successful init, ten device-info handlers each store one value into the static properties and
 * count it, and the tenth triggers a device login post and the Landing scene load. Login results
 * fill Uid, Token and UserName and pass them to the Landing UI registered with SetLandingUI.
 * Purchases first fetch an order id from the game server, then call the SDK's pay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework.Manager;

public class SDKManager : MonoBehaviour 
{
    #region property
    /// <summary>
    /// Account identity, set by the login-success and user-info handlers and emptied by
    /// ClearUserInfo.
    /// </summary>
    public static string UserName
    {
        get;
        private set;
    }
    public static string Uid
    {
        get;
        private set;
    }
    public static string Token
    {
        get;
        private set;
    }
    /// <summary>
    /// Device details, each filled by its own GetMessage_QK_* handler and posted together by
    /// SendPlayerLoginMsg.
    /// </summary>
    public static string DeviceId
    {
        get;
        private set;
    }
    public static string SimOperator
    {
        get;
        private set;
    }
    public static string CountryIso
    {
        get;
        private set;
    }
    public static string PackageName
    {
        get;
        private set;
    }
    public static string MacAddress
    {
        get;
        private set;
    }
    public static string GAID
    {
        get;
        private set;
    }
    public static string AndroidId
    {
        get;
        private set;
    }
    public static string DeviceName
    {
        get;
        private set;
    }
    public static string OsVersion
    {
        get;
        private set;
    }
    public static string IMEI
    {
        get;
        private set;
    }
    #endregion


    #region value

    /// <summary>
    /// QK_HW_Key and QK_AD_Key go to the SDK in Init; QK_KF_Key is sent only with
    /// EnterCustomerService.
    /// </summary>
    public string QK_HW_Key = "YOUR_QK_HW_KEY";
    public string QK_KF_Key = "YOUR_QK_KF_KEY";
    public string QK_AD_Key = "YOUR_QK_AD_KEY";

    public string UmengKey = "YOUR_UMENG_APP_KEY";

    private bool logining;
    private float timer;

    private int count; //已加载sdk参数个数

    public static int DIDRegTime //设备注册
    {
        get;
        set;
    }
    public static int UIDRegTime //账号注册
    { 
        get; 
        set; 
    }
    private Landing landingUI;
    #endregion

    #region function
    /// <summary>
    /// Awake must run before any QK call, since it creates qksdkManager. DontDestroyOnLoad keeps
    /// this object, and so its handlers, alive when StartUp loads the Landing scene.
    /// </summary>
    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(transform.gameObject);
        qksdkManager = new QKSDKManager();
    }
    private static SDKManager _instance;
    /// <summary>
    /// Returns null until an Awake has run; if several instances wake, the last one wins.
    /// </summary>
    public static SDKManager GetInstance()
    {
        return _instance;    
    }
    /// <summary>
    /// Only the account fields and registration times are reset; device details and the IsBind,
    /// IsLogout flags keep their values.
    /// </summary>
    public void ClearUserInfo()
    {
        UserName = string.Empty;
        Uid = string.Empty;
        Token = string.Empty;
        DIDRegTime = 0;
        UIDRegTime = 0;
    }

    /// <summary>
    /// Must be called before a login success arrives, because that handler calls landingUI without
    /// a null check.
    /// </summary>
    public void SetLandingUI(Landing land)
    {
        landingUI = land;
    }

    #endregion

    #region QK_SDK
    private QKSDKManager qksdkManager;

    /// <summary>
    /// Of these flags, only IsLogout (cleared on login success) and IsBind (set by the bind-info
    /// handler) are written here.
    /// </summary>
    public static bool IsKick = false;
    public static bool IsLogout = false;
    public static bool IsBind = false;
    public static bool CanUpdate = false;
    public void ShowMessage()
    {
        qksdkManager.ShowMessage();
    }

    /// <summary>
    /// The object name is set before Init so that the SDK's reply can reach
    /// GetMessage_QK_Init_Success or GetMessage_QK_Init_Fail.
    /// </summary>
    public void Init()
    {
        qksdkManager.SetObject(this.gameObject.name);
        qksdkManager.Init(QK_HW_Key, QK_AD_Key);
    }

    public void Login()
    {
        qksdkManager.Login();    
    }

    public void FreeLogin()
    {
        qksdkManager.FreeLogin();
    }

    public void Logout()
    {
        qksdkManager.Logout();
    }

    /// <summary>
    /// Requests an order id from the game server, polling every 0.1 s for at most about 5 s; a
    /// reply at 1.23 s is seen on the 13th poll. product_id only goes into the form; the SDK
    /// purchase uses the table row for itemId, with its price as the extras text and its orderID as
    /// the goods id.
    /// </summary>
    IEnumerator SendBuyGoodsMsg(string product_id, int itemId)
    {
        WWWForm form = new WWWForm();
        form.AddField("pid", Game.GetInstance().Pid);
        form.AddField("sid", Game.GetInstance().ServerID);
        form.AddField("product_id", product_id);
        form.AddField("os", 1);
        WWW www = new WWW(Game.GetInstance().orderUrl, form);
        bool isDone = false;
        float elapseTime = 0.0f;
        
        while (!isDone && elapseTime < 5)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;
            if (www.isDone)
            {
                Common.ShowConnectUI(false);
                isDone = true;
                // On a network error, only a log entry is written and no purchase starts.
                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    // The whole response body is taken as the order id.
                    string orderId = www.text;
                    ChongZhiTableItemData data = ChongZhiData.GetInstance().GetOrderItem(itemId);
                    GetInstance().Pay(data.name, orderId, data.price.ToString(), data.orderID, data.price, data.currencyType);
                }
            }
        }
        // Timeout path: the connect UI is hidden here because the loop never reached its own hide
        // call.
        if (elapseTime > 5 && !isDone)
        {
            Common.ShowConnectUI(false);
            Debug.Log("Get orderId failed");
        }
    }

    /// <summary>
    /// Returns at once; the order request and purchase run later in a coroutine on this object.
    /// </summary>
    public void Pay(string product_id, int itemId)
    {
        StartCoroutine(SendBuyGoodsMsg(product_id, itemId));
    }

    /// <summary>
    /// Adds the current role's id, name, level, server and VIP level to the order; the last SDK
    /// argument is always empty.
    /// </summary>
    public void Pay(string orderSubject, string productOrderId, string extrasParams, string goodsId, double amount, string currency)
    {
        qksdkManager.Pay(orderSubject, productOrderId, extrasParams, goodsId,
            Game.GetInstance().Pid, GameData.GetInstance().NickName, GameData.GetInstance().Level.ToString(),
            Game.GetInstance().ServerID.ToString(), GameData.GetInstance().VipLevel.ToString(), amount, currency, string.Empty);
    }

    public void FacebookShare()
    {
        qksdkManager.FacebookShare(Game.GetInstance().ServerID.ToString(), Game.GetInstance().Pid);
    }

    public void EnterCustomerService()
    {
        qksdkManager.EnterCustomerService(Uid, UserName, GameData.GetInstance().Diamond.ToString(), Game.GetInstance().Pid,
            GameData.GetInstance().NickName, Game.GetInstance().Gid, Game.GetInstance().ServerID.ToString(), QK_KF_Key);
    }

    public void GetUserInfo()
    {
        qksdkManager.GetUser();
    }


    public void EnterUserCenter()
    {
        // Bind info is requested first, so its reply updates IsBind while the user center is open.
        qksdkManager.GetUserBindInfo();
        qksdkManager.EnterUserCenter();
    }

    public void UpdateRoleInfo(bool isCreate)
    {
        // The role data is read from Game and GameData at call time, so callers must update those
        // first.
        qksdkManager.UpdateRoleInfo(isCreate, Game.GetInstance().Pid, GameData.GetInstance().NickName, GameData.GetInstance().Level.ToString(),
                Game.GetInstance().ServerID.ToString(), GameData.GetInstance().VipLevel.ToString());
        // The level is reported to Umeng on every call, whether isCreate is true or false.
        UmengManager.LevelUp(GameData.GetInstance().Level);
    }


    public void PaySuccess(string amount, string orderId, string goodsId, string goodsName)
    {

    }

    #endregion

    #region Umeng SDK

    /// <summary>
    /// The Umeng methods below are static forwarders, usable without an instance.
    /// </summary>
    public static void SendEventGuide(string tag)
    {
        UmengManager.SendEventGuide(tag);
    }

    public static void SendEventTask(int id, int type)
    {
        UmengManager.SendEventTask(id, type);
    }

    public static void SendActivity(string id)
    {
        UmengManager.SendActivity(id);
    }
    
    public static void TianTiSearchStart()
    {
        UmengManager.TianTiSearchStart();
    }

    public static void TianTiSearchEnd()
    {
        UmengManager.TianTiSearchEnd();
    }

    public static void JuDianSearchStart()
    {
        UmengManager.JuDianSearchStart();
    }

    public static void JuDianSearchEnd()
    {
        UmengManager.JuDianSearchEnd();
    }

    public static void QiangTanSearchStart()
    {
        UmengManager.QiangTanSearchStart();
    }

    public static void QiangTanSearchEnd()
    {
        UmengManager.QiangTanSearchEnd();
    }

    public static void Buy(string itemId, double price)
    {
        UmengManager.Buy(itemId, price);
    }

    /// <summary>
    /// Overload without a price, for purchases reported by item id only.
    /// </summary>
    public static void Buy(string itemId)
    {
        UmengManager.Buy(itemId);
    }



    /// <summary>
    /// 充值
    /// </summary>
    public static void PayInfo(double cash)
    {
        UmengManager.Pay(cash);
    }

    /// <summary>
    /// 关卡开始战斗
    /// </summary>
    public static void StartLevel(string id)
    {
        UmengManager.StartLevel(id);
    }

    public static void FinishLevel(string id)
    {
        UmengManager.FinishLevel(id);
    }

    public static void FailLevel(string id)
    {
        UmengManager.FailLevel(id);
    }

    #endregion

    #region QK_SDK Message

    void GetMessage_QK_Login_Success(string str)
    {
        // Expects "uid token username" split on single spaces; "1001 abc Tom" gives Uid 1001,
        // Token abc, UserName Tom. A username that contains a space keeps only its first word, and
        // fewer than three parts throws.
        string[] strArray = str.Split(' ');
        Uid = strArray[0];
        Token = strArray[1];
        UserName = strArray[2];
        Umeng.GA.ProfileSignIn(Uid);

        qksdkManager.GetUserBindInfo();
        IsLogout = false;

        // The Landing UI is updated before SDKLogin hands it the uid and token to continue the
        // game login.
        landingUI.ShowFreeLandBtn();
        qksdkManager.CloseFloatView();
        landingUI.SDKLogin(Uid, Token);
    }

    void GetMessage_QK_Login_Fail(string str)
    {
        // A failed SDK login falls straight back to free login, without telling the player.
        qksdkManager.FreeLogin();
    }

    /// <summary>
    /// User info is not cleared here; the main scene is asked to handle the logout.
    /// </summary>
    void GetMessage_QK_Logout()
    {
        Umeng.GA.ProfileSignOff();
        Game.ResetOpenPanel();
        MainUI.GetInstance().mainScene.SendWaitForLogoutMsg();
    }


    void GetMessage_QK_UserInfo(string str)
    {
        // Same format as the login-success message, but only refreshes the stored values.
        string[] strArray = str.Split(' ');
        Uid = strArray[0];
        Token = strArray[1];
        UserName = strArray[2];
    }

    void GetMessage_QK_UserBindInfo(string str)
    {
        // Only the exact string "1" counts as bound; "0", empty text or anything else means
        // unbound.
        if (str.Equals("1"))
        {
            IsBind = true;
        }
        else
        {
            IsBind = false;
        }
    }

    
    void GetMessage_QK_Pay_Success(string str)
    {
        // The amount is the second space-separated field; double.Parse throws on a missing or
        // non-numeric value; the SDK writes a dot as the decimal point whatever the device's culture.
        string[] strArray = str.Split(' ');
        double amount = double.Parse(strArray[1], System.Globalization.CultureInfo.InvariantCulture);
        // Only the amount is used; "X 4.99" reports 4.99 to Umeng.
        SDKManager.PayInfo(amount);
    }

    void GetMessage_QK_Pay_Fail(string str)
    {
    }

    void GetMessage_QK_Pay_Cancel(string str)
    {
    }


    void GetMessage_QK_Init_Success()
    {
        Debug.Log("SDK init successed");
        // Keeps the "Game" object alive before device info is requested, since gathering it ends
        // in a scene load.
        DontDestroyOnLoad(GameObject.Find("Game"));
        // The replies come back one by one through the ten device-info handlers below.
        qksdkManager.GetAllInfo();
    }

    void GetMessage_QK_Init_Fail()
    {
        Debug.Log("SDK init failed");
        // Failure is only shown in a message box; no retry starts from here.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "Init", this.gameObject, GameLangrage.GetCharactor("1166"));
    }

    /// <summary>
    /// Each device-info handler logs its value at error level, stores it, adds one to count and
    /// lets StartUp check whether all have arrived.
    /// </summary>
    void GetMessage_QK_DeviceId(string msg)
    {
        Debug.LogError(msg);
        DeviceId = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_SimOperator(string msg)
    {
        Debug.LogError(msg);
        SimOperator = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_CountryIso(string msg)
    {
        Debug.LogError(msg);
        CountryIso = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_PackageName(string msg)
    {
        Debug.LogError(msg);
        PackageName = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_MacAddress(string msg)
    {
        Debug.LogError(msg);
        MacAddress = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_GAID(string msg)
    {
        Debug.LogError(msg);
        GAID = msg;
        count++;
        StartUp();
    }
    void GetMessage_QK_AndroidId(string msg)
    {
        Debug.LogError(msg);
        AndroidId = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_DeviceName(string msg)
    {
        Debug.LogError(msg);
        DeviceName = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_OsVersion(string msg)
    {
        Debug.LogError(msg);
        OsVersion = msg;
        count++;
        StartUp();
    }

    void GetMessage_QK_IMEI(string msg)
    {
        Debug.LogError(msg);
        IMEI = msg;
        count++;
        StartUp();
    }

    void StartUp()
    {
        // There are ten device-info handlers, so in whatever order they reply, the tenth reply
        // sends the device login and loads Landing.
        if (count >= 10)
        {
            StartCoroutine(SendPlayerLoginMsg());
            Application.LoadLevel("Landing");
        }
    }

    /// <summary>
    /// The reply is awaited but not read; this post only records the device and its environment.
    /// </summary>
    IEnumerator SendPlayerLoginMsg()
    {
        WWWForm form = new WWWForm();
        form.AddField("vDID", DeviceId);
        form.AddField("vRegOS", 1);
        form.AddField("vRegCountry", CountryIso);
        form.AddField("vRegPackageName", PackageName);
        form.AddField("vLang", Application.systemLanguage.ToString());
        form.AddField("vCountry", CountryIso);
        form.AddField("vClientVersion", Application.version);
        form.AddField("vPackageName", PackageName);
        form.AddField("vOS", 1);
        form.AddField("vMAC", MacAddress);
        form.AddField("vGAID", GAID);
        form.AddField("vAndroidID", AndroidId);
        form.AddField("vIMEI", IMEI);
        form.AddField("vDeviceName", DeviceName);
        form.AddField("vOsVersion", OsVersion);
        form.AddField("vTelecomOper", SimOperator);
        form.AddField("iScreenWidth", Screen.width);
        form.AddField("iScreenHight", Screen.height);
        form.AddField("iMemory", SystemInfo.systemMemorySize);
        form.AddField("iType", 1);
        // vNetwork is "1" for Wi-Fi or LAN, "0" for mobile data, and left out entirely when there
        // is no connection.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            form.AddField("vNetwork", "1");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            form.AddField("vNetwork", "0");
        }
        WWW www = new WWW(Game.GetInstance().loginInIP + "/devicelogin/", form);
        yield return www;
    } 


    #endregion
}
