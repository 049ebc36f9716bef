/*
 * Each tap effect destroys its own GameObject in its wait task's second callback.
 */
using UnityEngine;

public class TapEffectController : L3_MonoBehaviour
{
	private void Start ()
	{
		AddWaitTask ("wait", 1, () =>
		{
		}, () =>
		{
			Destroy (this.gameObject);
		});
	}
}
