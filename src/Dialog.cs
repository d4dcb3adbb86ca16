/*
 * Shows a modal prompt and hands the answer back through two optional callbacks. The static Show
 * finds the scene's Dialog, sets the message and callbacks, remembers the last enabled exclusive
 * presenter in the registry and the current time scale, then shows itself. Once its "In" animation
 * reaches its end, Update sets the time scale to 0. Either button runs its callback, re-shows the
 * remembered presenter or hides the dialog, and puts back the saved time scale.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class Dialog : AExclusiveMenuPresenter {
    [System.Serializable]
    public class MenuContainer : Container {
        public Obdalio.GUI.Label Question;
        public Obdalio.GUI.Button okButton;
        public Obdalio.GUI.Button backButton;
        public Obdalio.GUI.Button blocker;
    }
    public MenuContainer menu;

    private BoardSelectorBehaviour bsb;

    public delegate void CallBack();

    private CallBack callback_ok;
    private CallBack callback_cancel;

    /// <summary>
    /// Show_ only assigns this when it finds an enabled exclusive presenter, so otherwise it keeps
    /// the value from an earlier call.
    /// </summary>
    private AExclusiveMenuPresenter lastPresenter = null;
    private float timeScaleBackup;

    public Dialog() {
    }

    public override void Awake()
    {
        base.Awake();
    }
    
    protected override void Init() {
        menu.okButton.Up += delegate(object a, System.EventArgs b) { OnOK(); };
        menu.backButton.Up += delegate(object a, System.EventArgs b) { OnCancel(); };
        base.Init();
    }

    void OnOK() {
        // The callback runs before the time scale is restored, so it may still see a time scale of
        // 0.
        if (callback_ok != null) {
            callback_ok();
        }
        if (lastPresenter) {
            lastPresenter.Show();
        } else {
            Visible = false;
        }
        Time.timeScale = timeScaleBackup;
    }

    void OnCancel() {
        if (callback_cancel != null) {
            callback_cancel();
        }
        if (lastPresenter) {
            lastPresenter.Show();
        } else {
            Visible = false;
        }
        Time.timeScale = timeScaleBackup;
    }

    void Update() {
        // Time is set to 0 only once the "In" clip reaches normalizedTime 1, and again on every
        // later frame while that holds.
        if(connectedGO && connectedGO.animation["In"].normalizedTime >= 1f)
        {
            Time.timeScale = 0f;
        }
    }

    private void Show_(string message, CallBack callback_ok, CallBack callback_cancel) {
        menu.Question.Text = message;
        this.callback_ok = callback_ok;
        this.callback_cancel = callback_cancel;

        foreach (APresenter p in Obdalio.APresenter.registry.Values){
            if (p is AExclusiveMenuPresenter && p.enabled) {
                lastPresenter = p as AExclusiveMenuPresenter;
            }
        }
        Debug.Log("lastPresenter = " + lastPresenter);
        // Saved before Show so that either button restores the speed that was running, e.g. 1
        // during play.
        timeScaleBackup = Time.timeScale;
        Show();
    }

    public static void Show(string message, CallBack callback_ok, CallBack callback_cancel) {
        // Requires a Dialog in the scene, because the result is used without a null check.
        var d = UnityHelpers.FindObjectOfType<Dialog>();
        d.Show_(message, callback_ok, callback_cancel);
    }
}
