// Stand-in for the Prime31 StoreKit plug-in's manager: the component on the "StoreKitManager" object
// that receives the native store's answers. Here it hands StoreKitBinding's answers to their callbacks
// on the next frame, as the store's messages would arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitManager : MonoBehaviour
{
	static readonly Queue<Action> answers = new Queue<Action>();

	internal static void Later(Action answer)
	{
		answers.Enqueue(answer);
	}

	void Update()
	{
		for (int n = answers.Count; n > 0; n--)
			answers.Dequeue()();
	}
}
