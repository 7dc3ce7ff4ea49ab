// Stand-in for the camera kit's pinch-to-zoom camera: the zoom itself is the renderer's, so FullZoomOut only takes its time.
using System;
using System.Collections;
using UnityEngine;

namespace priritor_Kit
{
	public class PinchToZoomCamera2DTK : MonoBehaviour
	{
		public void FullZoomOut(float time, Action onComplete) => StartCoroutine(ZoomOut(time, onComplete));

		IEnumerator ZoomOut(float time, Action onComplete)
		{
			yield return new WaitForSeconds(time);
			onComplete();
		}
	}
}
