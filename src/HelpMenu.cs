/*
 * Three-page help screen paged by one Continue button. The page whose container has dimension.x 0
 * is the current one, and the others are set to 1000. Continue finds which page is at 0 and moves
 * that value to the next page. After the third page it goes back to the first and shows the title
 * menu found in Start.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class HelpMenu : AExclusiveMenuPresenter {
    [System.Serializable]
    public class H2P1Container : Container {
        public Obdalio.GUI.Label HowToPlayHead;
        public Obdalio.GUI.Label JumpLabel;
        public Obdalio.GUI.Label JumpLabel2;
        public Obdalio.GUI.Label KickLabel;
        public Obdalio.GUI.Label KickLabel2;
    }
    [System.Serializable]
    public class H2P2Container : Container {
        public Obdalio.GUI.Label HowToPlayHead2;
        public Obdalio.GUI.Label BulletTime;
        public Obdalio.GUI.Label ScoreBonus;
        public Obdalio.GUI.Label Boost;
        public Obdalio.GUI.Label ScoreMultiplier;
        public Obdalio.GUI.Label SpeedLimit;
        public Obdalio.GUI.Label CamFlip;
        public Obdalio.GUI.Label ZoomOut;
        public Obdalio.GUI.Label Float;
        public Obdalio.GUI.Label TimeBonus;
        public Obdalio.GUI.Label Spring;
        public Obdalio.GUI.Label Portal;
        public Obdalio.GUI.Label AmbientSnow;
        public Obdalio.GUI.Label AmbientRain;
    }
    [System.Serializable]
    public class H2P3Container : Container {
        public Obdalio.GUI.Label HowToPlayHead3;
        public Obdalio.GUI.Label LetterLabel1;
        public Obdalio.GUI.Label LetterLabel2;
    }
    
    public H2P1Container HowToPlay1;
    public H2P2Container HowToPlay2;
    public H2P3Container HowToPlay3;
    public Obdalio.GUI.Button Continue;

    AExclusiveMenuPresenter mainMenu;


    public void Start() {
        // Looked up in Start; Continue on the last page calls Show on it.
        mainMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(TitleMenuMain));
    }

    protected override void Init() {
        base.Init();
        Continue.Up += delegate(object sender, System.EventArgs args) {
            // Example: pages at 0, 1000, 1000 become 1000, 0, 1000, then 1000, 1000, 0, then 0,
            // 1000, 1000 again with the title menu shown. If no page is at 0, the else branch runs
            // as if the last page were current.
            if (HowToPlay1.dimension.x == 0) {
                HowToPlay1.dimension.x = 1000;
                HowToPlay2.dimension.x = 0;
                HowToPlay3.dimension.x = 1000;
            } else if (HowToPlay2.dimension.x == 0) {
                HowToPlay1.dimension.x = 1000;
                HowToPlay2.dimension.x = 1000;
                HowToPlay3.dimension.x = 0;
            } else {
                HowToPlay1.dimension.x = 0;
                HowToPlay2.dimension.x = 1000;
                HowToPlay3.dimension.x = 1000;
                mainMenu.Show();
            }
        };
    }
}
