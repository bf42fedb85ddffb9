// Stands in for UnityEngine.Audio.AudioMixer, a mixer asset; no sound is mixed.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
