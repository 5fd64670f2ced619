using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// A part fitted on a weapon model (sight, muzzle, magazine): it holds the part's model and puts
	/// it on the weapon's hot spot for it.
	/// </summary>
	public class Attachment : MonoBehaviour
	{
		private GameObject m_asset;

		public GameObject Asset
		{
			get { return m_asset; }
		}

		/// <summary>
		/// Takes the part's model; AttachTo then puts it in place.
		/// </summary>
		public void SetAsset(GameObject asset)
		{
			m_asset = asset;
		}

		/// <summary>
		/// Parents the model to the hot spot (the weapon itself when there is none) at its origin.
		/// </summary>
		public void AttachTo(GameObject weapon, Transform hotSpot)
		{
			if (m_asset == null)
			{
				return;
			}
			m_asset.transform.parent = hotSpot != null ? hotSpot : weapon.transform;
			m_asset.transform.localPosition = Vector3.zero;
			m_asset.transform.localRotation = Quaternion.identity;
		}
	}
}
