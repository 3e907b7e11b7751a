/*
 * Acts as the per-scene referee: it sets up physics, audio and saved settings when the scene
 * loads, records kills, hits and deaths, and decides when a campaign mission or a versus round
 * ends. Other scripts reach it through the static GM reference and report events such as a death,
 * all enemies cleared or skulls destroyed; each of those setters calls CheckIfMissionShouldEnd.
 * That check starts WaitAndEndLevel or WaitAndStartNextRound, which run slow motion and the end
 * zoom, then open a result screen or reload the scene. Time.timeScale is shared between pause,
 * hit-stop and slow motion, so the flags GameSupposedToBePaused and SlomoActive decide which of
 * them may restore normal speed.
 */
using System.Collections;
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Static singleton handle that other scripts use to reach this component; Awake sets it to the
    /// first instance.
    /// </summary>
    public static GameMaster GM;

    private CameraShake CamShakeScript;
    private CameraMovement CamMovementScript;
    private InGameMenu InGameMenuScript;
    private StartCounter StartCounterScript;
    private VSUI VSUIScript;


    /// <summary>
    /// Rolled once per scene load in SetStartVars as 0 to 3, because the integer overload of
    /// Random.Range excludes its upper bound.
    /// </summary>
    private int RandomizedWeaponIndex;

    /// <summary>
    /// Level, mission, mission type and level index are read from PlayerPrefs in SetStartVars;
    /// StartNextMission and RandomizeLevel write them before the scene reloads.
    /// </summary>
    private int CurrentLevel;
    private int CurrentMission;
    private int MissionType;
    private int CurrentLevelIndex;

    private string LastWeaponUsedByP1;
    private string LastWeaponUsedByP2;

    /// <summary>
    /// Outcome flags for the current scene; CheckIfMissionShouldEnd sets them and WaitAndEndLevel
    /// reads them to pick sounds and the result screen.
    /// </summary>
    private bool GameStarted = false;
    private bool VictoryConditionsMet = false;
    private bool MissionFailed = false;

    private bool AllEnemiesDefeated = false;

    private bool PinkKnightIsDead = false;

    private bool EnoughSkullsDestroyed = false;

    private bool PlayerOneIsDead = false;
    private bool PlayerTwoIsDead = false;

    private bool FireBallsActivated = false;

    private bool GreenWinsGame = false;
    private bool PurpleWInsGame = false;

    private bool GreenWinsRound = false;
    private bool PurpleWinsRound = false;

    /// <summary>
    /// While slow motion is on, SlomoAmount holds its time scale so PauseGame can return to it
    /// instead of to normal speed after a pause.
    /// </summary>
    private bool SlomoActive = false;
    private float SlomoAmount;

    tk2dSprite[] GlobalSpriteArray;
    tk2dTextMesh[] GlobalTextMeshArray;

    private Mesh[] SpriteMeshesArray;

    WeaponAudioController[] WeaponAudioControllerArray;

    private tk2dUISoundItem[] AllUISoundItems;

    /// <summary>
    /// Kills since the last save; SavePlayerPrefsVars adds it to the TotalKills key and then zeroes
    /// it.
    /// </summary>
    int KillsDuringLevel = 0;


    /// <summary>
    /// Real-time baseline for play-time tracking; it is reset on start and on resume, so time spent
    /// in the background is not counted.
    /// </summary>
    float RealTimeGameContinued;

    private bool OnlyDieByFallingOff;

    private bool DuelingWeaponsRandomized;
    private bool OneHeadShotKillsActive;

    private bool EndlessDuel;

    private bool VSShouldStartNextRound;

    /// <summary>
    /// True while the player has paused; Sleep and PauseGame check it so that a hit-stop ending
    /// does not unfreeze a paused game.
    /// </summary>
    private bool GameSupposedToBePaused;
    private bool InGameMenuDisabled;

    private float DmgDoneByScimitar;
    private float DmgDoneByBroadSword;
    private float DmgDoneByAxe;
    private float DmgDoneByTwinBlade;

    float SoundFXVolume = 1.0f;
    float MusicVolume = 1.0f;

    private bool LaunchersEnabled = true;

    private bool P1Ready = false;
    private bool P2Ready = false;

    private bool MissionEnded = false;

    /// <summary>
    /// Physics step restored by SlomoDeactivate; SlomoActivate shrinks it together with the time
    /// scale.
    /// </summary>
    public float StartingFixedDeltaTime = 0.025f;

    public AudioSource MissionFailedSound;
    public AudioSource VictorySound;

    private AudioSource MainMusic;
    private MusicPlayer MusicPlayerScript;

    private string GameMode = "1p";

    bool MusicOn;
    bool SoundFXOn;

    /// <summary>
    /// Default rounds needed to win a duel; in versus mode SetStartVars replaces it with the
    /// PointsNeededToWin key, which reads 0 if that key was never saved.
    /// </summary>
    int PointsNeededToWin = 3;

    /// <summary>
    /// A kill counts toward a combo only if it lands within this many seconds of the previous
    /// combo-eligible kill.
    /// </summary>
    float MultiKillWithinSeconds = 1f;

    float MultiKillLatestTime;

    /// <summary>
    /// Consecutive combo kills in the current window; 1 after a lone kill, 2 for a double, 3 for a
    /// triple, 4 or more for a multikill.
    /// </summary>
    float MultiKillCounter;

    /// <summary>
    /// Target passed to the camera's end-of-round zoom; other scripts set it as characters act.
    /// </summary>
    private GameObject LatestCharacterToZoomToInTheEnd;


    private bool BossDefeated;


    /// <summary>
    /// Speed used whenever the game resumes from pause, hit-stop or slow motion, and on every
    /// reload.
    /// </summary>
    public float NormalTimeScale = 1.0f;


    bool UsingTwoButtonControls;

    bool OnlyOnePointFromVictory;

    /// <summary>
    /// Loaded from PlayerPrefs at scene start, so a flag saved during one duel round takes effect
    /// in later rounds of the same match.
    /// </summary>
    bool VSPlayerOneAlmostLostWithZeroPoints;
    bool VSPlayerTwoAlmostLostWithZeroPoints;


    //Achievement variables

    int ContainersDestroyedInLevel;
    int AmountOfKillCombos;

    int EnemiesPushedOffACliff;

    int CriticalHitsInLevelBS;
    int CriticalHitsInLevelSC;
    int CriticalHitsInLevelDB;
    int CriticalHitsInLevelAxe;


    /// <summary>
    /// Thresholds are compared with ==, so each per-weapon achievement fires at most once per
    /// scene, on exactly the tenth hit.
    /// </summary>
    int CriticalHitsNeededForAchievement = 10;
    int ComboHitsNeededForAchievement = 10;

    int ComboHitsInLevelBS;
    int ComboHitsInLevelSC;
    int ComboHitsInLevelDB;
    int ComboHitsInLevelAxe;



    /// <summary>
    /// Filled with Resources.FindObjectsOfTypeAll, which also returns inactive objects and loaded
    /// assets, so the null checks in the loops that use it matter.
    /// </summary>
    AudioSource[] AllAudioSourcesAnywhere;


    bool LowPerformanceSettingsOn;

    #endregion Variables

    #region Functions

    // Use this for initialization.
    private void Awake()
    {
        // Keeps only the first instance. Destroy(this) removes just this component, not its
        // GameObject, and the setup calls below still run for the rejected copy.
        if (GM != null)
        {
            Destroy (this);
        }
        else
        {
            GM = this;
        }

        // Sorting layers come first so every sprite already in the scene has its draw order before
        // setup starts music and physics.
        SetSortingLayers();

        SetStartVars();
    }

    /// <summary>
    /// Guards against handing out more than one versus star per scene, because several death
    /// setters can call CheckIfMissionShouldEnd in the same round.
    /// </summary>
    bool RoundAlreadyWon;
    /// <summary>
    /// Ensures WaitAndEndLevel starts once; MissionEnded only turns true 0.5 s into that coroutine,
    /// so later checks in that gap would otherwise start it again.
    /// </summary>
    bool LevelEndAlreadyStarted;

    // Update is called once per frame.
    void Update()
    {
        // Polled every frame because Input.GetKeyDown only reports the frame the key went down.
        AndroidBackButtonCheck();
    }

    public void SetLatestCharacterToZoomToInTheEnd(GameObject character)
    {
        // The last character stored here is the one the camera zooms to when a round or level
        // ends.
        LatestCharacterToZoomToInTheEnd = character;
    }
    

    /// <summary>
    /// Sorts the objects with SoringLayers at the beginning of a level
    /// </summary>
    private void SetSortingLayers()
    {
        // Only active sprites are found. Sprites on layers other than UI, FG and Ground keep the
        // sorting layer they already have.
        GlobalSpriteArray = (tk2dSprite[])FindObjectsOfType (typeof(tk2dSprite));

        for (int i = 0; i < GlobalSpriteArray.Length; i++)
        {
            if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer ("UI"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "UI";
            }
            else if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer ("FG"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "ForeGround";
            }
            else if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer ("Ground"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "Default";
            }
        }

        // Text meshes get a sorting layer only when they sit on the UI layer; all other text is
        // left alone.
        GlobalTextMeshArray = (tk2dTextMesh[])FindObjectsOfType (typeof(tk2dTextMesh));

        for (int i = 0; i < GlobalTextMeshArray.Length; i++)
        {
            if (GlobalTextMeshArray[i].gameObject.layer == LayerMask.NameToLayer ("UI"))
            {
                GlobalTextMeshArray[i].GetComponent<Renderer>().sortingLayerName = "UI";
            }
        }
    }



    void OnApplicationPause(bool paused)
    {

        // Going to the background saves the weapon choices, play time and kill count, because the
        // app may be closed while suspended.
        if (paused)
        {
            SavePlayerPrefsVars();
        }


        if (!paused)
        {
            // Restarts the play-time clock on resume. For example, with the baseline at 100 s and
            // a pause at 160 s, the save adds 60 s; resuming at 400 s makes 400 the new baseline,
            // so the 240 s away are not counted.
            RealTimeGameContinued = Time.realtimeSinceStartup;

            // On Android a resume while the game is running opens the in-game menu and freezes
            // time, unless the menu is currently disabled.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!InGameMenuDisabled)
                {

                    if (!InGameMenuScript.GetInGameMenuActive())
                    {
                        // The timeScale test skips the toggle if the game is already frozen, so an
                        // open menu is not closed by coming back to the app.
                        if (Time.timeScale != 0)
                        {
                            InGameMenuScript.OpenOrCloseInGameMenu();
                        }
                    }

                    if (Time.timeScale != 0)
                    {
                        Time.timeScale = 0;

                        SetGameSupposedToBePaused(true);
                    }
                    RealTimeGameContinued = Time.realtimeSinceStartup;

                }
            }

        }

    }


    void AndroidBackButtonCheck()
    {

        // In Unity the Android back button arrives as KeyCode.Escape. When already paused it
        // leaves for the main menu; otherwise it toggles the in-game menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (GameSupposedToBePaused)
            {
                InGameMenuScript.GoToMainMenu();
            }
            else
            {
                InGameMenuScript.OpenOrCloseInGameMenu();
            }
        }

    }

    public void SavePlayerPrefsVars()
    {
        PlayerPrefs.SetString("LastWeaponUsedByP1", LastWeaponUsedByP1);
        PlayerPrefs.SetString("LastWeaponUsedByP2", LastWeaponUsedByP2);

        // Play time is stored as a string and accumulated: the real seconds since the last
        // baseline are added to the saved total.
        float TotalTimePlayed = (Time.realtimeSinceStartup - RealTimeGameContinued) + float.Parse(PlayerPrefs.GetString("TimePlayed", "0"));

        PlayerPrefs.SetString("TimePlayed", TotalTimePlayed.ToString());

        // GetInt returns 0 for a missing key, so the first save simply stores this scene's kills.
        int totalKills = KillsDuringLevel + PlayerPrefs.GetInt("TotalKills");

        PlayerPrefs.SetInt("TotalKills", totalKills);

        // Zeroing the count stops the same kills from being added again if the app is paused more
        // than once in a scene.
        KillsDuringLevel = 0;
    }











    /// <summary>
    /// Every kill counts toward the stats, but only callers that pass true take part in the combo
    /// checks and bonus points.
    /// </summary>
    public void AddOneToKillCounter(Vector3 killedEnemyPosition, bool addedToMultiKillCount = false)
    {
        KillsDuringLevel++;

        if (addedToMultiKillCount)
        {
            MultiKillChecker(killedEnemyPosition);
        }
    }

    void MultiKillChecker(Vector3 killedEnemyPosition)
    {

        // The window slides: each eligible kill is compared with the one before it, not with the
        // first kill of the chain. Kills at 10.0, 10.6 and 11.3 s give a double at 10.6 (≤ 11.0)
        // and a triple at 11.3 (≤ 11.6).
        if (Time.time <= MultiKillLatestTime + MultiKillWithinSeconds)
        {

            MultiKillCounter++;
            if (MultiKillCounter == 2)
            {
                ScoreUI.SUI.AddScore(100, killedEnemyPosition, true);
                BonusMessageHandler.BMH.SendNewMessage("DOUBLE KILL!\n+100", killedEnemyPosition);

                // Only double kills advance this counter, and the achievement check uses == 5, so
                // it fires on the fifth double kill of the scene.
                AmountOfKillCombos++;

                if (AmountOfKillCombos == 5 && Application.platform == RuntimePlatform.Android)
                {
                    Achievements.ACH.OneMultiKillReachedUnlock();
                }

            }
            else if (MultiKillCounter == 3)
            {
                BonusMessageHandler.BMH.SendNewMessage("TRIPLE KILL!\n+300", killedEnemyPosition);
                ScoreUI.SUI.AddScore(300, killedEnemyPosition, true);
            }
            else
            {
                // A fourth and every later kill in the same chain each award another 500 points
                // and a new message.
                BonusMessageHandler.BMH.SendNewMessage("MULTIKILL!\n+500", killedEnemyPosition);
                ScoreUI.SUI.AddScore(500, killedEnemyPosition, true);

                if (Application.platform == RuntimePlatform.Android)
                {
                    Achievements.ACH.MultiKillsUnlock();
                }

            }
        }
        else
        {
            // A kill outside the window starts a new chain counting itself as the first kill.
            MultiKillCounter = 1;
        }

        // The timestamp is updated on every eligible kill, whether or not it extended a chain.
        MultiKillLatestTime = Time.time;
    }

    //***************
    //
    //  These are for keeping track of stats
    //
    //***************

    public void AddOneToPlayerDeaths()
    {
        // Persists immediately rather than waiting for SavePlayerPrefsVars, so a death is kept
        // even if the app is closed without a pause.
        PlayerPrefs.SetInt("TotalDeaths", PlayerPrefs.GetInt("TotalDeaths") + 1);
    }


    public void AddEnemiesPushedOffACliff()
    {
        EnemiesPushedOffACliff++;

        // Like the other per-level counters, this resets with each scene load because it is an
        // instance field, so the ten pushes must happen within one level.
        if (EnemiesPushedOffACliff == 10 && Application.platform == RuntimePlatform.Android)
        {
            Achievements.ACH.PushEnemiesOffACliffUnlock();
        }

    }

    public void AddDestroyedContainer()
    {
        ContainersDestroyedInLevel++;

        if (ContainersDestroyedInLevel == 50 && Application.platform == RuntimePlatform.Android)
        {
            Achievements.ACH.DestroyContainersUnlock();
        }

    }





    /// <summary>
    /// Weapon names are matched exactly; an unrecognised name changes nothing. "TwinBlade" feeds
    /// the DB counter and the double-blade achievement.
    /// </summary>
    public void AddCriticalHit(string weaponName)
    {


        if (weaponName == "Scimitar")
        {
            CriticalHitsInLevelSC++;

            if (CriticalHitsInLevelSC == CriticalHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CriticalHitsScimitarUnlock();
            }

        }
        else if (weaponName == "BroadSword")
        {
            CriticalHitsInLevelBS++;


            if (CriticalHitsInLevelBS == CriticalHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {

                Achievements.ACH.CriticalHitsBroadSwordUnlock();
            }

        }
        else if (weaponName == "TwinBlade")
        {
            CriticalHitsInLevelDB++;

            if (CriticalHitsInLevelDB == CriticalHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CriticalHitsDoubleBladeUnlock();
            }

        }
        else if (weaponName == "Axe")
        {
            CriticalHitsInLevelAxe++;

            if (CriticalHitsInLevelAxe == CriticalHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CriticalHitsAxeUnlock();
            }
        }
    }

    /// <summary>
    /// Mirrors AddCriticalHit, with its own per-weapon combo counters and the same exact-match
    /// unlock on the tenth combo within a scene.
    /// </summary>
    public void AddComboHit(string weaponName)
    {

        if (weaponName == "Scimitar")
        {
            ComboHitsInLevelSC++;

            if (ComboHitsInLevelSC == ComboHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CombosScimitarUnlock();
            }

        }
        else if (weaponName == "BroadSword")
        {
            ComboHitsInLevelBS++;

            if (ComboHitsInLevelBS == ComboHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CombosBroadSwordUnlock();
            }
            
        }
        else if (weaponName == "TwinBlade")
        {
            ComboHitsInLevelDB++;

            if (ComboHitsInLevelDB == ComboHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CombosDoubleBladeUnlock();
            }

            
        }
        else if (weaponName == "Axe")
        {
            ComboHitsInLevelAxe++;

            if (ComboHitsInLevelAxe == ComboHitsNeededForAchievement && Application.platform == RuntimePlatform.Android)
            {
                Achievements.ACH.CombosAxeUnlock();
            }

        }

    }



    public bool GetSlomoActive()
    {
        return SlomoActive;
    }

    public bool GetFireBallsActivated()
    {
        return FireBallsActivated;
    }

    public void SetFireBallsActivated(bool activated)
    {
        FireBallsActivated = activated;
    }

    //------------ Versus UI calls

    public void AddVSScoreP1()
    {
        // Player numbers passed to GainStar are 1 for the green side and 2 for the purple side,
        // matching the round-winner flags.
        VSUIScript.GainStar(1);
    }

    public void AddVSScoreP2()
    {
        VSUIScript.GainStar(2);
    }
    
  

    public void SetMainMusic(AudioSource musicSource)
    {
        MainMusic = musicSource;
    }

    public void SetInGameMenuDisabled(bool menuDisabled)
    {
        InGameMenuDisabled = menuDisabled;
    }

    public void SetWeaponP1(string weaponName)
    {
        LastWeaponUsedByP1 = weaponName;
    }

    public void SetWeaponP2(string weaponName)
    {
        LastWeaponUsedByP2 = weaponName;
    }

    public bool GetOnlyDieByFallingOff()
    {
        return OnlyDieByFallingOff;
    }

    public bool GetDuelingWeaponsRandomized()
    {
        return DuelingWeaponsRandomized;
    }

    public bool GetLaunchersEnabled()
    {
        return LaunchersEnabled;
    }

    public bool GetOneHeadShotKillsActive()
    {
        return OneHeadShotKillsActive;
    }

    public int GetPointsNeededToWin()
    {
        return PointsNeededToWin;
    }

    public bool GetP1Ready()
    {
        return P1Ready;
    }

    public bool GetP2Ready()
    {
        return P2Ready;
    }

    public void SetP1Ready(bool IsReady)
    {
        P1Ready = IsReady;
    }

    public void SetP2Ready(bool IsReady)
    {
        P2Ready = IsReady;
    }

    /// <summary>
    /// Every death setter below re-runs the end check at once, so reporting a death may start the
    /// end-of-level or next-round sequence.
    /// </summary>
    public void SetPlayerOneIsDead(bool isDead)
    {
        PlayerOneIsDead = isDead;

        CheckIfMissionShouldEnd();
    }

    public void SetPlayerTwoIsDead(bool isDead)
    {
        PlayerTwoIsDead = isDead;

        CheckIfMissionShouldEnd();
    }

    public bool GetPlayerOneIsDead()
    {
        return PlayerOneIsDead;
    }

    public bool GetPlayerTwoIsDead()
    {
        return PlayerTwoIsDead;
    }

    public void SetPinkKnightIsDead(bool isDead)
    {
        PinkKnightIsDead = isDead;

        CheckIfMissionShouldEnd();
    }

    public bool GetPinkKnightIsDead()
    {
        return PinkKnightIsDead;
    }

    public void StartStartCounter()
    {
        StartCounterScript.StartStartCounter();
    }

    
    /// <summary>
    /// One-way flag: nothing shown clears it within a scene, so it lasts until the scene reloads.
    /// </summary>
    public void SetAllEnemiesDefeated()
    {
        AllEnemiesDefeated = true;


        CheckIfMissionShouldEnd();
    }


    public void SetEnoughSkullsDestroyed()
    {
        EnoughSkullsDestroyed = true;

        CheckIfMissionShouldEnd();
    }

    public void SetOnlyOnePointFromVictory()
    {
        OnlyOnePointFromVictory = true;
    }

    
    public bool GetMissionFailed()
    {
        return MissionFailed;
    }

    /// <summary>
    /// Sets victory directly instead of going through a mission-type test; any later check then
    /// treats the level as won.
    /// </summary>
    public void BossLevelVictory()
    {
        VictoryConditionsMet = true;

        CheckIfMissionShouldEnd();
    }


    void CheckIfMissionShouldEnd()
    {

        // Once MissionEnded is set, later reports are ignored, so a death after the end sequence
        // starts cannot change the result.
        if (!MissionEnded)
        {
            // Versus mode: the first call per scene decides the round. Player one dead gives the
            // point to purple, otherwise player two dead gives it to green.
            if (GameMode == "vs" && !RoundAlreadyWon)
            {
                RoundAlreadyWon = true;
                if (PlayerOneIsDead)
                {
                    PurpleWinsRound = true;
                    AddVSScoreP2();
                }
                else if (PlayerTwoIsDead)
                {
                    GreenWinsRound = true;
                    AddVSScoreP1();
                }

                // Records a 0-to-2 deficit in PlayerPrefs; SetStartVars loads it on the next round
                // so a comeback win can unlock the achievement.
                if (PlayerPrefs.GetInt("VSScoreP1") == 0 && PlayerPrefs.GetInt("VSScoreP2") == 2)
                {
                    PlayerPrefsX.SetBool("VSPlayerOneAlmostLostWithZeroPoints", true);
                }
                else if (PlayerPrefs.GetInt("VSScoreP2") == 0 && PlayerPrefs.GetInt("VSScoreP1") == 2)
                {
                    PlayerPrefsX.SetBool("VSPlayerTwoAlmostLostWithZeroPoints", true);
                }

                // Scores are read back from PlayerPrefs here. If both sides have reached the
                // target no branch applies, so neither a game end nor a next round is started.
                if (PlayerPrefs.GetInt("VSScoreP1") >= PointsNeededToWin && PlayerPrefs.GetInt("VSScoreP2") >= PointsNeededToWin)
                { //IT'S A DRAW!!!
                }
                else if (PlayerPrefs.GetInt("VSScoreP1") >= PointsNeededToWin)
                {//PLAYER GREEN RULES~
                    GreenWinsGame = true;
                    // A match win waits 3 s and then ends the level rather than loading another
                    // round.
                    StartCoroutine(WaitAndEndLevel(3f));

                    if (PlayerPrefs.GetInt("VSScoreP2") == 0 && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.VSWin3To0Unlock();
                    }

                    if (VSPlayerOneAlmostLostWithZeroPoints && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.VSWinAfterBeingFarBehindUnlock();
                    }
                }
                else if (PlayerPrefs.GetInt("VSScoreP2") >= PointsNeededToWin)
                {//PLAYER PURPLE RULES~
                    PurpleWInsGame = true;
                    StartCoroutine(WaitAndEndLevel(3f));

                    if (PlayerPrefs.GetInt("VSScoreP1") == 0 && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.VSWin3To0Unlock();
                    }

                    if (VSPlayerTwoAlmostLostWithZeroPoints && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.VSWinAfterBeingFarBehindUnlock();
                    }
                }
                else
                {
                    // Nobody has enough stars yet, so after a short pause a new random arena is
                    // loaded for the next round.
                    StartCoroutine(WaitAndStartNextRound(0.2f));
                }



            }
            else
            {

                // Campaign failure: in 1p the one hero's death fails the mission, in 2p both
                // heroes must be dead, and in both cases only if victory was not already reached.
                if (GameMode == "1p" && PlayerOneIsDead)
                {

                    if (!VictoryConditionsMet)
                    {
                        MissionFailed = true;

                        
                    }


                }
                else if (GameMode == "2p" && PlayerOneIsDead && PlayerTwoIsDead)
                {

                    if (!VictoryConditionsMet)
                    {
                        MissionFailed = true;


                    }

                }




                

                // In mission type 2 the pink knight must survive, so its death fails the mission
                // even with the heroes alive.
                if (MissionType == 2 && PinkKnightIsDead)
                {
                    MissionFailed = true;
                }

                // Victory is only tested when the mission has not failed. Types 1 and 2 need all
                // enemies defeated, 2 also a living pink knight, 3 needs enough skulls, and 4
                // needs the boss defeated.
                if (!MissionFailed)
                {
                    if (MissionType == 1 && AllEnemiesDefeated)
                    {
                        VictoryConditionsMet = true;
                    }
                    else if (MissionType == 2 && !PinkKnightIsDead && AllEnemiesDefeated)
                    {
                        VictoryConditionsMet = true;
                    }
                    else if (MissionType == 3 && EnoughSkullsDestroyed)
                    {
                        VictoryConditionsMet = true;
                    }
                    else if (MissionType == 4 && BossDefeated)
                    {
                        VictoryConditionsMet = true;
                    }
                }

                if (VictoryConditionsMet)
                {

                    // Unlocks the next level only when it is not unlocked yet. At index 4, a
                    // stored value of 5 or less becomes 6; a higher stored value is left as it is.
                    if (PlayerPrefs.GetInt("LastLevelUnlocked") <= CurrentLevelIndex + 1)
                    {
                        PlayerPrefs.SetInt("LastLevelUnlocked", CurrentLevelIndex + 2);




                        LevelArraysInfo.LAI.CheckForNewWeaponMessageActivation(CurrentLevelIndex + 2);
                    }

                    // Stores this level's score with the level data before the end sequence
                    // starts.
                    LevelArraysInfo.LAI.SetCurrentLevelScore(ScoreUI.SUI.GetScoreDuringLevel());

                    if (GameMode == "2p" && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.FinishLevelInCoopModeUnlock();
                    }

                    if (GameMode == "2p")
                    {
                        if (PlayerOneIsDead || PlayerTwoIsDead)
                        {
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                Achievements.ACH.WinWithOnePlayerDeadUnlock();
                            }

                        }
                    }

                    // The full-health check looks up the hero by the Player tag; in 2p the Player2
                    // hero must also be at full health.
                    if (GameObject.FindGameObjectWithTag("Player").GetComponent<Hero>().GetIsInFullHealth() && Application.platform == RuntimePlatform.Android)
                    {
                        if (GameMode == "2p" && GameObject.FindGameObjectWithTag("Player2").GetComponent<Hero>().GetIsInFullHealth())
                        {
                            Achievements.ACH.FinishLevelWithFullHealthUnlock();
                        }
                        else if (GameMode == "1p")
                        {
                            Achievements.ACH.FinishLevelWithFullHealthUnlock();
                        }

                    }

                    // For boss missions the achievement depends on the level index: 14, 29, 44 or
                    // 59, one every fifteen levels.
                    if (MissionType == 4)
                    {
                        if (CurrentLevelIndex == 14 && Application.platform == RuntimePlatform.Android)
                        {
                            Achievements.ACH.FirstBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 29 && Application.platform == RuntimePlatform.Android)
                        {
                            Achievements.ACH.SecondBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 44 && Application.platform == RuntimePlatform.Android)
                        {
                            Achievements.ACH.ThirdBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 59 && Application.platform == RuntimePlatform.Android)
                        {
                            Achievements.ACH.KillAwokenBeastUnlock();
                        }
                    }

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        // The bounds are tested in rising order, so the first bound above the
                        // index whose map check also passes unlocks that map's achievement; if an
                        // earlier map check fails, the next one is tried.
                        if (CurrentLevelIndex < 15 && LevelArraysInfo.LAI.AreAllStarsRevealedOnFirstMap())
                        {
                            Achievements.ACH.MapOneAllStarsCollectedUnlock();
                        }
                        else if (CurrentLevelIndex < 30 && LevelArraysInfo.LAI.AreAllStarsRevealedOnSecondMap())
                        {
                            Achievements.ACH.MapTwoAllStarsCollectedUnlock();
                        }
                        else if (CurrentLevelIndex < 45 && LevelArraysInfo.LAI.AreAllStarsRevealedOnThirdMap())
                        {
                            Achievements.ACH.MapThreeAllStarsCollectedUnlock();
                        }
                        else if (CurrentLevelIndex < 60 && LevelArraysInfo.LAI.AreAllStarsRevealedOnFourthMap())
                        {
                            Achievements.ACH.MapFourAllStarsCollectedUnlock();
                        }



                        if (LevelArraysInfo.LAI.AreAllStarsRevealedOnAll60Maps())
                        {
                            Achievements.ACH.All60LevelThreeStarsUnlock();
                        }

                    }



                    

                }


                else if (MissionFailed)
                {
                    if (CurrentLevelIndex == 0 && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.FailFirstLevelUnlock();
                    }

                    if (OnlyOnePointFromVictory && Application.platform == RuntimePlatform.Android)
                    {
                        Achievements.ACH.DieMissingOnePointUnlock();
                    }
                }

                // The failure and victory paths share one guarded start, so the end sequence runs
                // once no matter how many reports arrive.
                if ((MissionFailed || VictoryConditionsMet) && !LevelEndAlreadyStarted)
                {
                    LevelEndAlreadyStarted = true;
                    StartCoroutine(WaitAndEndLevel(3f));
                }

            }

        }





    }

    void TriggerMissionVictory()
    {

        InGameMenuScript.TriggerVictoryScreen();
    }

    void TriggerMissionDefeat()
    {
        // Only silences the music; the defeat screen itself is opened by WaitAndEndLevel.
        MainMusic.volume = 0;
    }


    /// <summary>
    /// Dips the music to the given volume, then restores it. Both music and sound effects must be
    /// on, and the wait stops early if the mission ends.
    /// </summary>
    public IEnumerator LowerVolumeForAMoment(float timeInSeconds = 0.5f, float targetMusinVolume = 0.65f)    {

        if (MusicOn && SoundFXOn)
        {
            float StartTime = Time.time;
            MainMusic.volume = targetMusinVolume;

            while (Time.time < StartTime + timeInSeconds)
            {
                // Leaving early lets the end-of-mission volume rules below take over at once.
                if (MissionEnded)
                {
                    break;
                }
                yield return null;
            }

            if (MusicOn)
            {
                if (!MissionEnded)
                {
                    MainMusic.volume = 1;
                }
                else
                {
                    // After the end, campaign music stays silent; in versus it comes back only
                    // when the match is not yet decided.
                    if (GameMode != "vs")
                    {
                        MainMusic.volume = 0;
                    }
                    else
                    {
                        if (PurpleWInsGame || GreenWinsGame)
                        {
                            MainMusic.volume = 0;
                        }
                        else
                        {
                            MainMusic.volume = 1;
                        }
                    }
                }
            }
        }
        
    }


    

    //*********************
    //
    //  The ACTUAL random level choosing function (DUN DUN DUUUUUNNNNNN!)
    //
    //*********************
    void RandomizeLevel()
    {

        // Random.Range with ints excludes the upper bound, so each index into the options array
        // can be chosen, with equal chance.
        int randomIndex = Random.Range (0, LevelArraysInfo.LAI.GetVSLevelOptions ().Length);

        CurrentLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex (randomIndex);

        // The chosen level is only saved to PlayerPrefs; it takes effect when the scene reloads
        // and SetStartVars reads it back.
        PlayerPrefs.SetInt ("CurrentLevel", CurrentLevel);
    }


    /// <summary>
    /// Adds damage to a running total per weapon using the same exact names as the hit counters;
    /// unknown names are ignored.
    /// </summary>
    public void AddDmg(string WeaponName, float dmg)
    {
        if (WeaponName == "Scimitar")
        {
            DmgDoneByScimitar += dmg;
        }
        else if (WeaponName == "BroadSword")
        {
            DmgDoneByBroadSword += dmg;
        }
        else if (WeaponName == "Axe")
        {
            DmgDoneByAxe += dmg;
        }
        else if (WeaponName == "TwinBlade")
        {
            DmgDoneByTwinBlade += dmg;
        }
    }


    #region *** Set Get game variables   ***

    public void SetGameStarted(bool GameIsStarted)
    {
        GameStarted = GameIsStarted;
    }

    public bool GetGameStarted()
    {
        return GameStarted;
    }

    public bool GetMissionEnded()
    {
        return MissionEnded;
    }


    public void SetInGameMenuScript(InGameMenu inGameMenuScript)
    {
        InGameMenuScript = inGameMenuScript;
    }

    public InGameMenu GetInGameMenuScript()
    {
        return InGameMenuScript;
    }

    public void SetMissionStartCounter(StartCounter startCounterScript)
    {
        StartCounterScript = startCounterScript;
    }

    public void SetCamShakeScript(CameraShake cs)
    {
        CamShakeScript = cs;
    }

    public void SetCamMovementScript(CameraMovement cm)
    {
        CamMovementScript = cm;
    }

    public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount)
    {
        // Forwards to the camera shake component; SetCamShakeScript must have been called first.
        CamShakeScript.CustomShake(shakeIntensity, shakeDecay, zoomAmount);
    }

    //Registers a hit from an enemy or an Axe, to make the camera shake, and sleep.
    public void ShakeFXOnHit(float ShakeMultiplier = 1f)
    {
        CamShakeScript.Shake(ShakeMultiplier);

        // The hit-stop is skipped during slow motion because Sleep would freeze time and then not
        // restore the slow-motion scale.
        if (!SlomoActive)
        {
            StartCoroutine(Sleep(0.012f));
        }
    }

    //Hit Stop
    public IEnumerator Sleep(float SecondsSlept)
    {

        // Timed with real time because Time.time stops advancing while timeScale is 0.
        float StartTime = Time.realtimeSinceStartup;

        Time.timeScale = 0f;
        while (Time.realtimeSinceStartup < StartTime + SecondsSlept)
        {
            yield return null;
        }
        // Normal speed returns only if nothing else owns the time scale. A pause or slow motion
        // that began during the 12 ms freeze keeps its own setting.
        if (!GameSupposedToBePaused && !SlomoActive)
        {
            Time.timeScale = NormalTimeScale;
        }
    }




    /// <summary>
    /// Runs one real second at full speed with gravity turned off, then restores gravity and
    /// freezes time. The ++ adds that one second to the start time.
    /// </summary>
    public IEnumerator StartWithTimeScale1()    {
        float StartTime = Time.realtimeSinceStartup;

        Time.timeScale = 1f;
        StartTime++;

        Vector2 OriginalGravity = Physics2D.gravity;
        Physics2D.gravity = Vector2.zero;

        // The scale is set again every frame so that other code changing it during this second
        // does not shorten the run.
        while (Time.realtimeSinceStartup < StartTime)
        {
            Time.timeScale = 1f;
            yield return null;
        }

        Physics2D.gravity = OriginalGravity;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Lowers the volume by speed each frame. A volume of 1 with the default 0.1 takes about ten
    /// frames, and the last line sets exactly 0 whatever step was overshot.
    /// </summary>
    public IEnumerator SoundFadeOut(AudioSource soundSource, float speed = 0.1f)    {

        float StartVolume = soundSource.volume;
        while (StartVolume > 0)
        {
            soundSource.volume = StartVolume;

            yield return null;
            StartVolume -= speed;
        }

        soundSource.volume = 0;
    }

    /// <summary>
    /// Raises the volume from 0 by speed each frame, then sets the exact target so step rounding
    /// does not leave it short or over.
    /// </summary>
    public IEnumerator SoundFadeIn(AudioSource soundSource, float targetVolume, float speed = 0.1f)    {
        float StartVolume = 0;
        while (StartVolume <= targetVolume)
        {
            soundSource.volume = StartVolume;

            yield return null;
            StartVolume += speed;
        }
        soundSource.volume = targetVolume;

    }

    public IEnumerator WaitAndEndLevel(float SecondsBeforeEnd)    {

        float StartTime = Time.time;
        // The first 0.5 s run at the current speed so the final blow is seen before slow motion
        // starts.
        while (Time.time < StartTime + 0.5f)
        {

            yield return null;
        }

        StartTime = Time.time;

        // SlomoActivate does nothing if slow motion is already on, so the 0.2 scale applies only
        // when it was off.
        SlomoActivate(0.2f);

        // From here CheckIfMissionShouldEnd ignores further reports and LowerVolumeForAMoment
        // stops restoring the music.
        MissionEnded = true;
        MainMusic.volume = 0;

        CamMovementScript.StartEndOfLevelZoom(LatestCharacterToZoomToInTheEnd);




        if (GameMode == "vs")
        {
            if (MusicOn)
            {
                MainMusic.volume = 0;

                // In a duel against the computer (the Vs1p flag), a purple win plays the failure
                // sound; every other duel ending plays the victory sound.
                if (PlayerPrefsX.GetBool("Vs1p") && PurpleWInsGame)
                {
                    MissionFailedSound.Play();
                }
                else
                {
                    VictorySound.Play();
                }

                
            }
            string everyPlayLevel = "- Duel";
            Everyplay.SetMetadata("level", everyPlayLevel);
        }
        else if (VictoryConditionsMet)
        {
            if (MusicOn)
            {
                VictorySound.Play();
            }

            // On a campaign win every remaining Enemy-tagged object is killed with a random force
            // between 500 and 2000.
            foreach (GameObject go in GameObject.FindGameObjectsWithTag ("Enemy"))
            {

                Enemy EnemyScript = go.GetComponent<Enemy>();
                EnemyScript.InstantDeath(Random.Range (500f, 2000f));
            }

            PlayerPrefs.SetInt("TotalVictories", PlayerPrefs.GetInt("TotalVictories") + 1);

            string everyPlayLevel = "- Campaign - Level " + (CurrentLevelIndex + 1);
            Everyplay.SetMetadata("level", everyPlayLevel);
        }
        else
        {
            if (MusicOn)
            {
                MissionFailedSound.Play();
            }

            

            PlayerPrefs.SetInt("TotalDefeats", PlayerPrefs.GetInt("TotalDefeats") + 1);

            string everyPlayLevel = "- Campaign - Level " + (CurrentLevelIndex + 1);
            Everyplay.SetMetadata("level", everyPlayLevel);

        }


        // Multiplying by timeScale turns the delay into real seconds: at 0.2 slow motion, 3 × 0.2
        // = 0.6 game seconds last about 3 real seconds.
        while (Time.time < StartTime + SecondsBeforeEnd * Time.timeScale)
        {

            // A pause sets the scale to 0 and Time.time then stops, so the loop exits instead of
            // waiting for ever; the result screen then opens straight away.
            if (Time.timeScale == 0)
            {
                break;
            }
            yield return null;
        }

        // Weapon sounds are silenced before the result screen; entries destroyed since setup are
        // skipped.
        for (int i = 0; i < WeaponAudioControllerArray.Length; i++)
        {
            if (WeaponAudioControllerArray[i] != null)
            {
                WeaponAudioControllerArray[i].SetSoundFXVolume(0);
            }
        }

        // In versus only a decided match reaches this point, so one of the two win flags is set;
        // the campaign shows victory or defeat.
        if (GameMode == "vs")
        {
            if (GreenWinsGame)
            {
                MainMusic.volume = 0;
                InGameMenuScript.TriggerGreenWinsScreen();
            }
            else if (PurpleWInsGame)
            {
                MainMusic.volume = 0;
                InGameMenuScript.TriggerPurpleWinsScreen();
            }
        }
        else if (VictoryConditionsMet)
        {
            InGameMenuScript.TriggerVictoryScreen();
            ScoreUI.SUI.UnloadStarsAtLevelEnd();
        }
        else if (MissionFailed)
        {
            InGameMenuScript.TriggerDefeatScreen();
        }



    }



    public IEnumerator WaitAndStartNextRound(float SecondsBeforeEnd)    {


        // Unlike the level end, the zoom and round-winner banner start at once, before the 0.5 s
        // delay.
        CamMovementScript.StartEndOfLevelZoom(LatestCharacterToZoomToInTheEnd);

        if (GreenWinsRound)
        {
            InGameMenuScript.ShowRoundWonByGreen();
        }
        else if (PurpleWinsRound)
        {
            InGameMenuScript.ShowRoundWonByPurple();
        }


        float StartTime = Time.time;
        while (Time.time < StartTime + 0.5f)
        {
            yield return null;
        }

        StartTime = Time.time;

        SlomoActivate(0.2f);

        MissionEnded = true;

        // SecondsBeforeEnd is in game time; with slow motion at 0.2, the 0.2 passed by
        // CheckIfMissionShouldEnd lasts about one real second.
        while (Time.time < StartTime + SecondsBeforeEnd)
        {
            yield return null;
        }

        
        // A new arena is chosen and saved before the reload, so the next round's SetStartVars
        // reads it.
        RandomizeLevel();
        StartNextRound();



    }


    public void SetGameSupposedToBePaused(bool Paused)
    {
        GameSupposedToBePaused = Paused;
    }

    public bool GetGameSupposedToBePaused()
    {
        return GameSupposedToBePaused;
    }

    public float GetSoundFXVolume()
    {
        return SoundFXVolume;
    }

    /// <summary>
    /// Takes no value: it reapplies the stored effect volume to every audio source found at scene
    /// start.
    /// </summary>
    public void SetSoundFXVolume()
    {
        SetAllSoundFXVolumes();
    }

    public float GetMusicVolume()
    {
        return MusicVolume;
    }

   

    public void SetMusicVolume(float newVol)
    {
        MusicVolume = newVol;
    }


    public int GetCurrentLevelIndex()
    {
        return CurrentLevelIndex;
    }

    public int GetCurrentLevelMinusOne()
    {
        // Returns the stored level number minus one, e.g. level 5 gives 4.
        return CurrentLevel - 1;
    }

    public int GetCurrentMission()
    {
        return CurrentMission;
    }

    public int GetMissionType()
    {
        return MissionType;
    }

    void SetColorTheme()
    {
        // Gives sprites named exactly Cloud or Mountain a warm tint and keeps each one's own
        // alpha.
        GlobalSpriteArray = (tk2dSprite[])FindObjectsOfType (typeof(tk2dSprite));

        SpriteMeshesArray = new Mesh[GlobalSpriteArray.Length];

        for (int i = 0; i < GlobalSpriteArray.Length; i++)
        {
            if (GlobalSpriteArray[i].gameObject.name == "Cloud" || GlobalSpriteArray[i].gameObject.name == "Mountain")
            {
                GlobalSpriteArray[i].color = new Color (1.0f, 0.8f, 0.6f, GlobalSpriteArray[i].color.a);
            }
        }
    }

    

    public void LowerMusicVolumeForMenu(bool LowVolumeOn)
    {
        // After the mission ends the menu leaves the music as the end sequence set it, usually
        // silent.
        if (MusicOn && !MissionEnded)
        {
            if (LowVolumeOn)
            {

                MusicPlayerScript.SetMusicVolume(0.6f);
            }
            else
            {
                MusicPlayerScript.SetMusicVolume(1.0f);
            }
        }
    }

    public bool GetLowPerformanceSettingsOn()
    {
        return LowPerformanceSettingsOn;
    }

    #endregion *** Set Get game variables   ***

    #region *** Level Setup functions ***

    private void SetStartVars()
    {
        // Random.Range(0,4) with ints yields 0, 1, 2 or 3.
        RandomizedWeaponIndex = Random.Range(0,4);

        // Resets the physics step here because SlomoActivate may have shrunk it before the reload.
        Time.fixedDeltaTime = StartingFixedDeltaTime;

        RealTimeGameContinued = Time.realtimeSinceStartup;


        WeaponAudioControllerArray = (WeaponAudioController[])FindObjectsOfType(typeof(WeaponAudioController));


        // These arrays are captured once, so sources created after this point are not affected by
        // the volume loops.
        AllUISoundItems = Resources.FindObjectsOfTypeAll(typeof(tk2dUISoundItem)) as tk2dUISoundItem[];

        AllAudioSourcesAnywhere = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];


        // The music player is found by tag and reset on every scene load; it throws if no object
        // has the MusicPlayer tag.
        MusicPlayerScript = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        MusicPlayerScript.SetUpOnRestart();


        // If a key is missing the flag keeps its default of false, which means both music and
        // effects are treated as off.
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            MusicOn = PlayerPrefsX.GetBool("MusicOn");
        }

        if (PlayerPrefs.HasKey("SoundFXOn"))
        {
            SoundFXOn = PlayerPrefsX.GetBool("SoundFXOn");
        }

        if (!SoundFXOn)
        {
            TurnOffSoundFX();

            if (MusicOn)
            {
                MainMusic.volume = 1;
            }
            
        }
        else
        {
            for (int i = 0; i < AllUISoundItems.Length; i++)
            {
                if (AllUISoundItems[i] != null)
                {
                    AllUISoundItems[i].enabled = true;
                }

            }
        }


        // The in-game menu starts disabled; other scripts turn it on later through
        // SetInGameMenuDisabled.
        InGameMenuDisabled = true;

        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        CurrentMission = PlayerPrefs.GetInt("CurrentMission");
        MissionType = PlayerPrefs.GetInt("MissionType");
        CurrentLevelIndex = PlayerPrefs.GetInt("CurrentLevelIndex");



        // The versus keys are created at 0 on first run so the score checks in
        // CheckIfMissionShouldEnd always find a value.
        if (!PlayerPrefs.HasKey("VSScoreP1"))
        {
            PlayerPrefs.SetInt("VSScoreP1", 0);
        }

        if (!PlayerPrefs.HasKey("VSScoreP2"))
        {
            PlayerPrefs.SetInt("VSScoreP2", 0);
        }

        if (!PlayerPrefs.HasKey("VSRoundsPlayed"))
        {
            PlayerPrefs.SetInt("VSRoundsPlayed", 0);
        }


        // Both scores at 0 means a new match, so last match's comeback flags are cleared before
        // they are loaded below.
        if (PlayerPrefs.GetInt("VSScoreP1") == 0 && PlayerPrefs.GetInt("VSScoreP2") == 0)
        {
            PlayerPrefsX.SetBool("VSPlayerOneAlmostLostWithZeroPoints", false);
            PlayerPrefsX.SetBool("VSPlayerTwoAlmostLostWithZeroPoints", false);
        }

        VSPlayerOneAlmostLostWithZeroPoints = PlayerPrefsX.GetBool("VSPlayerOneAlmostLostWithZeroPoints");
        VSPlayerTwoAlmostLostWithZeroPoints = PlayerPrefsX.GetBool("VSPlayerTwoAlmostLostWithZeroPoints");


        // A missing key means two-button controls, and that default is saved at once.
        if (PlayerPrefs.HasKey("UsingTwoButtonControls"))
        {
            UsingTwoButtonControls = PlayerPrefsX.GetBool("UsingTwoButtonControls");
        }
        else
        {
            UsingTwoButtonControls = true;
            PlayerPrefsX.SetBool("UsingTwoButtonControls", true);
        }


        // Levels from index 30 onward have fireballs turned on.
        if (CurrentLevelIndex > 29)
        {
            FireBallsActivated = true;
        }





        // Collision settings made by IgnoreLayerCollision are global and stay in force across
        // scene loads, so each is set again here on every load.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("PinkKnight"));
        
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero2Weapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero2"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("EnemyWeapon"));
        
        Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer ("EnemyWeapon"), LayerMask.NameToLayer ("EnemyWeapon"));


        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Ground"), LayerMask.NameToLayer("Ground"));




        // The mode string is read from PlayerPrefs. In 1p the absent second player counts as ready
        // so start checks that need both players can pass.
        GameMode = PlayerPrefs.GetString("GameMode");
        if (GameMode == "1p")
        {
            P2Ready = true;
        }
        else if (GameMode == "2p")
        {
            // Co-op turns off hero-on-hero contact and friendly weapon hits between the two
            // players.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2Weapon"));
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("HeroWeapon"));
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"));
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2Weapon"), LayerMask.NameToLayer("HeroWeapon"));
        }
        else if (GameMode == "vs")
        {

            

            // Versus options are stored as ints: 0 means off and any other value means on.
            if (PlayerPrefs.GetInt("RandomizeWeapons") == 0)
            {
                DuelingWeaponsRandomized = false;
            }
            else
            {
                DuelingWeaponsRandomized = true;
            }

            if (PlayerPrefs.GetInt("CollectableLootOn") == 0)
            {
                LaunchersEnabled = false;
            }
            else
            {
                LaunchersEnabled = true;
            }

            if (PlayerPrefs.GetInt("OneHeadShotKillsOn") == 0)
            {
                OneHeadShotKillsActive = false;
            }
            else
            {
                OneHeadShotKillsActive = true;
            }


            PointsNeededToWin = PlayerPrefs.GetInt("PointsNeededToWin");



            // Passing false turns these pairs back on, which undoes any co-op setting still in
            // force from an earlier scene so the duelists can hit each other.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2Weapon"), false);
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("HeroWeapon"), false);
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"), false);
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2Weapon"), LayerMask.NameToLayer("HeroWeapon"), false);

            // The arena for the next round is chosen now, at setup, and stored for the following
            // load.
            RandomizeLevel();
        }

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Collectables"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Breakable"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Enemy"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("EnemyWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero2Weapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero2"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("PinkKnight"));





        // VSUI is looked up by name on every load; Find returns null if no object has that name.
        VSUIScript = GameObject.Find("VSUI").GetComponent<VSUI>();


        Time.timeScale = NormalTimeScale;


        // Starts an Everyplay gameplay recording only where supported and not already recording;
        // StartNextMission and RestartCurrentLevel stop it.
        if (Everyplay.IsSupported ())
        {
            if (!Everyplay.IsRecording())
            {
                Everyplay.StartRecording ();
            }
        }

    }

    #endregion *** Level Setup functions ***

    public int GetRandomizedWeaponIndex()
    {
        return RandomizedWeaponIndex;
    }

    /// <summary>
    /// Every audio source found at start, music sources included, gets SoundFXVolume; then the two
    /// end-of-level sounds are set back to full while music is on.
    /// </summary>
    void SetAllSoundFXVolumes()
    {
        for (int i = 0; i < AllAudioSourcesAnywhere.Length; i++)
        {
            if (AllAudioSourcesAnywhere[i] != null)
            {
                AllAudioSourcesAnywhere[i].volume = SoundFXVolume;
            }

        }

        if (MusicOn)
        {
            VictorySound.volume = 1;
            MissionFailedSound.volume = 1;
        }
    }

    public bool GetUsingTwoButtonControls()
    {
        return UsingTwoButtonControls;
    }

    /// <summary>
    /// Disables UI click sounds and mutes every captured audio source, then keeps the victory and
    /// failure sounds audible when music is on.
    /// </summary>
    void TurnOffSoundFX()
    {

        for (int i = 0; i < AllUISoundItems.Length; i++)
        {
            if (AllUISoundItems[i] != null)
            {
                AllUISoundItems[i].enabled = false;
            }
            
        }

        for (int i = 0; i < AllAudioSourcesAnywhere.Length; i++)
        {
            if (AllAudioSourcesAnywhere[i] != null)
            {
                AllAudioSourcesAnywhere[i].volume = 0f;
            }
            
        }

        if (MusicOn)
        {
            VictorySound.volume = 1;
            MissionFailedSound.volume = 1;
        }

    }

    
    /// <summary>
    /// Toggles pause. Resuming returns to the slow-motion scale and physics step if slow motion was
    /// active. After the mission ends this always takes the pause branch, so the game cannot be
    /// resumed from here.
    /// </summary>
    public void PauseGame()
    {
        if (GameSupposedToBePaused && !MissionEnded)
        {
            if (SlomoActive)
            {
                Time.timeScale = SlomoAmount;
                Time.fixedDeltaTime = SlomoAmount * 0.01f;
            }
            else
            {
                Time.timeScale = NormalTimeScale;
            }

            GameSupposedToBePaused = false;

        }
        else
        {
            Time.timeScale = 0;

            GameSupposedToBePaused = true;

        }

        
    }
    

    /// <summary>
    /// Sets up collision rules for the given mode. Only versus passes false, re-enabling contact
    /// between the two hero layers.
    /// </summary>
    public void SetGameMode(string GameModeString)
    {
        GameMode = GameModeString;

        if (GameMode == "1p")
        {
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));
        }
        else if (GameMode == "2p")
        {

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"));
        }
        else if (GameMode == "vs")
        {
            
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"), false);
        }
    }

    public string GetGameMode()
    {
        return GameMode;
    }

    public void StartNextMission()
    {

        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
        
        // Advances to the next entry unless this is the last level; at the last one the same level
        // is saved and replayed.
        if (CurrentLevelIndex < LevelArraysInfo.LAI.GetLevelsIndexOrder().Length - 1)
        {
            
            CurrentLevelIndex++;

            PlayerPrefs.SetInt("CurrentLevelIndex", CurrentLevelIndex);
            PlayerPrefs.SetInt("CurrentLevel", LevelArraysInfo.LAI.GetLevelByIndex(CurrentLevelIndex));
            PlayerPrefs.SetInt("CurrentMission", LevelArraysInfo.LAI.GetMissionByIndex(CurrentLevelIndex));
            PlayerPrefs.SetInt("MissionType", LevelArraysInfo.LAI.GetMissionTypeByIndex(CurrentLevelIndex));

        }

        // Stats are saved before the reload because fields such as KillsDuringLevel start over in
        // the new scene.
        SavePlayerPrefsVars();

        RestartCurrentLevel();
    }

    public void StartNextRound()
    {
        // The scale is reset first because the round ended in slow motion and timeScale is not
        // reset by a scene load.
        Time.timeScale = NormalTimeScale;

        Application.LoadLevel (Application.loadedLevel);
    }

    

    public void RestartCurrentLevel()
    {

        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }


        Time.timeScale = NormalTimeScale;

        // Restarting a duel resets both scores and picks a new arena, which starts a fresh match.
        if (GameMode == "vs")
        {
            PlayerPrefs.SetInt("VSScoreP1", 0);

            PlayerPrefs.SetInt("VSScoreP2", 0);

            RandomizeLevel();
        }

        
        // Ad odds: 66 by default, 33 in versus, 100 after a win. A failure within 50 s gives 0,
        // over 50 s gives 10 and over 100 s gives 33.
        float ShowAdPercentage = 66;

        if (GameMode == "vs")
        {
            ShowAdPercentage = 33;
        }
        else if (MissionFailed)
        {
            if (Time.timeSinceLevelLoad > 100)
            {
                ShowAdPercentage = 33;

            }
            else if (Time.timeSinceLevelLoad > 50)
            {
                ShowAdPercentage = 10;

            }
            else
            {
                ShowAdPercentage = 0;
            }
        }
        
        else if (VictoryConditionsMet)
        {
            ShowAdPercentage = 100;
        }




        // With 0 no roll is below the odds, so no ad shows. When an ad is shown this method does
        // not reload the scene; the current scene name is passed to the ad call instead.
        if (Random.Range(0f, 100f) < ShowAdPercentage)
        {
            AdsByUnity.ABU.ShowAd(Application.loadedLevelName);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel);
        }

        

    }

    public void SlomoActivate (float AmountRelativeToOne)
    {
        // Only the first call counts; while slow motion is on, later calls keep the existing
        // speed. At 0.2 the physics step becomes 0.002 s.
        if (!SlomoActive)
        {
            Time.timeScale = AmountRelativeToOne;
            Time.fixedDeltaTime = AmountRelativeToOne * 0.01f;
            SlomoActive = true;
            SlomoAmount = AmountRelativeToOne;
        }
    }

    public void SlomoDeactivate ()
    {
        if (SlomoActive)
        {
            // Restores normal speed and the starting physics step, and does nothing if slow motion
            // was not on.
            Time.timeScale = NormalTimeScale;

            Time.fixedDeltaTime = StartingFixedDeltaTime;

            SlomoActive = false;
        }
    }

    #endregion Functions
}
