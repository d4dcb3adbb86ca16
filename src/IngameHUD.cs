/*
 * In-game HUD: shows time, score and collected letters, handles the pause, restart and leave-level
 * buttons, and awards points when the letters spell a listed word. OnLetterCollected appends a
 * letter and restarts a 3-second fade. Each Update fades the letters, checks the text against a
 * shared word table filled on first use, and clears the text once the fade runs out. Pausing saves
 * the time scale into game_speed_before_pause and sets time to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class IngameHUD : AExclusiveMenuPresenter {
    /// <summary>
    /// Static, so every HUD shares it, and it is filled only while it is empty; keys are lower case
    /// and values are the points awarded.
    /// </summary>
    private static Dictionary<string, int> word_list = new Dictionary<string, int>();
        
    /// <summary>
    /// Seconds a letter string stays on screen, fading out, before it is cleared.
    /// </summary>
    private const float LETTER_DURATION = 3.0f;

    [System.Serializable]
    public class MenuContainer : Container {
        public Obdalio.GUI.Box ingameHUDBG;
        public Obdalio.GUI.Label HUDScore;
        public Obdalio.GUI.Label HUDTime;
        public Obdalio.GUI.Label HUDBonus;
        public Obdalio.GUI.Label HUDLetters;
    }

    [System.Serializable]
    public class LevelRestartGroup : Container {
        public Obdalio.GUI.Button gamePauseButton;
        public Obdalio.GUI.Button restartLevelButton;
        public Obdalio.GUI.Button backToMenuButton;
        public Obdalio.GUI.Button unpauseButton;
    }

    public MenuContainer menu;

    private TimerBehaviour timer;
    private ScoreCounter score;
    /// <summary>
    /// Also serves as the pause flag: 0 means not paused, and any other value is the time scale to
    /// restore.
    /// </summary>
    private float game_speed_before_pause = 0f;

    public LevelRestartGroup levelRestartGroup;

    /// <summary>
    /// Counts down from LETTER_DURATION; below 0 the letters are cleared.
    /// </summary>
    private float letter_timer = 0.0f;

    protected override void Init() {

        levelRestartGroup.gamePauseButton.Up += delegate(object sender, System.EventArgs args) {
            if (game_speed_before_pause == 0) {
                levelRestartGroup.unpauseButton.disabled = false;
                levelRestartGroup.unpauseButton.color = new Color(1, 1, 1, 1);

                game_speed_before_pause = Time.timeScale;
                Time.timeScale = 0f;
                // While paused, only the unpause button is usable: the others are hidden and
                // skater control is off.
                levelRestartGroup.backToMenuButton.Hidden = levelRestartGroup.restartLevelButton.Hidden = levelRestartGroup.gamePauseButton.Hidden = true;
                UnityHelpers.FindObjectOfType<ASkater>().controllable = false;
            }
        };
        levelRestartGroup.unpauseButton.Up += delegate(object sender, System.EventArgs args) {
            if (game_speed_before_pause != 0) {
                Time.timeScale = game_speed_before_pause;
                game_speed_before_pause = 0;
                levelRestartGroup.unpauseButton.disabled = true;
                levelRestartGroup.unpauseButton.color = new Color(0, 0, 0, 0);

                levelRestartGroup.gamePauseButton.Hidden = levelRestartGroup.backToMenuButton.Hidden = false;
                // Restart stays hidden after unpausing in survival mode, matching the level-name
                // check below.
                levelRestartGroup.restartLevelButton.Hidden = UnityHelpers.FindObjectOfType<LevelBehaviour>().IsInSurvivalMode();

                UnityHelpers.FindObjectOfType<ASkater>().controllable = true;
            }
        };
        levelRestartGroup.backToMenuButton.Up += delegate(object sender, System.EventArgs args) {
            // Player input is disabled right after the dialog opens; only cancel gives it back,
            // since OK leaves the level.
            Dialog.Show(Localize_.Localize("exit_level_message"), delegate() {
                App.Instance.Menu.Execute("/");
            }, delegate() {
                UnityHelpers.FindObjectOfType<Player>().EnableInput();
            });
            UnityHelpers.FindObjectOfType<Player>().DisableInput();
        };
        levelRestartGroup.restartLevelButton.Up += delegate(object sender, System.EventArgs args) {
            UnityHelpers.FindObjectOfType<Player>().Restart();
        };

        // Survival levels are recognised here by this reserved level name.
        if (UnityHelpers.FindObjectOfType<LevelBehaviour>().level_name == "__survival_level__") {
            levelRestartGroup.restartLevelButton.Hidden = true;
        }

        // Unpause starts disabled and transparent and only appears while paused.
        levelRestartGroup.unpauseButton.disabled = true;
        levelRestartGroup.unpauseButton.color = new Color(0, 0, 0, 0);

        menu.HUDLetters.dimension.x = 1000;

        //now call the parent init
        base.Init();

        // Set after base.Init, so the HUD ends its initialisation visible.
        this.Visible = true;
    }

    public void Start() {
        timer = UnityHelpers.FindObjectOfType<TimerBehaviour>();
        score = UnityHelpers.FindObjectOfType<ScoreCounter>();
    }

    void init_word_list() {
        word_list["emily"] = 3500;
        word_list["getlost"] = 10000;
        word_list["brainiac"] = 7500;
        word_list["fright"] = 5000;
        word_list["zonster"] = 10000;
        word_list["sabbath"] = 10000;
        word_list["neechee"] = 10000;
        word_list["mystery"] = 10000;
        word_list["miles"] = 10000;
        word_list["blackout"] = 5000;
        word_list["meow"] = 2500;
        word_list["alone"] = 5000;
        word_list["bored"] = 7500;
        word_list["beyourself"] = 10000;
        word_list["troublemaker"] = 7500;
        word_list["black"] = 5000;
        word_list["catpeople"] = 5000;
        word_list["breakhearts"] = 10000;
        word_list["nightmare"] = 5000;
        word_list["strange"] = 7500;
        word_list["strangerous"] = 3000;
        word_list["badkittenclub"] = 15000;
        word_list["emilyrocks"] = 9000;
        word_list["inventor"] = 5000;
        word_list["scientist"] = 5000;
        word_list["skater"] = 5000;
        word_list["dreamer"] = 5000;
        word_list["artist"] = 5000;
        word_list["rocker"] = 5000;
        word_list["individualist"] = 5000;
        word_list["oldschool"] = 5000;
        word_list["newschool"] = 5000;
        word_list["alternative"] = 5000;
        word_list["unique"] = 5000;
        word_list["freedom"] = 5000;
        
        word_list["arnold"] = 15003;
        word_list["fenwick"] = 34567;
        word_list["galbraith"] = 34567;

        word_list["kasimir"] = 15003;
        word_list["thornby"] = 34567;
        
        word_list["ragnar"] = 13131;
        word_list["pellham"] = 32145;
        word_list["quennel"] = 23231;
        
        word_list["lorcan"] = 15001;
        word_list["westmoor"] = 34567;
        
        word_list["ansel"] = 15004;
        word_list["dravik"] = 34567;
        word_list["halloran"] = 34567;
        
        word_list["corwin"] = 15005;
        word_list["merriwell"] = 34567;
        
        word_list["isolde"] = 15006;
        word_list["ashcombe"] = 34567;
        
        word_list["tobin"] = 15000;
        word_list["vexley"] = 34567;
        
        word_list["emeric"] = 15000;
        word_list["brackett"] = 34567;


    }

    /// <summary>
    /// There is no yield, so this is an ordinary method: calling it shows the word and points at
    /// once, and the null result is discarded.
    /// </summary>
    IEnumerator BragAboutTheFoundWord(string word, int points) {

        NotifyUserBehaviour.Notify2(word + "\n" + points);
        return null;
    }

    public void Update() {
        // Scales the unpause button by the aspect ratio relative to 4:3: a 16:9 screen gives 1.778
        // / 1.333 + 0.01 = 1.343, and a 4:3 screen gives 1.01.
        levelRestartGroup.unpauseButton.scale.x = (float)(((float)Screen.width / (float)Screen.height) / (4.0f / 3.0f)) + 0.01f;
        levelRestartGroup.unpauseButton.scale.y = 1f + 0.01f;

        if (word_list.Count == 0)
            init_word_list();


        // Debug shortcut outside release builds: releasing Fire3 jumps straight to the
        // level-complete route.
        if (!Singleton<GlobalSettings>.Instance.is_release_build && Singleton<InputManager>.Instance.GetButtonUp("Fire3")) {
            Debug.Log("FASTFORWARD");
            App.Instance.Menu.Execute("/level/complete");
        }

        if (timer != null) {
            // Two-digit minutes and seconds, e.g. 1 and 5 show as 01:05.
            string str = string.Format("{0:00}:{1:00}", timer.GetMinutes(), timer.GetSeconds());
            menu.HUDTime.Text = str;
        }
        if (score != null) {
            menu.HUDScore.Text = System.Convert.ToInt32(score.Score).ToString();
        }

        // Alpha falls linearly from 1 to 0 over LETTER_DURATION: with 1.5 s left it is 0.5, and a
        // negative timer clamps to 0.
        float alpha = Mathf.Max(0.0f, letter_timer / LETTER_DURATION);
        menu.HUDLetters.color = new Color(alpha, alpha, alpha, alpha);

        letter_timer -= Time.deltaTime;

        // Matching ignores case. After a match a space is appended, so the text no longer matches
        // on the next frame and the points are given once.
        if (word_list.ContainsKey(menu.HUDLetters.Text.ToLower())) {//succ
            UnityHelpers.FindObjectOfType<Player>().SpawnSimpleScoreCounter(word_list[menu.HUDLetters.Text.ToLower()]);
            BragAboutTheFoundWord(menu.HUDLetters.Text, word_list[menu.HUDLetters.Text.ToLower()]);
            
            MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.WORD_SUCCESS);
            menu.HUDLetters.Text += " ";//avoid endless recursion
        }
        // The text is cleared only after the fade, so letters keep adding up while letter_timer is
        // positive.
        if (letter_timer < 0) {
            menu.HUDLetters.Text = "";
        }
    }

    public void OnLetterCollected(string letter) {
        // Strips the space left by an earlier match, so more letters keep building on the same
        // string and can form a longer listed word.
        if (menu.HUDLetters.Text.Contains(" ")) {
            menu.HUDLetters.Text = menu.HUDLetters.Text.Replace(" ", "");
        }
        menu.HUDLetters.Text += letter;
        // Each letter restarts the full 3-second window.
        letter_timer = LETTER_DURATION;
        NotifyUserBehaviour.Notify2(menu.HUDLetters.Text);
    }
}
