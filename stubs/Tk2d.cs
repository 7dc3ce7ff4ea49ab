// Stand-in for 2D Toolkit's UI items, progress bar and text mesh; drawing them is the renderer's.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnClickUIItem;

	public void SimulateClick() => OnClickUIItem?.Invoke(this);
}

public class tk2dUIProgressBar : MonoBehaviour
{
	float m_Value;

	public float Value
	{
		get => m_Value;
		set => m_Value = Math.Clamp(value, 0f, 1f);
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }

	public void Commit()
	{
	}
}
