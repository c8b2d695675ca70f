// Stand-in for the QK SDK (sign-in, payment, share, customer service, device details): it answers at once with
// SendMessage("GetMessage_QK_...") to the object named by SetObject, and keeps the calls that get no answer, and Pay.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class QKSDKManager
{
    public static string Account;
    public static string BindState = "0";
    public static bool Paid;
    public static readonly List<string> Calls = new();
    string target, user;

    void Send(string message, string value = null) => GameObject.Find(target).SendMessage("GetMessage_QK_" + message, value);
    void Keep(params object[] args) => Calls.Add(string.Join(" ", args));
    void SignIn(string account) { user = account; Send("Login_Success", account); }

    public void SetObject(string name) => target = name;
    public void Init(string hwKey, string adKey) => Send(string.IsNullOrEmpty(hwKey) ? "Init_Fail" : "Init_Success");
    public void Login() { if (Account == null) Send("Login_Fail", ""); else SignIn(Account); }
    public void FreeLogin() => SignIn("guest_" + Environment.MachineName + " " + Guid.NewGuid().ToString("N") + " guest_" + Environment.MachineName);
    public void Logout() => Send("Logout");
    public void GetUser() => Send("UserInfo", user);
    public void GetUserBindInfo() => Send("UserBindInfo", BindState);
    public void ShowMessage() => Keep("ShowMessage");
    public void CloseFloatView() => Keep("CloseFloatView");
    public void EnterUserCenter() => Keep("EnterUserCenter");
    public void FacebookShare(string serverId, string roleId) => Keep("FacebookShare", serverId, roleId);
    public void EnterCustomerService(string uid, string userName, string diamond, string roleId, string roleName, string gid, string serverId, string key) => Keep("EnterCustomerService", uid, userName, diamond, roleId, roleName, gid, serverId, key);
    public void UpdateRoleInfo(bool isCreate, string roleId, string roleName, string roleLevel, string serverId, string vipLevel) => Keep("UpdateRoleInfo", isCreate, roleId, roleName, roleLevel, serverId, vipLevel);

    public void Pay(string orderSubject, string productOrderId, string extrasParams, string goodsId, string roleId, string roleName, string roleLevel, string serverId, string vipLevel, double amount, string currency, string extra)
    {
        Keep("Pay", orderSubject, productOrderId, extrasParams, goodsId, roleId, roleName, roleLevel, serverId, vipLevel, amount, currency, extra);
        Send(Paid ? "Pay_Success" : "Pay_Fail", productOrderId + " " + amount.ToString(CultureInfo.InvariantCulture));
    }

    public void GetAllInfo()
    {
        string[] names = { "DeviceId", "SimOperator", "CountryIso", "PackageName", "MacAddress", "GAID", "AndroidId", "DeviceName", "OsVersion", "IMEI" };
        foreach (string name in names)
            Send(name, name == "DeviceName" ? Environment.MachineName : name == "OsVersion" ? Environment.OSVersion.VersionString : name == "CountryIso" ? RegionInfo.CurrentRegion.TwoLetterISORegionName : "");
    }
}
