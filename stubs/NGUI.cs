// Stand-in for NGUI, the UI library: a click is SendMessage("OnClick") to the clicked object.
using UnityEngine;

public class UISprite : MonoBehaviour { public string spriteName; }
public class UILabel : MonoBehaviour { public string text; }

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    void OnClick() => onClick?.Invoke(gameObject);
}
