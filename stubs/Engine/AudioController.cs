// Stand-in for the sound toolkit's AudioController: there is no sound device, so it logs the name.
using UnityEngine;

public static class AudioController
{
	public static void Play(string _name) { Debug.Log("Sound: " + _name); }
}
