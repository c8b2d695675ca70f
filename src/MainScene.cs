/// <summary>
/// Posts command 10002, wait-for-logout, to the game server without awaiting a reply.
/// </summary>
public class MainScene
{
    public void SendWaitForLogoutMsg()
    {
        ProtocolReflective waitForLogout = new ProtocolReflective();
        waitForLogout.CMD = 10002; //等待登出
        ProtocolMessage.GetInstance().Notice(waitForLogout);
    }
}
