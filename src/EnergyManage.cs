/*
 * Keeps the player's regenerating energy in PlayerData: one point per 60 seconds of wall-clock
 * time, up to 65. Instead of running a timer, it works this out lazily from a stored last-add
 * timestamp in whole seconds. CheckEnergy applies the elapsed time, and GetMaxTime calls it before
 * estimating the time to full. ReduceEnergy and AddEnergy change the stored amount directly.
 */
using UnityEngine;

public class EnergyManage : MonoBehaviour
{
		public static int maxEnergy = 65;
		static long everySec = 60;
	   
		void Start ()
		{
	

		}
		void Update ()
		{

		}

		public static void CheckEnergy ()
		{
				
				PlayerData mPlayerData = SingletonMonoBehaviour<Main>.Instance.PlayerData;
				if (mPlayerData == null) {
						return;
				}
				
				int curEnergy = mPlayerData.GetCurrentEnergy ();

				long lastaddtime = mPlayerData.GetLastAddEnergySec ();
				long currenttimesec = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
				// A zero timestamp means none was stored, so the clock starts now and nothing is
				// added on this call.
				if (lastaddtime == 0) {
						lastaddtime = currenttimesec;
						mPlayerData.SetLastAddEnergySec (lastaddtime);
				}

				// One point is added for each whole interval that has passed, up to the cap.
				if (curEnergy < maxEnergy && (currenttimesec - lastaddtime) > everySec) {

						// Example: 250 seconds since the last add at 60 energy gives min(4, 5) = 4
						// points. The timestamp advances by 240, keeping the leftover 10 seconds
						// for the next check. Exactly 60 elapsed seconds adds nothing yet.
						int addEnergy = (int)System.Math.Min ((currenttimesec - lastaddtime) / everySec, maxEnergy - curEnergy);
						curEnergy += addEnergy;

						mPlayerData.SetCurrentEnergy (curEnergy);
						mPlayerData.SetLastAddEnergySec (lastaddtime + addEnergy * everySec);
				}

		}

		//体力回满的剩余秒数
		public static int GetMaxTime ()
		{
				CheckEnergy ();
				PlayerData mPlayerData = SingletonMonoBehaviour<Main>.Instance.PlayerData;
				if (mPlayerData == null) {
						return 0;
				}
				
				int curEnergy = mPlayerData.GetCurrentEnergy ();
				if (curEnergy < maxEnergy) {
						int timedif = maxEnergy - curEnergy;
						long lastaddtime = mPlayerData.GetLastAddEnergySec ();
						long currenttimesec = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
						// These are the seconds left on the current point; each other missing
						// point takes a full interval. Example: 62 energy with 20 seconds elapsed
						// gives 40 + 2 × 60 = 160.
						int lastremindTime = (int)((everySec) - (currenttimesec - lastaddtime));

						return lastremindTime + (timedif - 1) * (int)everySec;
				} else {
						return 0;
				}
		}



		//mission 关卡消耗体力
		public static bool  ReduceEnergy (int count)
		{
				if(PlayerData.Instance.GetInfiniteEnergy()){
					return true;	
				}
				
				int energy = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetCurrentEnergy ();
				// CheckEnergy leaves the timestamp alone while energy is full, so it is reset
				// here. Otherwise, time spent at full would be credited as soon as energy drops.
				if (energy >= maxEnergy) {
						long currenttimesec = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
						SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastAddEnergySec (currenttimesec);
				}

				if (energy >= count) {
						energy -= count;
						SingletonMonoBehaviour<Main>.Instance.PlayerData.SetCurrentEnergy (energy);
						return true;
				} else {

						// When energy is short, the purchase page opens and nothing is deducted.
						BuyPage.initPage (BuyPage.PageType.NotEnoughEnergy, 25000);
			
						return false;
				}
		}

		public static void AddEnergy (int count)
		{ //吃道具 加能量值 ，
				int energy = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetCurrentEnergy ();
				// This is not capped, so energy can exceed maxEnergy; CheckEnergy then adds
				// nothing until it falls below.
				energy+=count;
				SingletonMonoBehaviour<Main>.Instance.PlayerData.SetCurrentEnergy (energy);

		}
	public static int GetEnergy(){
		return  SingletonMonoBehaviour<Main>.Instance.PlayerData.GetCurrentEnergy();

	}

	
}
