// Stands in for Prime31's GoogleIABManager: the GameObject that hears the billing service and raises its events, a frame after they were asked for.
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;

	static GoogleIABManager instance;

	List<Action> mAnswers = new List<Action>();

	// Queues an answer of the service for the next frame
	public static void Answer(Action answer)
	{
		if (instance == null)
		{
			instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.mAnswers.Add(answer);
	}

	void Update()
	{
		List<Action> answers = mAnswers;
		mAnswers = new List<Action>();
		foreach (Action answer in answers) answer();
	}
}
