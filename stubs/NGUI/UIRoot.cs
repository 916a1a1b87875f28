// Stands in for NGUI's UIRoot: the top of the UI, sized to manualHeight pixels; every UIRoot in the scene is in list.
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
	static public List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 640;

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
