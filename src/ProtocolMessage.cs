using UnityEngine;
using System;
using System.Reflection;

public class ProtocolMessage
{
    private static ProtocolMessage _instance = new ProtocolMessage();
    public static ProtocolMessage GetInstance()
    {
        return _instance;
    }

    // Posts the message's public fields as a form to the game server; the answer is not awaited.
    public void Notice(ProtocolReflective msg)
    {
        WWWForm form = new WWWForm();
        foreach (FieldInfo field in msg.GetType().GetFields())
        {
            form.AddField(field.Name, Convert.ToString(field.GetValue(msg)));
        }
        new WWW(Game.GetInstance().serverUrl, form);
    }
}
