using UnityEngine;

namespace Prilevan.Unity.ExtensionMethods
{
    public static class QuaternionExtensionMethods 
	{
		/// Smooth damp each component of the quaternion separately,
		/// in the same way as the SmoothDamp of Vector3
		public static Quaternion SmoothDamp (this Quaternion current, Quaternion target, ref Quaternion currentVelocity, float smoothTime)
		{
			// Components are damped separately and not renormalised, so the result may not be a
			// unit quaternion; velocity holds per-component rates.
			return new Quaternion(
				Mathf.SmoothDamp(current.x,target.x,ref currentVelocity.x, smoothTime),
				Mathf.SmoothDamp(current.y,target.y,ref currentVelocity.y, smoothTime),
				Mathf.SmoothDamp(current.z,target.z,ref currentVelocity.z, smoothTime),
				Mathf.SmoothDamp(current.w,target.w,ref currentVelocity.w, smoothTime));
		}
    }
}
