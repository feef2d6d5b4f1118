/*
 * Runs a main-menu scene. Awake reads saved progress from the static Level store, fills the
 * labels, resets the game-selection state and opens the rate panel on every fourth launch. Panels
 * are addressed by integer ids: SetPanel shows one panel and then CloseOthers hides every other
 * active panel, while Back and the Escape key map each id to its parent panel. Starting a game
 * fades a transition widget to opaque and the audio to silence, then loads the gameplay scene.
 * RefreshCoins updates the counters and the gift entries from stored flags and from the time since
 * the last rewarded video.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns null until this component has awoken; if a second
    /// menu awakes, it replaces the first.
    /// </summary>
    private static MainMenu _instnace;
    public static MainMenu Instance { get { return _instnace; } }

    /// <summary>
    /// Id of the shown panel: 0 main, 1 about, 2 settings, 3 mode, 5 level, 6 free ride, 7 rate, 8
    /// multiplayer, 10 stats, 11 get money, 12 lobby, 13 invite, 14 before quit, 15 gift box, 16
    /// cloud.
    /// </summary>
    private int currentPanel;
    private int lastPanel;

    public CustomPanel Panel_Main;
    public CustomPanel Panel_About;
    public CustomPanel Panel_Settings;
    public CustomPanel Panel_Mode;
    public CustomPanel Panel_Level;
    public CustomPanel Panel_FreeRide;
    public CustomPanel Panel_Rate;
    public CustomPanel Panel_Multiplayer;
    public CustomPanel Panel_Stats;
    public CustomPanel Panel_GetMoney;
    public CustomPanel Panel_Multiplayer_Lobby;
    public CustomPanel Panel_Invite_Friend;
    public CustomPanel Panel_BeforeQuit;
    public CustomPanel Panel_GiftBox;
    public CustomPanel Panel_Cloud;

    public Options options;
    public ModeChooser modechooser;

    public GameObject btn_startgame;
    public GameObject container_notenough_coins;

    public UILabel val_selected_level;

    public MainMenu_GPGS multiplayer_gpgs;

    public UITexture background_texture;

    public UILabel unlock_level_needed;

    public GameObject Gamepad_Connected;
    /// <summary>
    /// Static, so other scripts can read whether Awake found any joystick names.
    /// </summary>
    public static bool controller_connected;

    private float last_update_logingpg;
    private bool login_gpg;

    public GameObject dust_particles_ui;

    public GameObject btn_giftbox;
    public Animation anim_giftbox;
    private float last_update_giftbox;

    public GameObject gift_like;
    public GameObject gift_subscribe;
    public GameObject gift_followgoogle;
    public GameObject gift_instagram;
    public GameObject gift_rewarded;

    public UITexture transition;
    public TweenAlpha transition_tween;
    /// <summary>
    /// Set in Awake and used once by LateUpdate, which then starts the fade from black and clears
    /// the flag.
    /// </summary>
    bool fade_to_transparent = false;
    bool fade_to_black = false;

    /// <summary>
    /// Together with last_update, this arms the double-press of Escape that opens the quit panel.
    /// </summary>
    bool clicked_once = false;
    float last_update;

    public Hanging hanging;

    public GameObject[] modes;

    public LevelButton[] mode0_level_buttons;
    public LevelButton[] mode1_level_buttons;
    public LevelButton[] mode2_level_buttons;
    public LevelButton[] mode3_level_buttons;
    public LevelButton[] mode4_level_buttons;
    public LevelButton[] mode5_level_buttons;
    public LevelButton[] mode6_level_buttons;
    public LevelButton[] mode7_level_buttons;
    public LevelButton[] mode8_level_buttons;

    public UILabel val_xp;
    public UILabel val_coins;
    public UILabel progress_curr_level;
    public UILabel progress_minsplayed;
    public UILabel progress_distance;
    public UIProgressBar progress_slider;

    public UILabel price_coins0;
    public UILabel price_coins1;
    public UILabel price_coins2;
    public UILabel price_coins3;
    public UILabel price_coins4;
    public UILabel price_ads;
    public string price_hypercar;

    public UITexture profile_pic;
    public UILabel first_name;
    public UILabel last_name;
    public GameObject btn_loginfb;
    public GameObject fb_container;

    /// <summary>
    /// Static flag checked by shareDialogSucceededEvent, which clears it so that each press is
    /// rewarded at most once.
    /// </summary>
    public static bool invite_pressed = false;

    public Color selected_color;

    public AchievementsWrapper ach_wrapper;
    void Awake()
    {
        Application.targetFrameRate = 60;
        // Store the instance before the other steps, since SetPanel can run from inside Awake.
        _instnace = this;
        
        // A stored first-time value of 0 means defaults have not yet been written;
        // SetFirstTimeThings sets it to 1, so this branch runs only once.
        if (Level.GetFirstTime() == 0)
        {
            SetFirstTimeThings();
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // With no joystick names, the NGUI selection is cleared so no widget keeps a gamepad-style
        // highlight.
        if (Input.GetJoystickNames().Length > 0)
        {
            Gamepad_Connected.SetActive(true);
            controller_connected = true;
        }
        else
        {
            UICamera.selectedObject = null;
            controller_connected = false;
        }

        transition.gameObject.SetActive(true);
        fade_to_transparent = true;

        // The custom format "#,###" turns zero into an empty string, so zero is written as "0"
        // explicitly. For example, 12345 becomes "12,345" under a comma group separator.
        if (Level.GetGold() == 0)
        {
            val_coins.text = "0";
        }
        else
        {
            val_coins.text = Level.GetGold().ToString("#,###");
        }

        if (Level.GetTotalXP() == 0)
        {
            val_xp.text = "0";
        }
        else
        {
            val_xp.text = Level.GetTotalXP().ToString("#,###");
        }

        // The stored total is divided by 60 to get minutes. With "##.0", 90 gives "1.5" and 30
        // gives ".5", because optional digits before the point are dropped.
        if (Level.GetTotalTime() != 0)
        {
            progress_minsplayed.text = ((float)Level.GetTotalTime() / 60).ToString("##.0") + " MIN";
        }
        else
        {
            progress_minsplayed.text = "0 MIN";
        }

        // "n0" adds group separators and no decimals, and unlike "#,###" it prints 0 as "0".
        progress_distance.text = Level.GetTotalDistance().ToString("n0") + " KM";
        progress_curr_level.text = Level.GetLevel().ToString();

        // Each level spans 10000 XP. For example, level 3 with 23500 total XP gives 23500 - 20000
        // = 3500, so the slider is at 0.35. The float variable makes the division fractional.
        float xp_to_compare = Level.GetTotalXP() - (10000 * (Level.GetLevel() - 1));
        progress_slider.value = xp_to_compare / 10000;


        // Restores normal time and full, unpaused audio. StartGame and Continue leave the listener
        // volume at 0 before they load a scene.
        Time.timeScale = 1.0f;

        AudioListener.volume = 1;
        AudioListener.pause = false;

        // Clears any multiplayer, map, level and mode choice, so each menu visit begins from a
        // neutral selection.
        Level.multiplayer = 0;
        Level.map = 0;
        Level.map_level = 0;
        Level.SetGameMode(0);

        Level.SetPurchasedMode(0, 1);

        // For each of the first 15 groups, sets entry 0 to 1 only where it is still 0, so values
        // already stored are left unchanged.
        for (int i = 0; i < 15; i++)
        {
            if (Level.GetLevelInfo(i, 0) == 0)
            {
                Level.SetLevelInfo(i, 0, 1);
                
            }
        }

        // Marking the main panel active lets CloseOthers find and hide it when another panel
        // opens.
        Panel_Main.is_active = true;

        Level.SetPlayTimes(Level.GetPlayTimes() + 1);

        // The counter is incremented first, so the rate panel (id 7) opens on launches 4, 8, 12
        // and so on, until the rated flag is non-zero.
        if ((Level.GetPlayTimes() % 4) == 0 && Level.GetPlayTimes() > 0)
        {
            if (Level.GetGameRated() == 0)
            {
                SetPanel(7);
            }
        }

        // Devices with a range below 2 lose the dust effect for the whole menu. SetPanel toggles
        // it only when the range is exactly 2.
        if (Level.GetDeviceRange() < 2)
        {
            dust_particles_ui.SetActive(false);
        }
    }

    void Start()
    {
        last_update_logingpg = Time.time;
        login_gpg = true;

        // The start button stays hidden from the first frame.
        btn_startgame.SetActive(false);

        RefreshCoins();

    }

    void OnEnable()
    {
     
    }

    void OnDisable()
    {
       
    }

    void Update()
    {
       
        // On the main panel, a first Escape only arms the check. A second press within 2 seconds
        // opens the quit panel (id 14), and a later press re-arms. For example, presses at 10.0 s
        // and 11.5 s open it, but a press at 13.0 s only restarts the window. On any other panel,
        // Escape acts as Back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentPanel == 0)
            {
                if (!clicked_once)
                {
                    clicked_once = true;
                    last_update = Time.time;
                }
                else
                {
                    if (Time.time < last_update + 2)
                    {
                        SetPanel(14);
                    }
                    else
                    {
                        clicked_once = true;
                        last_update = Time.time;
                    }
                }
            }
            else
            {
                Back();
            }

        }
    }

    /// <summary>
    /// The level and free-ride panels (5, 6) return to the mode panel (3). The mode panel returns
    /// to multiplayer (8) while Level.multiplayer is 1, and to main otherwise. The lobby (12) also
    /// returns to multiplayer. Every other id goes to main. Each path into panel 8 clears the
    /// multiplayer player list.
    /// </summary>
    public void Back()
    {
        if (currentPanel == 5)
        {
            SetPanel(3);
        }
        else if (currentPanel == 6)
        {
            SetPanel(3);
        }
        else if (currentPanel == 3)
        {
            if (Level.multiplayer == 1)
            {
                SetPanel(8);
                multiplayer_gpgs.ClearPlayersList();
            }
            else
            {
                SetPanel(0);
            }
        }
        else if (currentPanel == 12)
        {
            multiplayer_gpgs.ClearPlayersList();
            SetPanel(8);
        }
        else
        {
            SetPanel(0);
        }
    }

    /// <summary>
    /// The new panel is shown before the others are hidden. An id with no branch, such as 4 or 9,
    /// shows nothing but still hides every open panel.
    /// </summary>
    public void SetPanel(int p)
    {
        lastPanel = currentPanel;
        currentPanel = p;

        if (p == 0)
        {
            Panel_Main.Show(true);
        }
        else if (p == 1)
        {
            Panel_About.Show(true);
        }
        else if (p == 2)
        {
            Panel_Settings.Show(true);
        }
        else if (p == 3)
        {
            Panel_Mode.Show(true);
            // The background fades out over 0.5 s while the mode panel is open; CloseOthers fades
            // it back in when that panel is hidden.
            StartCoroutine(FadeOuter(background_texture, 0.5f));

            // On range-2 devices the dust is turned off for the mode panel and turned back on
            // below for any other id.
            if (Level.GetDeviceRange() == 2)
            {
                dust_particles_ui.SetActive(false);
            }
        }
        else if (p == 5)
        {
            Panel_Level.Show(true);
        }
        else if (p == 6)
        {
            Panel_FreeRide.Show(true);
        }
        else if (p == 7)
        {
            Panel_Rate.Show(true);
        }
        else if (p == 8)
        {
            Panel_Multiplayer.Show(true);
        }
        else if (p == 10)
        {
            Panel_Stats.Show(true);
        }
        else if (p == 11)
        {
            Panel_GetMoney.Show(true);
        }
        else if (p == 12)
        {
            Panel_Multiplayer_Lobby.Show(true);
        }
        else if (p == 13)
        {
            Panel_Invite_Friend.Show(true);
        }
        else if (p == 14)
        {
            Panel_BeforeQuit.Show(true);
        }
        else if (p == 15)
        {
            Panel_GiftBox.Show(true);
        }
        else if (p == 16)
        {
            Panel_Cloud.Show(true);
        }

        if (p != 3)
        {
            if (Level.GetDeviceRange() == 2)
            {
                dust_particles_ui.SetActive(true);
            }
        }
        CloseOthers(currentPanel);
    }

    /// <summary>
    /// Relies on each panel's is_active flag, so only panels marked active get Hide and the
    /// background fade is started only when the mode panel was really open.
    /// </summary>
    public void CloseOthers(int p)
    {
        if (p != 0)
        {
            if (Panel_Main.is_active)
            {
                Panel_Main.Hide(true);
            }
        }

        if (p != 1)
        {
            if (Panel_About.is_active)
            {
                Panel_About.Hide(true);
            }
        }

        if (p != 2)
        {
            if (Panel_Settings.is_active)
            {
                Panel_Settings.Hide(true);
            }
        }

        if (p != 3)
        {
            if (Panel_Mode.is_active)
            {
                Panel_Mode.Hide(true);
                StartCoroutine(FadeIn(background_texture, 0.5f, false));
            }
        }

        if (p != 5)
        {
            if (Panel_Level.is_active)
            {
                Panel_Level.Hide(true);
            }
        }

        if (p != 6)
        {
            if (Panel_FreeRide.is_active)
            {
                Panel_FreeRide.Hide(true);
            }
        }

        if (p != 7)
        {
            if (Panel_Rate.is_active)
            {
                Panel_Rate.Hide(true);
            }
        }

        if (p != 8)
        {
            if (Panel_Multiplayer.is_active)
            {
                Panel_Multiplayer.Hide(true);
            }
        }

        if (p != 10)
        {
            if (Panel_Stats.is_active)
            {
                Panel_Stats.Hide(true);
            }
        }

        if (p != 11)
        {
            if (Panel_GetMoney.is_active)
            {
                Panel_GetMoney.Hide(true);
            }
        }

        if (p != 12)
        {
            if (Panel_Multiplayer_Lobby.is_active)
            {
                Panel_Multiplayer_Lobby.Hide(true);
            }
        }

        if (p != 13)
        {
            if (Panel_Invite_Friend.is_active)
            {
                Panel_Invite_Friend.Hide(true);
            }
        }

        if (p != 14)
        {
            if (Panel_BeforeQuit.is_active)
            {
                Panel_BeforeQuit.Hide(true);
            }
        }

        if (p != 15)
        {
            if (Panel_GiftBox.is_active)
            {
                Panel_GiftBox.Hide(true);
            }
        }

        if (p != 16)
        {
            if (Panel_Cloud.is_active)
            {
                Panel_Cloud.Hide(true);
            }
        }
    }

    /// <summary>
    /// Returns a remainder in 0..m-1 even for negative x. For example, mod(-1, 5) = (-1 + 5) % 5 =
    /// 4. m must not be 0.
    /// </summary>
    int mod(int x, int m)
    {
        return (x % m + m) % m;
    }

    /// <summary>
    /// Adds 10 gold and rewrites the label with the same grouping format used elsewhere.
    /// </summary>
    public void AddCoins()
    {
        Level.SetGold(Level.GetGold() + 10);
        val_coins.text = Level.GetGold().ToString("#,###");
    }

    public void RefreshCoins()
    {
        if (Level.GetGold() == 0)
        {
            val_coins.text = "0";
        }
        else
        {
            val_coins.text = Level.GetGold().ToString("#,###");
        }

        if (Level.GetTotalXP() == 0)
        {
            val_xp.text = "0";
        }
        else
        {
            val_xp.text = Level.GetTotalXP().ToString("#,###");
        }

        // Seconds since the Unix epoch in UTC, cut to int, so it can be compared with the stored
        // time of the last rewarded video.
        int now_t = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

        double dif = now_t - Level.GetLastTimeRewardedVideo();

        // Each social gift entry stays visible until its stored flag equals 1.
        if (Level.GetFbLiked() == 1)
        {
            gift_like.SetActive(false);
        }
        else
        {
            gift_like.SetActive(true);
        }

        if (Level.GetYoutubeSubscribed() == 1)
        {
            gift_subscribe.SetActive(false);
        }
        else
        {
            gift_subscribe.SetActive(true);
        }

        if (Level.GetGoogleFollowed() == 1)
        {
            gift_followgoogle.SetActive(false);
        }
        else
        {
            gift_followgoogle.SetActive(true);
        }

        if (Level.GetInstaFollowed() == 1)
        {
            gift_instagram.SetActive(false);
        }
        else
        {
            gift_instagram.SetActive(true);
        }

        // 21600 seconds is 6 hours: the rewarded-video gift is hidden until that long has passed
        // since the last one. For example, 7000 seconds ago keeps it hidden.
        if (dif < 21600)
        {
            gift_rewarded.SetActive(false);
        }
        else
        {
            gift_rewarded.SetActive(true);
        }

        // The gift-box button is hidden only when all four social flags are 1 and the video
        // cooldown is still running. This method never shows it again.
        if (Level.GetFbLiked() == 1)
        {
            if (Level.GetYoutubeSubscribed() == 1 && Level.GetGoogleFollowed() == 1 && Level.GetInstaFollowed() == 1 && dif < 21600)
            {
                btn_giftbox.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same steps as StartGame in a different order. Level.loadGame is set while the 1 s fade runs,
    /// and the 0.8 s volume fade ends before FadeIn loads the scene.
    /// </summary>
    public void Continue()
    {
        transition.gameObject.SetActive(true);
        StartCoroutine(FadeIn(transition, 1.0f, true));
        Level.loadGame = 1;
        StartCoroutine(VolumeFader(false, 0.8f)); 
    }

    public void StartGame()
    {
        transition.gameObject.SetActive(true);
        Level.loadGame = 1;
        StartCoroutine(FadeIn(transition, 1.0f, true));
        StartCoroutine(VolumeFader(false, 0.8f));
    }

    /// <summary>
    /// Configures the transition tween once: it waits 2 s, then goes from alpha 1 to 0 over 2.5 s,
    /// revealing the menu.
    /// </summary>
    void LateUpdate()
    {
        if (fade_to_transparent)
        {
            transition_tween.delay = 2.0f;
            transition_tween.duration = 2.5f;
            transition_tween.from = 1;
            transition_tween.to = 0;

            transition_tween.Play();
            fade_to_transparent = false;
        }

        if (Time.time - last_update_giftbox > 7.0f)
        {

        }
    }

    /// <summary>
    /// Raises alpha linearly from 0 to 1 using Time.deltaTime, so it makes no progress while
    /// timeScale is 0. The alpha is forced to exactly 1 at the end. With a duration of 0 or less,
    /// the loop is skipped. When load_level is true, the "LoadGameplay" scene loads only after the
    /// fade completes.
    /// </summary>
    public IEnumerator FadeIn(UIWidget w, float durationInSeconds, bool load_level)
    {

        float currentTime = 0;

        while (currentTime < durationInSeconds)
        {
            w.alpha = Mathf.Lerp(0f, 1f, (currentTime / durationInSeconds));
            currentTime += Time.deltaTime;
            yield return null;
        }
        w.alpha = 1.0f;
        if (load_level)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadGameplay");
        }
    }

    /// <summary>
    /// Starts from the widget's current alpha rather than 1, so interrupting a fade-in does not
    /// make the widget jump before it fades out.
    /// </summary>
    private IEnumerator FadeOuter(UIWidget w, float durationInSeconds)
    {
        float startA = w.alpha;
        float currentTime = 0;

        while (currentTime < durationInSeconds)
        {
            w.alpha = Mathf.Lerp(startA, 0, (currentTime / durationInSeconds));
            currentTime += Time.deltaTime;
            yield return null;
        }
        w.alpha = 0;
    }

    /// <summary>
    /// Writes the first-run flag and a default sensitivity of 0.75.
    /// </summary>
    private void SetFirstTimeThings()
    {
        Level.SetFirstTime(1);
        Level.SetSensitivity(0.75f);
    }

    /// <summary>
    /// Fading in goes from 0 to 1; fading out starts from the current listener volume. Both end on
    /// an exact 0 or 1 after durationInSeconds of scaled time.
    /// </summary>
    private IEnumerator VolumeFader(bool on, float durationInSeconds)
    {
            if (on)
            {
                float currentTime = 0;

                while (currentTime < durationInSeconds)
                {
                    AudioListener.volume = Mathf.Lerp(0f, 1.0f, (currentTime / durationInSeconds));
                    currentTime += Time.deltaTime;
                    yield return null;
                }

                AudioListener.volume = 1;
            }
            else
            {
                float startA = AudioListener.volume;
                float currentTime = 0;

                while (currentTime < durationInSeconds)
                {
                    AudioListener.volume = Mathf.Lerp(startA, 0.0f, (currentTime / durationInSeconds));
                    currentTime += Time.deltaTime;
                    yield return null;
                }

                AudioListener.volume = 0;
            }
    }

    /// <summary>
    /// Calls Unselect on every button in all nine mode arrays. Unlike RefreshLevels, entries are
    /// used without a null check.
    /// </summary>
    public void UnselectLevelButtons()
    {
        for (int i = 0; i < mode0_level_buttons.Length; i++)
        {
            mode0_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode1_level_buttons.Length; i++)
        {
            mode1_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode2_level_buttons.Length; i++)
        {
            mode2_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode3_level_buttons.Length; i++)
        {
            mode3_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode4_level_buttons.Length; i++)
        {
            mode4_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode5_level_buttons.Length; i++)
        {
            mode5_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode6_level_buttons.Length; i++)
        {
            mode6_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode7_level_buttons.Length; i++)
        {
            mode7_level_buttons[i].Unselect();
        }

        for (int i = 0; i < mode8_level_buttons.Length; i++)
        {
            mode8_level_buttons[i].Unselect();
        }
    }

    /// <summary>
    /// Grants the invite reward of 10 gold only while invite_pressed is set, then returns to the
    /// main panel and refreshes the counters and gift entries.
    /// </summary>
    void shareDialogSucceededEvent(string postId)
    {
        if (invite_pressed)
        {
            invite_pressed = false;
            Level.SetFbInvited(1);
            Level.SetGold(Level.GetGold() + 10);
            SetPanel(0);
            RefreshCoins();
        }
    }

    /// <summary>
    /// Waits for the WWW download to finish, resizes the texture to 67 x 67 and assigns it to the
    /// profile picture.
    /// </summary>
    IEnumerator GetImage(string url)
    {
        WWW myW = new WWW(url);
        yield return myW;

        Texture2D texture = myW.texture;
        texture.Resize(67, 67);
        profile_pic.mainTexture = texture;
    }

    public void SaveToCloud()
    {

        string str = string.Empty;

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                str += i + "." + j + "." + Level.GetLevelInfo(i, j) + "." + Level.GetLevelStars(i, j) + ",";
            }
        }

        byte[] data = new CloudSaveMessage
        {
            xp = Level.GetTotalXP(),
            coins = Level.GetGold(),
            level = Level.GetLevel(),
            levels_info = str
        }.Serialize();


        // Concatenates the time and date fields without zero padding, so the string length varies
        // with the current time.
        string today_string = System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString() + System.DateTime.Now.Day.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Year.ToString();

    }

    public void DayNight(int x)
    {
    }

    public void WeatherChange(int x)
    {
    }

    /// <summary>
    /// Calls Refresh on each button in all nine mode arrays and skips null slots.
    /// </summary>
    public void RefreshLevels()
    {
        for (int i = 0; i < mode0_level_buttons.Length; i++)
        {
            if (mode0_level_buttons[i] != null)
            {
                mode0_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode1_level_buttons.Length; i++)
        {
            if (mode1_level_buttons[i] != null)
            {
                mode1_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode2_level_buttons.Length; i++)
        {
            if (mode2_level_buttons[i] != null)
            {
                mode2_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode3_level_buttons.Length; i++)
        {
            if (mode3_level_buttons[i] != null)
            {
                mode3_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode4_level_buttons.Length; i++)
        {
            if (mode4_level_buttons[i] != null)
            {
                mode4_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode5_level_buttons.Length; i++)
        {
            if (mode5_level_buttons[i] != null)
            {
                mode5_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode6_level_buttons.Length; i++)
        {
            if (mode6_level_buttons[i] != null)
            {
                mode6_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode7_level_buttons.Length; i++)
        {
            if (mode7_level_buttons[i] != null)
            {
                mode7_level_buttons[i].Refresh();
            }
        }

        for (int i = 0; i < mode8_level_buttons.Length; i++)
        {
            if (mode8_level_buttons[i] != null)
            {
                mode8_level_buttons[i].Refresh();
            }
        }
    }
}
