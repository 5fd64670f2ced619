/*
 * Enumerates where a clip comes from, which action an audio source takes, and a set of lifecycle,
 * visibility, physics and input events.
 */
namespace pridaza
{
	public enum ClipType {
		AudioClip,
		ClipFromSoundManager,
		ClipFromGroup
	}
	public enum AudioSourceAction {
		/// <summary>
		/// None is 0, so it is the default action.
		/// </summary>
		None,
		Play,
		PlayLoop,
		PlayCapped,
		Stop
	}
	
	public enum AudioSourceStandardEvent {
		OnStart,
		OnVisible,
		OnInvisible,
		OnCollisionEnter,
		OnCollisionExit,
		OnTriggerEnter,
		OnTriggerExit,
		OnMouseEnter,
		OnMouseClick,
		OnEnable,
		OnDisable,
		OnCollisionEnter2D,
		OnCollisionExit2D,
		OnTriggerEnter2D,
		OnTriggerExit2D,
		OnParticleCollision
	}	
}
