// Stands in for FbWrapper, the scene object that bridges to the Facebook SDK: there is no sign-in here, so it is never logged in and a Like times out.
using UnityEngine;
using System;

public class FbWrapper : MonoBehaviour
{
	public bool isLoggedIn { get { return false; } }

	public void Init()
	{
	}

	public void Like(Action onConfirmed, Action onTimedOut)
	{
		onTimedOut();
	}
}
