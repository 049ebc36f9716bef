/*
 * Records server time on pause once ServerTime is synced. On resume, more than 1800 seconds later,
 * it switches to Layout_Title; otherwise it re-syncs server time.
 */
using UnityEngine;

public class OnPause
{
	private static int onPauseTime = 0;
	
	public static System.Action OnPauseAction = () =>
	{
		if (ServerTime.IsSynced == false) return;
		onPauseTime = ServerTime.GetUnixTime ();
	};
	
	public static System.Action OnResumeAction = () =>
	{
		if (onPauseTime != 0)
		{
			L3_Debug.Log ("休止中に経過した時間：" + (ServerTime.GetUnixTime () - onPauseTime) + "秒");
			if ((onPauseTime + 1800) < ServerTime.GetUnixTime ())
			{
				L3_LayoutController.ChangeLayout ("Layout_Title", false);
				return;
			}
		}
		
		ServerTime.RegetServerTime (() =>
		{
		}, () =>
		{
		});
	};
}
