/*
 * EventMessageHandle is a static registry that maps MessageTag values, cast to int, to multicast
 * Action<object[]> handlers. RegisterEvent combines a delegate into the key's handler, RemoveEvent
 * takes one out and drops the key once it is empty, and RunEvent calls every handler and reports
 * whether any were registered. UmengAndroidLifeCycleCallBack persists across scenes and forwards
 * Unity pause, resume and quit to Analytics.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using static PlayerSaveManager;
using SimpleJson;
using System.Security.Cryptography;

using Umeng;
public class EventMessageHandle{
	private static Dictionary<int, Action<object[]>> messageHanlde = new Dictionary<int, Action<object[]>> ();

	public static void RegisterEvent(MessageTag eventNameEnum,Action<object[]> func)
	{
		int eventTag = (int)eventNameEnum;
		if (messageHanlde.ContainsKey (eventTag)) {
			messageHanlde [eventTag] += func;

		} else {
			messageHanlde.Add (eventTag, func);

		}

	}
	public static void RemoveEvent(MessageTag eventNameEnum,Action<object[]> func)
	{
		int eventTag = (int)eventNameEnum;
		if (messageHanlde.ContainsKey (eventTag)) {
			messageHanlde [eventTag] -= func;
			// Dropping the key once the last handler is removed makes RunEvent return false for
			// that tag again.
			if (messageHanlde [eventTag] == null) {
				messageHanlde.Remove (eventTag);

			}
		}


	}

	public static bool RunEvent(MessageTag eventNameEnum,params object[]  objs)
	{
		int eventTag = (int)eventNameEnum;
		Action<object[]> func;
		if(messageHanlde.TryGetValue(eventTag,out func))
		{
			// The handlers run in the order they were added. An exception from one of them
			// propagates to the caller of RunEvent.
			func(objs);
			return true;
		}

		return false;
	}

}



public class UmengAndroidLifeCycleCallBack:MonoBehaviour{


	// Use this for initialization
	private void Awake () {
		DontDestroyOnLoad (transform.gameObject);

	}

	void OnApplicationPause(bool isPause)
	{
		if (isPause) {
			Analytics.onPause ();
		} else {
			Analytics.onResume ();
		}
	}



    void OnApplicationQuit()
    {
		Analytics.onKillProcess ();
	}
}
