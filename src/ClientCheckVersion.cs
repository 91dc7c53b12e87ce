/*
 * State-machine state: on entry it asks the login screen to check the package version; each
 * Execute then polls that screen's no-download flag and, once set, switches the engine to SDK-core
 * initialisation.
 */
using UnityEngine;

public class ClientCheckVersion : Singleton<ClientCheckVersion>, IFSMState<EngineFramework>
{
    private UILogin loginUI = null;


    public void Enter(EngineFramework ent)
    {
        loginUI = GameObject.Find("UILogin").GetComponent<UILogin>();

        if (loginUI != null)
            loginUI.CheckApkVersion();
    }

    public void Execute(EngineFramework ent)
    {
        if (loginUI != null && loginUI.BNotDownloadNewClient == true)
        {
            Singleton<GameSystem>.Instance.mEngineFramework.GetComponent<EngineFramework>().ChangeState(ECLIENTSTATE.ECLIENT_STATE_INITSDKCORE);
        }
    }

    public void Exit(EngineFramework ent)
    {
        loginUI = null;
    }
}
