/*
 * Scene component that publishes itself in Awake as the shared instance and owns one MainScene.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    public MainScene mainScene = new MainScene();

    private static MainUI _instance;
    public static MainUI GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }
}
