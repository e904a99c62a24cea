// Stand-in for UnityEngine.AudioSource: plays its clip silently and names it in the log; it is
// playing until the clip's length of game time has passed.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startTime;
        float endTime;

        public bool isPlaying => clip && Time.time >= startTime && Time.time < endTime;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            startTime = Time.time + delay;
            endTime = clip ? startTime + clip.length : startTime;
            if (clip) Debug.Log("Audio: " + clip.name);
        }

        public void Stop() => endTime = Time.time;
    }
}
