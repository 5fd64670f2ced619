/*
 * Holds the overlay widgets for the tutorial, which TeachMenu shows, hides, moves and relabels at
 * each step; the class adds no behavior of its own.
 */
using UnityEngine;

public class TeachOperatePane : MonoBehaviour {

	public UIPanel panel;
	public UISprite backBlack;
	public UISprite titlePane;
    public UISprite titleSniper;
	public UILabel touchWord;

	public GameObject bracket;
	public UISprite fingerMove;
	public UISprite selectShoot;

	public UISprite selectReload;
	public UISprite selectAim;

    public GameObject fingerSightMove;

    public UISprite selectBulletTool;
    public UISprite selectSlowTool;
    public UISprite selectTelephotoTool;

	public UISprite selectChangeWeapon;



	void Start () {
	
	}
	
	void Update () {
	
	}
}
