/*
 * Builds the start-up chain of steps in Awake, enters its first step in Start, and advances the
 * FSM on every Update. Each ClientStep runs its work once and hands over to the next step when its
 * check returns true. The chain goes: open login, version check, SDK init, limit check, notice,
 * loading tables, begin game. The begin-game step never reports done, so the FSM stays there.
 * StartHeartBeat then keeps pinging on a timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on GameFramework and runs the start's states (ECLIENTSTATE) with an FSM, one Execute a
/// frame; after login it keeps the heartbeat going.
/// </summary>
public class EngineFramework : MonoBehaviour
{
	// 心跳间隔（秒）
	public float fHeartBeatTime = 10f;

	private FSM<EngineFramework> mFSM;
	private Dictionary<ECLIENTSTATE, IFSMState<EngineFramework>> mStates;

	void Awake()
	{
		// Falls back to 1 when no language was saved.
		LoginMgr.LanguageID = PlayerPrefs.GetInt("SY_LastChooseLanguage", 1);
		Singleton<GameSystem>.Instance.mEngineFramework = this;
		Singleton<GameSystem>.Instance.mClient = new Client();
		mFSM = new FSM<EngineFramework>(this);
		mStates = new Dictionary<ECLIENTSTATE, IFSMState<EngineFramework>>();
		mStates[ECLIENTSTATE.ECLIENT_STATE_OPENLOGIN] = new ClientStep(
			() => UIFormManager.OpenForm<UILogin>(UILayerType.LATER_UP),
			() => true, ECLIENTSTATE.ECLIENT_STATE_CHECKVERSION);
		// The version check is its own state object, so moving on from it is up to
		// ClientCheckVersion.
		mStates[ECLIENTSTATE.ECLIENT_STATE_CHECKVERSION] = Singleton<ClientCheckVersion>.Instance;
		mStates[ECLIENTSTATE.ECLIENT_STATE_INITSDKCORE] = new ClientStep(
			() => Login.InitSDKCore(),
			() => ZSDK.Instance.bInited, ECLIENTSTATE.ECLIENT_STATE_CHECKLIMIT);
		mStates[ECLIENTSTATE.ECLIENT_STATE_CHECKLIMIT] = new ClientStep(
			() => Login.CheckApkLimit(),
			() => Login.isHaveGMLimt, ECLIENTSTATE.ECLIENT_STATE_NOTICE);
		mStates[ECLIENTSTATE.ECLIENT_STATE_NOTICE] = new ClientStep(
			() => Login.DownBroadcast(),
			() => UILogin.bCloseedShowBroadCast, ECLIENTSTATE.ECLIENT_STATE_LOADING);
		mStates[ECLIENTSTATE.ECLIENT_STATE_LOADING] = new ClientStep(
			() => Login.ShowLoading(),
			LoadNextTable, ECLIENTSTATE.ECLIENT_STATE_BEGINGAME);
		mStates[ECLIENTSTATE.ECLIENT_STATE_BEGINGAME] = new ClientStep(
			() => Login.BeginGame(), () => false, ECLIENTSTATE.ECLIENT_STATE_BEGINGAME);
	}

	void Start()
	{
		ChangeState(ECLIENTSTATE.ECLIENT_STATE_OPENLOGIN);
	}

	void Update()
	{
		mFSM.Update();
	}

	private UILogin Login
	{
		get { return UIFormManager.GetForm<UILogin>(); }
	}

	public void ChangeState(ECLIENTSTATE state)
	{
		// A state missing from mStates throws here, so a new ECLIENTSTATE needs an entry in Awake.
		mFSM.ChangeState(mStates[state]);
	}

	// 加载配置表，每帧一张
	private int mLoaded = 0;
	/// <summary>
	/// The loading step calls this as its check every frame. With 18 tables it returns true on the
	/// 18th call, after SetProgress(18/18); the float cast keeps 1/18 from becoming 0. mLoaded is
	/// never reset, so entering the loading step again finishes at once.
	/// </summary>
	private bool LoadNextTable()
	{
		Func<object>[] tables = ConfigMgr.Tables;
		if (mLoaded < tables.Length)
		{
			tables[mLoaded]();
			mLoaded++;
			Login.SetProgress((float)mLoaded / tables.Length);
		}
		return mLoaded >= tables.Length;
	}

	public void StartHeartBeat()
	{
		NetUtility.Send(new GameProtocol.SyncTime_Req());
		// Cancelling first keeps repeated calls from stacking timers; the first ping comes one
		// interval after the call.
		CancelInvoke("HeartBeat");
		InvokeRepeating("HeartBeat", fHeartBeatTime, fHeartBeatTime);
	}

	// 断线提示框的确定
	void OnDisconnectConfirm(UIMessageBox.Message msg)
	{
		Singleton<GameSystem>.Instance.mClient.OnDisconnectConfirm();
	}

	void HeartBeat()
	{
		// While disconnected only this beat is skipped; the timer keeps running.
		if (Singleton<NetworkManager>.Instance.IsConnected)
			NetUtility.Send(new GameProtocol.CPing_Req());
	}

	/// <summary>
	/// One step of the start: Enter runs its work; each frame, once it is done, the next step follows.
	/// </summary>
	private class ClientStep : IFSMState<EngineFramework>
	{
		private Action mEnter;
		private Func<bool> mDone;
		private ECLIENTSTATE mNext;

		public ClientStep(Action enter, Func<bool> done, ECLIENTSTATE next)
		{
			mEnter = enter;
			mDone = done;
			mNext = next;
		}

		public void Enter(EngineFramework ent)
		{
			mEnter();
		}

		public void Execute(EngineFramework ent)
		{
			if (mDone())
				ent.ChangeState(mNext);
		}

		public void Exit(EngineFramework ent)
		{
		}
	}
}
