/*
 * Moves this panel horizontally on enable so it sits xOffset world units left of the TimerPanel,
 * keeping its own y and z.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class PanelTutorialLevel4 : MonoBehaviour
	{
		public float xOffset = 600f;
		
		private void OnEnable ()
		{
			var pos = this.gameObject.transform.position;
			pos.x = wqLocalSingletonBehaviour<TimerPanel>.I.gameObject.transform.position.x - this.xOffset;
			this.gameObject.transform.position = pos;
		}
	}

}
