/*
 * Frame presenter around the menus. It sets the app-wide GUI skin on Awake, finds the credits and
 * help menus in the scene on Start, and shows one of them when its button is released. Because
 * Show is exclusive, this hides the other menus.
 */
using UnityEngine;

using Obdalio.GUI;

public class Border : Obdalio.APresenter 
{
	public GUISkin skin;
	public Box border;

	public Button creditsButton;
	public Button helpButton;

	public override void Awake ()
	{
		Obdalio.App.Instance.skin = skin;
	}
	
	private AExclusiveMenuPresenter creditsMenu;
	private AExclusiveMenuPresenter helpMenu;
	
	public void Start () {
		creditsMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(CreditsMenu));
		helpMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(HelpMenu));
	}
	
	protected override void Init ()
	{
		base.Init ();
		
		creditsButton.Up += new System.EventHandler(
			delegate(System.Object sender, System.EventArgs args) {
				creditsMenu.Show();
		});
		
		helpButton.Up += new System.EventHandler(
			delegate(System.Object sender, System.EventArgs args) {
				helpMenu.Show();
		});
	}	
}
