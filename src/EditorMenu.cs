/*
 * Drives the level editor's tool tabs and the switch between editing and test play. Each tool tab
 * destroys the editor behaviours on this object and adds one, so at most one editing mode is live.
 * The theme and mirror tabs act on the slice editor and are disabled and made transparent in the
 * other modes. Play hides the editor background, points the follower camera at the player, resets
 * player, HUD, timer and score, and enables EditorStopMenu, which undoes these steps. Update finds
 * the HUD, timer and score lazily, and EnterPlayMode relies on those lookups having succeeded.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class EditorMenu : AExclusiveMenuPresenter {
    [System.Serializable]
    public class MenuContainer : Container {
        public Obdalio.GUI.Button slicesTab;
        public Obdalio.GUI.Button obstaclesTab;
        public Obdalio.GUI.Button decorationTab;
        public Obdalio.GUI.Button itemsTab;
        public Obdalio.GUI.Button concreteTab;
        public Obdalio.GUI.Button woodTab;
        public Obdalio.GUI.Button metalTab;
        public Obdalio.GUI.Button stripesTab;
        public Obdalio.GUI.Button mirrorTab; // mirror
        public Obdalio.GUI.Button playTab;
        public Obdalio.GUI.Button rewind_playTab;
        public Obdalio.GUI.Button returnTab;
        public Obdalio.GUI.Button saveTab;
    }

    public MenuContainer menu;

    IngameHUD hud;
    TimerBehaviour timer;
    ScoreCounter score;
    
    public GameObject menu_bg;


    private void DestroyEditorComponents()
    {
        // DestroyImmediate, not Destroy, so the old mode's component is gone before the next
        // AddComponent in the same frame.
        DestroyImmediate(GetComponent<LevelItemEditorBehaviour>());
        DestroyImmediate(GetComponent<LevelObstacleEditorBehaviour>());
        DestroyImmediate(GetComponent<LevelDecorationEditorBehaviour>());
        DestroyImmediate(GetComponent<LevelSliceEditorBehaviour>());
    }

    /// <summary>
    /// The signature matches the button Up handler so it can be attached directly; Init and
    /// OnEnable call it with null arguments, which it ignores.
    /// </summary>
    private void AktivateSliceMode(object sender, System.EventArgs e)
    {
        DestroyEditorComponents();
        this.gameObject.AddComponent<LevelSliceEditorBehaviour>();

        //special case for slices
        menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = false;
        // White undoes the fully transparent colour the other modes use to hide these tabs.
        menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = Color.white;
    }
    private void EnterPlayMode()
    {
        // The stop menu is switched on and this menu off first, and the editor components are then
        // removed so that no editing behaviour runs during play.
        GetComponent<EditorStopMenu>().enabled = true;
        this.enabled = false;

        DestroyEditorComponents();

        menu_bg.SetActiveRecursively(false);
        // Play-mode camera values (stiffness 2, scale 2.8); EditorStopMenu puts back the editing
        // values 20 and 1.4.
        UnityHelpers.FindObjectOfType<FollowerCam>().target = UnityHelpers.FindObjectOfType<Player>().GetComponent<CamTarget>();
        UnityHelpers.FindObjectOfType<FollowerCam>().stiffness = 2f;
        UnityHelpers.FindObjectOfType<FollowerCam>().orthoDistanceScale = 2.8f;

        UnityHelpers.FindObjectOfType<ASkater>().Velocity = Vector3.zero;
        // The player starts at the editor's level_x, two units above level_y, at z -0.5;
        // EditorStopMenu later moves it to z -1000.
        UnityHelpers.FindObjectOfType<Player>().transform.position = new Vector3(GetComponent<LevelEditor>().level_x, GetComponent<LevelEditor>().level_y + 2f, -0.5f);
        UnityHelpers.FindObjectOfType<Player>().enabled = true;
        UnityHelpers.FindObjectOfType<SkaterSoundBehaviour>().enabled = true;
        UnityHelpers.FindObjectOfType<ASkater>().controllable = true;
        // hud, timer and score are filled only by Update and are not null-checked here.
        hud.Show();
        timer.Reset();
        score.Score = 0;
        
    }

    void OnEnable() {
        // If menu_bg is unset, nothing happens, not even the fall back to slice mode.
        if (menu_bg) {

            // Returning from play mode leaves no editor component, so slice mode is restored; an
            // existing slice editor is kept with its theme.
            if (!GetComponent<LevelSliceEditorBehaviour>()) {
                AktivateSliceMode(null, null);
            }
            menu_bg.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// The lookups are lazy because these objects may not exist yet when the menu starts. The HUD
    /// is hidden once, when it is first found: switched off, since before its first OnGUI it does not
    /// count itself as shown and Hide would do nothing.
    /// </summary>
    void Update() {
        if (hud == null) {
            hud = UnityHelpers.FindObjectOfType<IngameHUD>();
            if (hud != null)
                hud.enabled = false;
        }
        if (score == null) {
            score = UnityHelpers.FindObjectOfType<ScoreCounter>();
        }
        if (timer == null) {
            timer = UnityHelpers.FindObjectOfType<TimerBehaviour>();
        }

    }

    protected override void Init() {
        base.Init();
        // Unlike the other tool tabs, the slice tab reuses AktivateSliceMode, which also
        // re-enables the theme and mirror tabs.
        menu.slicesTab.Up += AktivateSliceMode;
        menu.obstaclesTab.Up += delegate(object sender, System.EventArgs args) {
            DestroyEditorComponents();
            this.gameObject.AddComponent<LevelObstacleEditorBehaviour>();

            //special case
            menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = true;
            // Theme and mirror tabs only apply to slices, so this mode both disables them and
            // gives them alpha 0.
            menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = new Color(0, 0, 0, 0);

        };
        menu.decorationTab.Up += delegate(object sender, System.EventArgs args) {
            DestroyEditorComponents();
            this.gameObject.AddComponent<LevelDecorationEditorBehaviour>();
            //special case
            menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = true;
            menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = new Color(0, 0, 0, 0);

        };
        menu.itemsTab.Up += delegate(object sender, System.EventArgs args) {
            DestroyEditorComponents();
            this.gameObject.AddComponent<LevelItemEditorBehaviour>();
            //special case
            menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = true;
            menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = new Color(0, 0, 0, 0);

        };

        menu.concreteTab.Up += delegate(object sender, System.EventArgs args) {
            // Needs a slice editor on this object; these tabs are only enabled in slice mode.
            GetComponent<LevelSliceEditorBehaviour>().theme = "concrete";
        };
        menu.woodTab.Up += delegate(object sender, System.EventArgs args) {
            GetComponent<LevelSliceEditorBehaviour>().theme = "wood";
        };
        menu.metalTab.Up += delegate(object sender, System.EventArgs args) {
            GetComponent<LevelSliceEditorBehaviour>().theme = "metal";
        };
        menu.stripesTab.Up += delegate(object sender, System.EventArgs args) {
            GetComponent<LevelSliceEditorBehaviour>().theme = "stripes";
        };
        menu.saveTab.Up += delegate(object sender, System.EventArgs args) {
            // Saves under the level's current level_name; the notice text goes through
            // localization.
            UnityHelpers.FindObjectOfType<LevelBehaviour>().Save(UnityHelpers.FindObjectOfType<LevelBehaviour>().level_name);
            NotifyUserBehaviour.Notify(Localize_.Localize("level saved!"));
        };
        menu.playTab.Up += delegate(object sender, System.EventArgs args) {
            EnterPlayMode();
        };
        menu.rewind_playTab.Up += delegate(object sender, System.EventArgs args) {
            // The respawn point is chosen before play starts, and Respawn runs after EnterPlayMode
            // has placed and enabled the player, so it acts last on the player.
            UnityHelpers.FindObjectOfType<Player>().FindLeftmostRespawnPoint();
            EnterPlayMode();
            UnityHelpers.FindObjectOfType<Player>().Respawn();
        };
        menu.mirrorTab.Up += delegate(object sender, System.EventArgs args) {
            UnityHelpers.FindObjectOfType<LevelSliceEditorBehaviour>().Mirror();
        };
        menu.returnTab.Up += delegate(object sender, System.EventArgs args) {
            // Cancel passes null, so declining only closes the dialog.
            Dialog.Show(Localize_.Localize("exit_map_editor_message"), delegate() {
                App.Instance.Menu.Execute("/");
            }, null);
        };
        // Slice mode is the starting mode when the menu initialises.
        AktivateSliceMode(null, null);
    }
}
