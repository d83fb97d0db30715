// Replacement of the rain asset's 2D script (not the asset's code): its RainIntensity, which Weather
// sets, plays a looping rain sound at that volume, stops it at 0, and updates it each frame.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        public AudioClip RainSound;
        public float RainIntensity;
        private LoopingAudioSource audioSourceRain;

        void Start()
        {
            audioSourceRain = new LoopingAudioSource(this, RainSound);
        }

        void Update()
        {
            if (RainIntensity > 0)
            {
                audioSourceRain.Play(RainIntensity);
            }
            else
            {
                audioSourceRain.Stop();
            }
            audioSourceRain.Update();
        }
    }
}
