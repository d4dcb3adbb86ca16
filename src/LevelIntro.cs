/*
 * Pre-level intro. Init fills the name and number labels from the level's metadata, from a
 * user-level fallback, or with a survival override, and disables player input. Update counts a
 * 4-second timer down, showing the whole seconds left and then "GO!" in the last second. At 0 it
 * disables itself, gives input back, starts the timer (30 s backwards in survival, otherwise
 * reset) and shows a GO notification.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;


[ExecuteInEditMode]
public class LevelIntro : AExclusiveMenuPresenter {
    [System.Serializable]
    public class LevelIntroContainer : Container {
        public Obdalio.GUI.Label LevelName;
        public Obdalio.GUI.Label LevelNumber;
        public Obdalio.GUI.Label CountDown;
    }
    public LevelIntroContainer levelIntro;

    AExclusiveMenuPresenter mainMenu;
    LevelBehaviour level;

    private float timer = 4f;
    public void Start() {
    }

    protected override void Init() {
        base.Init();
        level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
        var meta_data = level.level_meta_data;
        if (meta_data != null) {
            levelIntro.LevelName.Text = meta_data.name;
            // minor is shown one-based: minor 0 reads "Level 1".
            levelIntro.LevelNumber.Text = "Level " + (meta_data.minor + 1);
        } else {
            levelIntro.LevelName.Text = "User Level";
            levelIntro.LevelNumber.Text = level.level_name;
        }
        if (level.IsInSurvivalMode()) {
            levelIntro.LevelName.Text = "Survival";
            levelIntro.LevelNumber.Text = "";

        }
        UnityHelpers.FindObjectOfType<Player>().DisableInput();

    }
    private void Update() {
        timer -= Time.deltaTime;
        
        if (timer <= 0) {
            this.enabled = false;
            UnityHelpers.FindObjectOfType<Player>().EnableInput();

            if (level.IsInSurvivalMode()) {
                UnityHelpers.FindObjectOfType<TimerBehaviour>().SetBackwards(30f);
            } else if (UnityHelpers.FindObjectOfType<TimerBehaviour>() != null) {
                UnityHelpers.FindObjectOfType<TimerBehaviour>().Reset();
            }
            NotifyUserBehaviour.Notify(Localize_.Localize("GO!"));
        } else if (timer <= 1) {
            levelIntro.CountDown.Text = "GO!";
        } else {
            // The cast truncates: 3.7 s left shows 3, and 1.5 s shows 1. Since the first frame is
            // already below 4, 4 is never shown.
            levelIntro.CountDown.Text = "Level startet in... " + (int)timer;
        }
        
    }
}
