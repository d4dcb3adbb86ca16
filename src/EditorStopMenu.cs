/*
 * Ends a test run from the level editor and restores editing. The single stop button turns this
 * presenter off and EditorMenu on, and returns the follower camera to the editor's camera target
 * with stiffness 20 and scale 1.4. It also reactivates the level's items, moves the player to z
 * -1000, disables the player and its sound, removes collected items, hides the HUD and sets the
 * time scale back to 1.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class EditorStopMenu : APresenter {
    [System.Serializable]
    public class MenuContainer : Container {
        public Obdalio.GUI.Button stopTab;
    }

    public MenuContainer menu;

    protected override void Init() {
        base.Init();
        menu.stopTab.Up += delegate(object sender, System.EventArgs args) {
            Debug.Log("Stopping play mode");
            this.enabled = false;
            GetComponent<EditorMenu>().enabled = true;
            UnityHelpers.FindObjectOfType<FollowerCam>().target = GetComponent<LevelEditor>().camera_target.GetComponent<CamTarget>();
            UnityHelpers.FindObjectOfType<FollowerCam>().stiffness = 20;
            UnityHelpers.FindObjectOfType<FollowerCam>().orthoDistanceScale = 1.4f;
            UnityHelpers.FindObjectOfType<LevelBehaviour>().item_group.SetActiveRecursively(true);

            UnityHelpers.FindObjectOfType<Player>().transform.position = new Vector3(UnityHelpers.FindObjectOfType<Player>().transform.position.x, UnityHelpers.FindObjectOfType<Player>().transform.position.y, -1000f);
            UnityHelpers.FindObjectOfType<Player>().enabled = false;
            UnityHelpers.FindObjectOfType<SkaterSoundBehaviour>().enabled = false;

            ItemBehaviourCollector ibc = UnityHelpers.FindObjectOfType<ItemBehaviourCollector>();
            if (ibc != null) {
                ibc.RemoveItems(true);
            }
            UnityHelpers.FindObjectOfType<IngameHUD>().Hide();
            // Undoes any pause or dialog freeze left over from play mode.
            Time.timeScale = 1;

            Debug.Log("stopped play mode");
        };
    }
}
