/*
 * Options screen for sound and music volume. Init loads both bars from the global settings and
 * writes each change back, and OK shows the main title menu. Showing fades the menu in after a
 * one-second delay through iTween, and hiding fades it out.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class TitleMenuOptions : AExclusiveMenuPresenter
{
	[Serializable]
	public class MenuContainer : Container
	{
		public Label soundLabel;
		public OptionLevelBar soundLevelBar;
		public Label musicLabel;
		public OptionLevelBar musicLevelBar;
		public Button okButton;
		public Box okIcon;
	}
	public MenuContainer menu;

    // private 
    private AExclusiveMenuPresenter mainMenu;

    public void Start(){
        mainMenu = (AExclusiveMenuPresenter) GameObject.FindObjectOfType (typeof(TitleMenuMain));
    }

    // Methode wird von iTween aufgerufen
    public void OnTweenUpdate(float v){
        // Receives the tweened value, 0 to 1 or 1 to 0, and uses it as the menu's alpha.
        menu.color.a = v;
    }   

    public override void OnShow ()
    {
        base.OnShow ();
        // Starts fully transparent so nothing shows during the one-second delay before the
        // fade-in.
        menu.color = new Color(1,1,1, 0);
        iTween.ValueTo(gameObject, iTween.Hash("delay", 1f, "from", 0f, "to", 1f, "onupdate", "OnTweenUpdate"));
    }

    public override void OnHide ()
    {
        base.OnHide ();
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "OnTweenUpdate"));
    }
	
	protected override void Init (){

		base.Init ();
		
		// back to title
        menu.okButton.Up += delegate(object sender, System.EventArgs args) {
            mainMenu.Show();
		};
        
        // Each bar's Progress goes straight into the matching setting with no scaling.
        menu.soundLevelBar.level.Progress = GlobalSettings.Instance.sfx_volume;
        menu.soundLevelBar.Change += delegate(object sender, System.EventArgs args) {
            GlobalSettings.Instance.sfx_volume = menu.soundLevelBar.level.Progress;
        };

        menu.musicLevelBar.level.Progress = GlobalSettings.Instance.music_volume;
        menu.musicLevelBar.Change += delegate(object sender, System.EventArgs args) {
            GlobalSettings.Instance.music_volume = menu.musicLevelBar.level.Progress;
        };
	}
}
