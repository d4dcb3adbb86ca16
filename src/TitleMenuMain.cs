/*
 * Title screen menu. On start it finds the level and options menus, plays "In" then queues "Loop",
 * hides exit on Android and iPhone, and resets time scale. Init wires the buttons to run the story
 * play and garage routes, show either sub-menu, or quit.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;


[ExecuteInEditMode]
public class TitleMenuMain : AExclusiveMenuPresenter
{

    [Serializable]
	public class MenuContainer : Container
	{
		public Button continueButton;
		public Box continueGameIcon;
		public Button levelEditorButton;
		public Box levelEditorIcon;
		public Button garageButton;
		public Box garageIcon;
		public Button optionsButton;
		public Box optionsIcon;
		public Button exitButton;
		public Box exitIcon;
	}
	public MenuContainer menu;


    // private 
    private AExclusiveMenuPresenter levelMenu;
    private AExclusiveMenuPresenter optionsMenu;

    public void Start(){
        // The handlers added in Init read these fields when clicked, not when added, so these
        // lookups only need to finish before the first click.
        levelMenu = (AExclusiveMenuPresenter) GameObject.FindObjectOfType (typeof(TitleMenuLevel));
        optionsMenu = (AExclusiveMenuPresenter) GameObject.FindObjectOfType (typeof(TitleMenuOptions));

        connectedGO.animation.Play ("In");
        connectedGO.animation.CrossFadeQueued ("Loop");

        if(
            Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer){
            menu.exitButton.Hidden = menu.exitIcon.Hidden = true;
        }
        // Resets the global time scale, which the slow-motion and fast-forward effects change.
        Time.timeScale = 1;
    }
	
	protected override void Init (){

		base.Init ();
		
		menu.continueButton.Up += delegate(object sender, System.EventArgs args) {
            App.Instance.Menu.Execute ("/story/play");
		};

        // Level
        menu.levelEditorButton.Up += delegate(object sender, System.EventArgs args) {
            levelMenu.Show();
        };

        menu.garageButton.Up += delegate(object sender, System.EventArgs args) {
            App.Instance.Menu.Execute ("/garage");
        };

        menu.optionsButton.Up += delegate(object sender, System.EventArgs args) {
            optionsMenu.Show();
        };
		
		menu.exitButton.Up += delegate(object sender, System.EventArgs args) {
			Application.Quit();
		};
		
	}

	public override void OnGUI ()
	{
        base.OnGUI ();
	}

}
