/*
 * Remembers the last visited page in a static field that outlives any instance; it starts as Main
 * (0).
 */
using UnityEngine;

public class UIPageData : MonoBehaviour {
	
	private static int PageID = 0;
	public enum Page{
		Main = 0,
		Mission = 1,
		Kill = 2,
		WeaponUpData = 3,
		WeaponGirlPage = 4,
		Play = 5,
		Speed = 6,
	};

	public static void SetLastPage(Page page){
		Debug.Log("SetLastPage = " + page);
		PageID = (int)page;
	}

	public static Page GetLastPage(){
		return (Page)PageID;
	}

}
