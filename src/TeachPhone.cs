/*
 * Plays the intro phone scene and then starts the first tutorial mission. Update reveals the left
 * pane at 2 seconds, the right pane at 4 and the button at 6, each with a sound. Once the black
 * backdrop begins fading, StartTeachMission shows the loading page and loads the tutorial region
 * after 2 seconds. OnRegionLoaded sets up the player, disables this object and hands control to
 * TeachMenu at the SightTalk step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeachPhone : MonoBehaviour
{

    public TeachMenu teachMenu;

    public GameObject LeftPane;
    public GameObject RightPane;
    public TweenPosition LeftTween;
    public UISpriteAnimation RightTween;
    public GameObject Button;
    public GameObject playerCamera;

    public GameObject MainMenuPanel;
    public GameObject TeachUI;

    public GameObject BeginMenu;

    public GameObject LoadingPage;
    public UIButton BlackBack;
    private float currentTime;
    private bool m_playerCreated;
    /// <summary>
    /// Falls back to finding the camera by the name "PlayerCamera" when none is assigned, and sends
    /// a Umeng analytics event for the tutorial start.
    /// </summary>
    void Start()
    {
        currentTime = 0.0f;
        teachMenu.soundManager.playSound( "TeachPhone1" );
        if ( playerCamera == null )
        {
            playerCamera = GameObject.Find( "PlayerCamera" );
        }

        Umeng.Analytics.Event( "TeachBegin", "TeachBegin" );
        playerCamera.SetActive( true );

    }

    void Update()
    {

        currentTime += Time.deltaTime;
        // The activeSelf checks make each reveal and its sound happen once, even though Update
        // runs every frame.
        if ( currentTime > 2.0f && LeftPane.activeSelf == false )
        {
            LeftPane.SetActive( true );
            LeftTween.enabled = true;
            teachMenu.soundManager.playSound( "TeachPhone2" );
        }


        if ( currentTime > 4f && RightPane.activeSelf == false )
        {
            RightPane.SetActive( true );
            RightTween.enabled = true;
            teachMenu.soundManager.playSound( "TeachPhone3" );
        }

        if ( currentTime > 6f && Button.activeSelf == false )
        {
            Button.SetActive( true );
        }


        // Once the black backdrop starts fading, this queues another Invoke every frame. Repeats
        // are harmless because StartTeachMission only acts while LoadingPage is hidden, and
        // OnRegionLoaded cancels those still pending before it hides LoadingPage.
        if ( BlackBack.gameObject.GetComponent<UISprite>().color.a <= 0.999f )
        {
            Invoke( "StartTeachMission", 1.0f );
        }

    }

    public void StartTeachMission()
    {
        // Ignores calls until the button has appeared at 6 seconds; the LoadingPage check stops
        // repeated invokes from starting a second load.
        if ( currentTime > 6f && LoadingPage.activeSelf == false )
        {
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            LoadingPage.SetActive( true );
            StartCoroutine( StartMission() );

        }
    }

    IEnumerator StartMission()
    {
        yield return new WaitForSeconds( 2 );
        playerCamera.SetActive( true );
        Main.Instance.MissionManager.CurrentRegion = "rgn_TestRegion1";
        Main.Instance.MissionManager.CurrentMission = "mis_tutorial ";
        Main.Instance.MissionManager.LoadCurrentRegion( null, OnRegionLoaded );
        MainMenuPanel.SetActive( false );
        BeginMenu.SetActive( true );
    }



    void OnRegionLoaded()
    {
        m_playerCreated = (Main.Instance.Player != null);
        if ( m_playerCreated )
        {
            Main.Instance.RestorePlayerVisuals();
        }
        else
        {
            Main.Instance.CreatePlayer( () =>
            {
                m_playerCreated = true;
            } );
        }
        teachMenu.topMenu.MainMenu.missionPanel.gameObject.SetActive( false );
        CancelInvoke( "StartTeachMission" );
        // Deactivating this object stops Update, so no more StartTeachMission invokes are queued.
        gameObject.SetActive( false );
        BeginMenu.GetComponent<BeginButton>().BeginGame();
        LoadingPage.SetActive( false );
        // Hands the tutorial to TeachMenu, which caches the TeachManager and opens the talk pane.
        teachMenu.ShowTeachMenu( TeachManager.TeachState.SightTalk );
    }


}
