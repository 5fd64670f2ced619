// Stand-in for the video-ad SDK: no provider ever has a video, so a check answers "not available"
// and Show plays nothing (the video-finished callback never comes).
using UnityEngine;

public class IOSADVideoManager
{
	public enum Type { YouMi, Domob }

	public delegate void OnVideoFinish();

	public delegate void OnCheckVideoAvailabelFinish(Type type, bool isAvalible);

	public OnVideoFinish onVideoFinish;
	public OnCheckVideoAvailabelFinish onCheckVideoAvailabelFinish;

	static IOSADVideoManager s_instance;

	public static IOSADVideoManager Instance
	{
		get { return s_instance ?? (s_instance = new IOSADVideoManager()); }
	}

	public void CheckAvailabel(Type type)
	{
		if (onCheckVideoAvailabelFinish != null) onCheckVideoAvailabelFinish(type, false);
	}

	public void Show(Type type) { Debug.Log("no video from " + type); }
}
