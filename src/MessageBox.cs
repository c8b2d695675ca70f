using UnityEngine;

public class MessageBox
{
    private static MessageBox _instance = new MessageBox();
    public static MessageBox GetInstance()
    {
        return _instance;
    }

    // A click on the box (its ENTER button) hides it and sends msgName to target.
    public void ShowMessageBox(MessageBoxType type, GameObject parent, string msgName, GameObject target, string text)
    {
        GameObject box = new GameObject("MessageBox");
        box.transform.parent = parent.transform;
        box.AddComponent<UILabel>().text = text;
        UIEventListener.Get(box).onClick = delegate
        {
            box.SetActive(false);
            target.SendMessage(msgName);
        };
    }
}
