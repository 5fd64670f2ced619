using UnityEngine;

/// <summary>
/// A mounted machine gun that an operator fires: it is made ready, fires (its flash showing)
/// and stops.
/// </summary>
public class MachineGun : MonoBehaviour
{
	public GameObject flash;
	public bool isReady;
	public bool isShooting;

	public void PreShoot()
	{
		isReady = true;
	}

	public void Shoot()
	{
		isShooting = true;
		if (flash != null)
		{
			flash.SetActive(true);
		}
	}

	public void StopShoot()
	{
		isReady = false;
		isShooting = false;
		if (flash != null)
		{
			flash.SetActive(false);
		}
	}
}
