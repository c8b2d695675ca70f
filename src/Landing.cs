/*
 * Registers the landing screen with the SDK manager on Start. It exchanges an SDK login's uid and
 * token, with the server id, for a player id by posting them to the login server's /sdklogin/ path
 * in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Landing : MonoBehaviour
{
    public GameObject freeLandBtn;

    void Start()
    {
        SDKManager.GetInstance().SetLandingUI(this);
    }

    public void ShowFreeLandBtn()
    {
        freeLandBtn.SetActive(true);
    }

    public void SDKLogin(string uid, string token)
    {
        StartCoroutine(SendSDKLoginMsg(uid, token));
    }

    IEnumerator SendSDKLoginMsg(string uid, string token)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("sid", Game.GetInstance().ServerID);
        WWW www = new WWW(Game.GetInstance().loginInIP + "/sdklogin/", form);
        yield return www;
        // On a failed request the error is only logged, and Pid keeps its previous value.
        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            Game.GetInstance().Pid = www.text;
        }
    }
}
