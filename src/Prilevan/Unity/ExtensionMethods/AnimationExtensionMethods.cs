using UnityEngine;

namespace Prilevan.Unity.ExtensionMethods
{
    public static class AnimationExtensionMethods 
	{
		///
		/// Sample the animation at a normalized time, enable it, set its weight
		/// and then disable it to avoid playing the animation.
		///
		public static void SampleAtNormalizedTime(this Animation animation, string clipName, float normalizedTime)
		{
			// The indexer returns null for an unknown clip name, so the next line then throws.
			AnimationState animationState = animation[clipName];
			animationState.enabled = true;
			animationState.weight = 1;
			animationState.normalizedTime = normalizedTime;
			animation.Sample();
			// Disabling after Sample leaves the pose applied without playing the clip.
			animationState.enabled = false;			
		}	
    }
}
