/*
 * Runs the first sniper tutorial as a state machine whose current step lives in the shared
 * TeachManager's State. Update polls that state every frame and advances the steps that end on
 * game events: the bracket lined up on the target, the target dead, the zoom slider pushed, or a
 * timer. NextButton, NextSight and NextStep advance the steps that end on a tap or callback. Both
 * paths toggle the hint widgets on teachOperatePane and the HUD buttons, and they pass the current
 * enemy between them through the target field. Mission reloads go through StartTeachMissionName,
 * which fades to black, loads the region and reopens in OnRegionLoadedNext.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;

using Umeng;


/// <summary>
/// Scene singleton that every tutorial pane calls back into; all step changes go through its State
/// checks.
/// </summary>
public class TeachMenu : SingletonMonoBehaviour<TeachMenu>
{

    public TeachPhone teachPhone;

    public TeachTalkPane teachTalkPane;

    public TeachOperatePane teachOperatePane;

    public HUDActionHandler HUDMenu;
    public TeachUI teachUI;
    public TeachSniper teachSniper;
    public TopMenu topMenu;
    public TeachSoundManager soundManager;

    public TeachBlack teachBlack;

    /// <summary>
    /// Set only by NextSight when the telescope step begins, and read in SightPowerUp to watch the
    /// zoom slider; it stays null until then, which the null check in that branch guards.
    /// </summary>
    private HUDSightActionHandlerNew HUDSight;

    /// <summary>
    /// Cached lazily from Main in Update; NextButton, NextStep, NextSight and ReplayTeach use it
    /// without a null check, so Update or ShowTeachMenu must have run after Main created the
    /// manager.
    /// </summary>
    private TeachManager teachManager;

    /// <summary>
    /// Enemy the bracket and camera follow; first set to Unit.All[0] in the Sight step, then
    /// replaced by the last living unit found in Unit.All after each kill.
    /// </summary>
    private Unit target;

    /// <summary>
    /// Seconds counted in the Find and TeachOneOver steps; it is reset when AimShoot starts and
    /// when Find ends, so TeachOneOver counts its 4 seconds from zero.
    /// </summary>
    private float startTime;

    /// <summary>
    /// Index into NavigationPath's spawnNodes; set to 1 when OtherShoot starts, and each kill
    /// during OtherShoot opens the next node.
    /// </summary>
    private int teachOneEnemyid;
    void Start()
    {
    }

    void Update()
    {

        // Main may create its TeachManager after this component starts, so the lookup repeats each
        // frame until it succeeds; until then Update does nothing.
        if ( teachManager == null && Main.Instance.TeachManager != null )
        {
            teachManager = Main.Instance.TeachManager;
        }



        if ( teachManager != null )
        {
            if ( teachManager.State == TeachManager.TeachState.Aim )
            {
                if ( target != null )
                {
                    // Keeps the bracket on the screen point 1.2 units above the target's origin,
                    // so the bracket moves as the camera turns.
                    teachOperatePane.bracket.transform.position = EnemyHealthBar.WorldToUI( target.gameObject.transform.position + new Vector3( 0,1.2f,0 ) );
                    Vector3 bracket_pos = teachOperatePane.bracket.transform.localPosition;
                    // The target counts as aimed when the bracket's local position is within 15 of
                    // the centre horizontally and 60 vertically: (10, -40) passes, (20, 0) does
                    // not. On success the step becomes AimShoot, only the shoot button stays
                    // visible, sight power is set to 16 with no sway, and the camera leaves player
                    // control and is pointed at the target.
                    if ( bracket_pos.x < 15.0f && bracket_pos.x > -15.0f && bracket_pos.y < 60.0f && bracket_pos.y > -60.0f )
                    {
                        soundManager.playSound( "TeachOneShoot" );
                        teachManager.State = TeachManager.TeachState.AimShoot;
                        teachOperatePane.bracket.SetActive( false );
                        teachOperatePane.titlePane.gameObject.SetActive( false );
                        teachOperatePane.fingerMove.gameObject.SetActive( false );
                        teachOperatePane.selectShoot.gameObject.SetActive( true );
                        HUDMenu.InfoButtonContainer.gameObject.SetActive( true );
                        HUDMenu.sightButton.gameObject.SetActive( false );
                        HUDMenu.reloadButton.gameObject.SetActive( false );

                        HUDMenu.shootButton.gameObject.SetActive( true );
                        teachOperatePane.selectShoot.transform.position = HUDMenu.shootButton.transform.position;
                        Main.Instance.Player.ActiveWeapon.Sight.MaxPower = 16;
                        Main.Instance.Player.ActiveWeapon.ConfigData.Sway = 0;

                        Main.Instance.Player.playerCamera.enabled = false;
                        Main.Instance.Player.playerCamera.gameObject.transform.LookAt( target.transform.position + new Vector3( 0,1.2f,0 ) );
                        Main.Instance.PlayerData.SetMachineGunNeedReapir( false );
                        startTime = 0.0f;

                    }
                    Debug.Log( string.Empty + teachOperatePane.bracket.transform.localPosition );
                }

            }
            else if ( teachManager.State == TeachManager.TeachState.AimShoot )
            {
                // Holds the camera on the target every frame while player control is off; target
                // is not null-checked here because Aim set it before reaching this state.
                Main.Instance.Player.playerCamera.gameObject.transform.LookAt( target.transform.position + new Vector3( 0,1.2f,0 ) );
                // A kill moves the step to Reload and calls NextButton at once; NextButton's
                // Reload branch switches straight to SightTelescope, so Reload never lasts past
                // this call.
                if ( target.isDead )
                {
                    teachManager.State = TeachManager.TeachState.Reload;
                    HUDMenu.shootButton.enabled = false;
                    teachOperatePane.selectShoot.gameObject.SetActive( false );
                    teachOperatePane.bracket.gameObject.SetActive( false );
                    NextButton();
                }
            }
            else if ( teachManager.State == TeachManager.TeachState.OtherShoot )
            {
                // Uses Unity's object-to-bool conversion, which is false once the unit has been
                // destroyed.
                if ( target )
                {
                    teachOperatePane.bracket.transform.position = EnemyHealthBar.WorldToUI( target.gameObject.transform.position + new Vector3( 0.1f, 1.2f, 0 ) );
                    if ( target.isDead )
                    {
                        // Each kill opens the next spawn node and runs EnemyManager.Update
                        // straight away. The loop then overwrites target with each living unit in
                        // turn, so the last living one in Unit.All becomes the new target.
                        teachOneEnemyid++;
                        NavigationPath.Instance.spawnNodes[ teachOneEnemyid ].isActive = true;
                        Main.Instance.MissionManager.EnemyManager.Update();


                        for ( int i = 0; i < Unit.All.Count; ++i )
                        {
                            if ( !Unit.All[ i ].isDead )
                            {
                                target = Unit.All[ i ];
                            }
                        }
                    }
                }

            }
            else if ( teachManager.State == TeachManager.TeachState.SightPowerUp )
            {
                if ( (bool)target == true )
                {
                    GameObject playerCamera = Main.Instance.Player.playerCamera.gameObject;
                    Vector3 aimPoint = target.transform.position + new Vector3( 0.1f, 0.8f, 0 );
                    // Blends the camera's forward vector toward the point 0.8 above the target by
                    // deltaTime/4 each frame (about 0.004 at 60 fps), so the view drifts slowly
                    // instead of snapping.
                    playerCamera.transform.forward = Vector3.Lerp( playerCamera.transform.forward, aimPoint - playerCamera.transform.position, Time.deltaTime / 4f );
                    // A kill here moves the step to Slow, and the next target is the living unit
                    // named "sniper_testing"; if several match, the last one found wins.
                    if ( target.isDead )
                    {
                        teachManager.State = TeachManager.TeachState.Slow;
                        teachOperatePane.selectShoot.gameObject.SetActive( false );
                        for ( int i = 0; i < Unit.All.Count; ++i )
                        {
                            if ( Unit.All[ i ].isDead == false && Unit.All[ i ].name == "sniper_testing" )
                            {
                                target = Unit.All[ i ];
                            }
                        }
                        teachOperatePane.bracket.gameObject.SetActive( false );
                    }

                }
                // Checks State again because the kill branch above may already have left
                // SightPowerUp this frame. Raising the zoom slider above 0.9 ends the zoom lesson
                // with BulletShoot as the state and shooting turned back on.
                if ( teachManager.State == TeachManager.TeachState.SightPowerUp && HUDSight != null && HUDSight.zoomSlider.value > 0.9f )
                {
                    teachManager.State = TeachManager.TeachState.Bullet;
                    teachOperatePane.fingerSightMove.gameObject.SetActive( false );
                    HUDSight.TeachPane.gameObject.SetActive( false );
                    teachManager.State = TeachManager.TeachState.BulletShoot;
                    teachOperatePane.selectShoot.gameObject.SetActive( true );
                    HUDMenu.shootButton.enabled = true;
                }


            }
            else if ( teachManager.State == TeachManager.TeachState.Bullet ||
                       teachManager.State == TeachManager.TeachState.BulletShoot )
            {
                // Same slow camera drift and the same kill handling as SightPowerUp, used while
                // the player is expected to fire.
                if ( target != null )
                {
                    GameObject playerCamera = Main.Instance.Player.playerCamera.gameObject;
                    Vector3 aimPoint = target.transform.position + new Vector3( 0.1f, 0.8f, 0 );
                    playerCamera.transform.forward = Vector3.Lerp( playerCamera.transform.forward, aimPoint - playerCamera.transform.position, Time.deltaTime / 4f );
                    if ( target.isDead )
                    {
                        teachManager.State = TeachManager.TeachState.Slow;
                        teachOperatePane.selectShoot.gameObject.SetActive( false );
                        for ( int i = 0; i < Unit.All.Count; ++i )
                        {
                            if ( Unit.All[ i ].isDead == false && Unit.All[ i ].name == "sniper_testing" )
                            {
                                target = Unit.All[ i ];
                            }
                        }
                        teachOperatePane.bracket.gameObject.SetActive( false );
                    }
                }
            }
            else if ( teachManager.State == TeachManager.TeachState.Slow ||
                       teachManager.State == TeachManager.TeachState.SlowShoot )
            {
                // Slow and SlowShoot move on to Find on the next frame, so NextButton's Slow
                // branch only acts if it is called before Update runs again.
                teachManager.State = TeachManager.TeachState.Find;

            }
            else if ( teachManager.State == TeachManager.TeachState.Find )
            {
                // Dividing by timeScale counts real seconds while game time is slowed: with
                // timeScale 0.5 and deltaTime 0.01, 0.02 is added.
                startTime += Time.deltaTime / Time.timeScale;
                // After 2 real seconds the camera and sight button go back to the player, and the
                // sniper title shows new text with its Line child hidden.
                if ( startTime > 2 )
                {
                    startTime = 0;
                    teachManager.State = TeachManager.TeachState.TeachOneOver;
                    HUDMenu.sightButton.enabled = true;
                    Main.Instance.Player.playerCamera.enabled = true;
                    teachOperatePane.titleSniper.gameObject.SetActive( true );
                    teachOperatePane.titleSniper.gameObject.FindChildByName( "Label" ).GetComponent<UILabel>().text = "消灭剩余敌人";
                    teachOperatePane.titleSniper.gameObject.FindChildByName( "Line" ).SetActive( false );

                }


            }
            else if ( teachManager.State == TeachManager.TeachState.TeachOneOver )
            {
                // startTime is not reset here, so after 4 seconds the title is hidden again on
                // every later frame.
                startTime += Time.deltaTime / Time.timeScale;
                if ( startTime > 4 )
                {
                    teachOperatePane.titleSniper.gameObject.SetActive( false );
                }

            }

        }


    }

    /// <summary>
    /// Entry point for a tutorial step. The Update call caches teachManager before State is
    /// written; if Main has no TeachManager yet, the assignment below throws a
    /// NullReferenceException.
    /// </summary>
    public void ShowTeachMenu( TeachManager.TeachState tState )
    {
        Update();
        teachManager.State = tState;

        // Only Phone and SightTalk open a pane here; any other state is just stored.
        if ( teachManager.State == TeachManager.TeachState.Phone )
        {

            teachPhone.gameObject.SetActive( true );
        }
        else if ( teachManager.State == TeachManager.TeachState.SightTalk )
        {
            teachTalkPane.gameObject.SetActive( true );
            soundManager.playSound( "TeachOneBegin" );
        }

        UpdateState();
    }


    /// <summary>
    /// Only SightTalk has work here: it hides the HUD through the coroutine below.
    /// </summary>
    private void UpdateState()
    {
        if ( teachManager != null )
        {
            if ( teachManager.State == TeachManager.TeachState.SightTalk )
            {
                StartCoroutine( HUDhide() );

            }
        }
    }

    IEnumerator HUDhide()
    {
        // Defers the HUD hide by 0.02 seconds of scaled time; the coroutine runs on this component
        // and does not run while it is inactive.
        yield return new WaitForSeconds( 0.02f );
        HUDActionHandler.Show( false );
    }

    /// <summary>
    /// Advances the steps that end on a tap, and is also called by Update when the AimShoot target
    /// dies. Each branch checks the current State, sets the next one and toggles widgets; states
    /// without a branch are ignored.
    /// </summary>
    public void NextButton()
    {
        // SightTalk to Sight: closes the talk pane and opens the operate pane with its dark
        // backdrop, touch prompt, title and a bracket reset to the world origin, with the panel at
        // depth 0.
        if ( teachManager.State == TeachManager.TeachState.SightTalk )
        {
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            soundManager.playSound( "TeachOneAim1" );
            teachManager.State = TeachManager.TeachState.Sight;

            HUDActionHandler.Show( false );
            teachTalkPane.gameObject.SetActive( false );
            teachOperatePane.gameObject.SetActive( true );
            teachOperatePane.backBlack.gameObject.SetActive( true );
            teachOperatePane.touchWord.gameObject.SetActive( true );
            teachOperatePane.titlePane.gameObject.SetActive( true );
            teachOperatePane.bracket.gameObject.SetActive( true );
            teachOperatePane.bracket.transform.position = Vector3.zero;
            teachOperatePane.panel.depth = 0;
        }
        else if ( teachManager.State == TeachManager.TeachState.Sight )
        {
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            soundManager.playSound( "TeachOneAim2" );
            // Sight to Aim: hides the backdrop, puts the finger hint on the HUD control mark, and
            // raises the panel to depth 200 so it draws above panels with lower depth.
            teachManager.State = TeachManager.TeachState.Aim;

            var mark = HUDMenu.ContralMark.gameObject;
            mark.SetActive( true );
            teachOperatePane.backBlack.gameObject.SetActive( false );
            teachOperatePane.touchWord.gameObject.SetActive( false );
            teachOperatePane.titlePane.gameObject.FindChildByName( "Label" ).GetComponent<UILabel>().text = Localization.Get("瞄准，射击");
            teachOperatePane.fingerMove.gameObject.SetActive( true );
            teachOperatePane.fingerMove.gameObject.transform.position = mark.transform.position;
            teachOperatePane.panel.depth = 200;
            // Unit.All must hold at least one unit here, or this index throws.
            target = Unit.All[ 0 ];
            // Points the camera 10 units to the side of the target, so the bracket starts off
            // centre and the player has to turn the view until Update's Aim check passes.
            Main.Instance.Player.playerCamera.gameObject.transform.LookAt( target.transform.position + new Vector3( 10,1.2f,0 ) );
            Main.Instance.Player.playerCamera.enabled = true;
            HUDMenu.gameObject.GetComponent<HUDViewTouchControl>().enabled = true;
        }
        else if ( teachManager.State == TeachManager.TeachState.AimShoot )
        {
            teachOperatePane.selectShoot.gameObject.SetActive( false );
        }
        else if ( teachManager.State == TeachManager.TeachState.Reload )
        {
            soundManager.playSound( "TeachOneCloseSight" );
            teachManager.State = TeachManager.TeachState.SightTelescope;
            teachOperatePane.selectReload.gameObject.SetActive( false );
            Main.Instance.Player.playerCamera.enabled = false;
            teachOperatePane.selectAim.gameObject.SetActive( true );
            HUDMenu.sightButton.gameObject.SetActive( true );
            teachOperatePane.selectAim.transform.position = HUDMenu.sightButton.transform.position;
        }
        else if ( teachManager.State == TeachManager.TeachState.SightTelescope )
        {
            // SightTelescope to OtherShoot: opens spawn node 1, runs the enemy manager and picks
            // the last living unit as target, the same way Update does after each later kill.
            soundManager.playSound( "TeachOneShoot2" );
            teachManager.State = TeachManager.TeachState.OtherShoot;
            Main.Instance.Player.playerCamera.enabled = true;
            teachOperatePane.selectAim.gameObject.SetActive( false );
            HUDMenu.sightButton.gameObject.SetActive( true );
            HUDMenu.shootButton.enabled = true;
            teachOneEnemyid = 1;
            NavigationPath.Instance.spawnNodes[ teachOneEnemyid ].isActive = true;
            Main.Instance.MissionManager.EnemyManager.Update();

            for ( int i = 0; i < Unit.All.Count; ++i )
            {
                if ( !Unit.All[ i ].isDead )
                {
                    target = Unit.All[ i ];
                }
            }
            teachOperatePane.bracket.SetActive( true );
            teachOperatePane.titlePane.gameObject.SetActive( true );

            teachOperatePane.bracket.transform.position = EnemyHealthBar.WorldToUI( target.gameObject.transform.position + new Vector3( 0.1f, 0.8f, 0 ) );
        }
        else if ( teachManager.State == TeachManager.TeachState.Bullet )
        {
            teachManager.State = TeachManager.TeachState.BulletShoot;
            teachOperatePane.selectBulletTool.gameObject.SetActive( false );
            teachOperatePane.selectShoot.gameObject.SetActive( true );
            HUDMenu.shootButton.enabled = true;
        }
        else if ( teachManager.State == TeachManager.TeachState.Slow )
        {
            // Slow to SlowShoot: changes the sniper title text and shows the shoot button and its
            // hint.
            teachManager.State = TeachManager.TeachState.SlowShoot;
            teachOperatePane.selectSlowTool.gameObject.SetActive( false );
            teachOperatePane.titleSniper.gameObject.FindChildByName( "Label" ).GetComponent<UILabel>().text = "解决掉狙击手";
            HUDMenu.shootButton.gameObject.SetActive( true );
            teachOperatePane.selectShoot.gameObject.SetActive( true );
        }
        else if ( teachManager.State == TeachManager.TeachState.Find )
        {
            // Find to LastHit: hides the telephoto hint, turns shooting on and shows the sniper
            // title with new text.
            teachManager.State = TeachManager.TeachState.LastHit;
            teachOperatePane.selectTelephotoTool.gameObject.SetActive( false );
            HUDMenu.shootButton.enabled = true;
            teachOperatePane.titleSniper.gameObject.SetActive( true );
            teachOperatePane.titleSniper.gameObject.FindChildByName( "Label" ).GetComponent<UILabel>().text = "消灭最后一个敌人";
        }
        else if ( teachManager.State == TeachManager.TeachState.LastHit )
        {
            teachManager.State = TeachManager.TeachState.TeachOneOver;
            teachOperatePane.titleSniper.gameObject.SetActive( false );

        }
        else if ( teachManager.State == TeachManager.TeachState.OtherShoot )
        {
            teachManager.State = TeachManager.TeachState.TeachOneOver;
            teachOperatePane.bracket.SetActive( false );
            teachOperatePane.titlePane.gameObject.SetActive( false );

        }
        else if ( teachManager.State == TeachManager.TeachState.TeachOneOver )
        {
            // Ends the first tutorial by updating the tutorial flags in PlayerData and setting
            // Main as the last page; NextStep then ends the game after 0.1 seconds.
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            UIPageData.SetLastPage( UIPageData.Page.Main );
            Main.Instance.PlayerData.SetTeachUI( true );
            Main.Instance.PlayerData.SetTeachBegin( false );
            NextStepDelay( 0.1f );
        }
        else if ( teachManager.State == TeachManager.TeachState.TeachTwoOver )
        {
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            Main.Instance.PlayerData.SetMachineGunNeedReapir( true );
            NextStepDelay( 0.1f );
        }
        else if ( teachManager.State == TeachManager.TeachState.UITalk ||
                   teachManager.State == TeachManager.TeachState.UIUpGradeGirl ||
                   teachManager.State == TeachManager.TeachState.UIUpGrideBegin )
        {
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            teachUI.NextButton();
        }
        else if ( teachManager.State == TeachManager.TeachState.WeaponShopBegin )
        {
            teachSniper.NextButton();

        }
        else if ( teachManager.State == TeachManager.TeachState.TeachSniperBegin )
        {
            // Reached after ReplayTeach from TeachTwoOver: hides the weapon page and reloads the
            // sniper tutorial mission.
            DHSound.PlaySFX( DHSound.Instance.button_click_normal );
            topMenu.weaponPage.gameObject.SetActive( false );
            StartCoroutine( StartTeachMissionName("mis_snipertutorial01") );
        }
        else if ( teachManager.State == TeachManager.TeachState.UIHard )
        {
            teachTalkPane.gameObject.SetActive( false );
            Main.Instance.PlayerData.SetTeachHard( false );
        }
        else if ( teachManager.State == TeachManager.TeachState.UINewModel )
        {
            teachTalkPane.gameObject.SetActive( false );
            Main.Instance.PlayerData.SetTeachNewMode( false );
            // The lock mark may lack a KillLockMarkOpen component, so the null check keeps the
            // call optional.
            var kill = topMenu.MainMenu.lockKill.gameObject.GetComponent<KillLockMarkOpen>();
            if ( kill != null )
            {
                kill.OpenBegin();
            }
        }
    }

    /// <summary>
    /// Reads the state from Main.Instance.TeachManager rather than the cached field; the swap
    /// button is hidden only when the first tutorial ends.
    /// </summary>
    public void NextStepDelay( float delaytime )
    {
        if ( Main.Instance.TeachManager.State == TeachManager.TeachState.TeachOneOver )
        {
            HUDMenu.swapButton.gameObject.SetActive( false );
        }
        StartCoroutine( NextStepWait( delaytime ) );
    }

    IEnumerator NextStepWait( float delaytime )
    {
        yield return new WaitForSeconds( delaytime );
        // Runs after delaytime seconds of scaled time, so a zero timeScale would hold the step
        // back.
        NextStep();
    }

    public void StartNextLevel(string name)
    {
        StartCoroutine(StartTeachMissionName(name));
    }

    /// <summary>
    /// Final transitions: ChangeWeapon becomes TeachTwoOver and unpauses the game, and both Over
    /// states become End and leave through EnterGame.ToEndGame.
    /// </summary>
    public void NextStep()
    {
        if ( teachManager.State == TeachManager.TeachState.ChangeWeapon )
        {
            teachManager.State = TeachManager.TeachState.TeachTwoOver;
            PauseManager.Instance.Unpause();
            Main.Instance.Player.playerCamera.enabled = true;
            teachOperatePane.selectChangeWeapon.gameObject.SetActive( false );
        }
        else if ( teachManager.State == TeachManager.TeachState.TeachOneOver )
        {
            teachManager.State = TeachManager.TeachState.End;
            EnterGame.ToEndGame();
        }
        else if ( teachManager.State == TeachManager.TeachState.TeachTwoOver )
        {
            teachManager.State = TeachManager.TeachState.End;
            EnterGame.ToEndGame();
        }
    }

    /// <summary>
    /// Called with the sight handler when the telescope opens, and acts only in SightTelescope. It
    /// stores the handler, shows the zoom hint over the power thumb and disables the sight button
    /// while Update's SightPowerUp branch watches the zoom slider.
    /// </summary>
    public void NextSight( HUDSightActionHandlerNew hudsight_ )
    {
        if ( teachManager.State == TeachManager.TeachState.SightTelescope )
        {
            HUDSight = hudsight_;
            teachManager.State = TeachManager.TeachState.SightPowerUp;
            teachOperatePane.selectAim.gameObject.SetActive( false );
            teachOperatePane.fingerSightMove.SetActive( true );
            HUDSight.TeachPane.gameObject.SetActive( true );
            teachOperatePane.fingerSightMove.transform.position = HUDSight.powerThumb.transform.position;
            HUDMenu.sightButton.enabled = false;

        }
    }

    /// <summary>
    /// From TeachOneOver the first tutorial restarts at SightTalk through ShowTeachMenu. From
    /// TeachTwoOver the state becomes TeachSniperBegin, and the next NextButton call reloads the
    /// sniper mission.
    /// </summary>
    public void ReplayTeach()
    {
        DHSound.PlaySFX( DHSound.Instance.button_click_normal );
        if ( teachManager.State == TeachManager.TeachState.TeachOneOver )
        {
            Main.Instance.PeaceTime = true;
            teachPhone.BeginMenu.gameObject.SetActive( true );
            teachPhone.BeginMenu.GetComponent<BeginButton>().BeginGame();
            ShowTeachMenu( TeachManager.TeachState.SightTalk );
        }
        else if ( teachManager.State == TeachManager.TeachState.TeachTwoOver )
        {
            Main.Instance.PeaceTime = true;
            teachManager.State = TeachManager.TeachState.TeachSniperBegin;
            teachTalkPane.gameObject.SetActive( false );
            Main.Instance.Player.playerCamera.enabled = true;
            BeginButton.Instance.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Closes the black door, waits 2 scaled seconds, then loads the fixed test region with the
    /// given mission; OnRegionLoadedNext runs when loading completes.
    /// </summary>
    IEnumerator StartTeachMissionName(string missionname)
    {
        teachPhone.MainMenuPanel.SetActive( false );
        teachPhone.MainMenuPanel.GetComponent<MainMenuPanel>().missionPanel.gameObject.SetActive( false );
        teachBlack.gameObject.SetActive( true );
        teachBlack.doorClose();
        yield return new WaitForSeconds( 2 );
        Main.Instance.Player.SetVisible( true );
        teachPhone.BeginMenu.SetActive( true );

        Main.Instance.MissionManager.CurrentRegion = "rgn_TestRegion1";
        Main.Instance.MissionManager.CurrentMission = missionname;
        Main.Instance.MissionManager.LoadCurrentRegion( null, OnRegionLoadedNext );
    }



    /// <summary>
    /// Restores the existing player's visuals, or asks Main to create a player. It then hides the
    /// loading page, turns the player camera back on and opens the door.
    /// </summary>
    void OnRegionLoadedNext()
    {
        bool playerCreated = (Main.Instance.Player != null);

        if ( playerCreated )
        {
            Main.Instance.RestorePlayerVisuals();
        }
        else
        {
            Main.Instance.CreatePlayer( () =>
            {
                playerCreated = true;
            } );
        }
        teachPhone.LoadingPage.gameObject.SetActive( false );
        Main.Instance.Player.playerCamera.gameObject.SetActive( true );
        Main.Instance.Player.playerCamera.enabled = true;
        teachTalkPane.gameObject.SetActive( false );

        teachBlack.doorOpen();

    }

}
