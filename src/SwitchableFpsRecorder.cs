/*
 * Counts frames in unscaled real time. Once Period seconds have passed it sets Fps to frames per
 * elapsed second, notifies OnFpsUpdated, and restarts counting. Enabling the component also
 * restarts the count.
 */
using System;
using UnityEngine;

public class SwitchableFpsRecorder : MonoBehaviour
{
	public float Period = 1;
	public Action<float> OnFpsUpdated;

	public float Fps { get; private set; }

	private float start;
	private int frames;

	void Start()
	{
		Reset();
	}

	void OnEnable()
	{
		Reset();
	}

	void OnDisable()
	{

	}

	void Reset()
	{
		start = Time.realtimeSinceStartup;
		frames = 0;
	}

	void Update()
	{
		var time = Time.realtimeSinceStartup;

		++frames;

		if(time>=start+Period)
		{
			Fps = frames / (time-start);

			if(OnFpsUpdated!=null)
			{
				OnFpsUpdated( Fps );
			}

			Reset();
		}
	}
}
