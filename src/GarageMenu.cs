/*
 * Board picker: Awake finds the BoardSelector object, OK stores the selected board in the global
 * settings, and both buttons return to the root menu "/".
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class GarageMenu : AExclusiveMenuPresenter {
    [System.Serializable]
    public class MenuContainer : Container {
        public Obdalio.GUI.Label chooseBoard;
        public Obdalio.GUI.Button okButton;
        public Obdalio.GUI.Button backButton;
    }

    public MenuContainer menu;

    private BoardSelectorBehaviour bsb;

    public override void Awake() {
        base.Awake();
        var go = GameObject.Find("BoardSelector");
        // Requires a scene object named BoardSelector that carries a BoardSelectorBehaviour.
        bsb = go.GetComponent<BoardSelectorBehaviour>();
    }

    protected override void Init() {
        base.Init();
        menu.okButton.Up += delegate(object sender, System.EventArgs args) {
            Singleton<GlobalSettings>.Instance.board = bsb.ConvertActiveIndexToBoard();
            App.Instance.Menu.Execute("/");
        };
        menu.backButton.Up += delegate(object sender, System.EventArgs args) {
            App.Instance.Menu.Execute("/");
        };
    }
}
