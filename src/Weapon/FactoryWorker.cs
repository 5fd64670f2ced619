using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// Marks the object on which the factory builds weapon models (the shop's display controller
	/// adds one to itself). It holds no state of its own.
	/// </summary>
	public class FactoryWorker : MonoBehaviour
	{
	}
}
