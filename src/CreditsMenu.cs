/*
 * Credits screen that is shown exclusively among the menus. Update scrolls the label roll down by
 * autoScroll units per second and wraps it back to the top once it reaches the maximum scroll
 * position. The scroll is reset to the top on Start, on Init and on every OnShow, so the roll
 * always opens at the top. The close button shows the title menu, which is found in the scene on
 * Start. ExecuteInEditMode lets these callbacks run in the editor as well.
 */
using UnityEngine;

using Obdalio.GUI;

[ExecuteInEditMode]
public class CreditsMenu : AExclusiveMenuPresenter
{
	public MenuContainer menu;
	private AExclusiveMenuPresenter mainMenu;
	
	public float autoScroll = 10f;
	/// <summary>
	/// Stays 1 in the code shown and only multiplies the step in Update.
	/// </summary>
	private float autoScrollDirection = 1f;
	
	
	public void Start () {
		mainMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(TitleMenuMain));
		menu.content.scrollPosition.y = 0;
	}

	public override void OnShow ()
	{
		// The reset comes before base.OnShow enables the component, so the first Update after
		// showing starts from the top.
		menu.content.scrollPosition.y = 0;
		base.OnShow ();
	}
	
	protected override void Init ()
	{
		base.Init ();
		menu.closeButton.Up += new System.EventHandler(
			delegate(System.Object sender, System.EventArgs args) {
				// Showing the main menu hides this one through the exclusive Show.
				mainMenu.Show();
		});
		menu.content.scrollPosition.y = 0;
	}
	
	public void Update () {
		// Example: with autoScroll 10 at 60 frames per second, y grows by about 0.167 each frame.
		// The frame that takes it to or past MaxScrollPosition.y leaves it there, and the next
		// Update jumps it to 0 instead of clamping.
		if(menu.content.scrollPosition.y >= menu.content.MaxScrollPosition.y) {
			menu.content.scrollPosition.y = 0f;
		} else {
			menu.content.scrollPosition.y += autoScrollDirection * Time.deltaTime * autoScroll;
		
		}
	}
	
	[System.Serializable]
	public class MenuContainer : Container
	{
		public CreditdRollcontainer content;
		
		public Box CreditsOverlayTop;
		public Box CreditsOverlayBottom;
		
		public Button closeButton;
		
		public Label CreditsHead;
	}
	
	[System.Serializable]
	public class CreditdRollcontainer : ScrollContainer
	{
		public Label CyvelioLogo;
		public Label ExoCreditsHead;
		
		public Label ExoCreditsH0;
		public Label ProCredits1;
		
		public Label ExoCreditsH1;
		public Label ExecProCredits1;
		
		public Label ExoCreditsH2;
		public Label ExoArtDirection1;
		
		public Label ExoCreditsH3;
		public Label ExoGameDesign1;
		
		public Label ExoCoding1;
		public Label ExoCreditsH4;
		public Label ExoCoding2;
		public Label ExoCoding3;
		
		public Label ExoCreditsH5;
		public Label ExoArtist1;
		public Label ExoArtist2;
		public Label ExoArtist3;
		public Label ExoArtist4;
		public Label ExoArtist5;
		
		public Label ExoCreditsH6;
		public Label ExoAnimation1;
		
		public Label ExoCreditsH7;
		public Label ExoMusic1;
		public Label ExoMusic2;
		public Label ExoMusic3;
		
		public Label ExoCreditsH8;
		public Label ExoQA1;
		
		public Label ALLEVEXLogo;
		public Label ALLEVEXCreditsHead;
		
		public Label CDLogo;
		public Label CDCreditsHead;
		public Label CDCreditsHead2;
		
		public Label ALLEVEXCreditsH1;
		public Label ALLEVEXPubCredits1;
		
		public Label ALLEVEXCreditsH2;
		public Label ALLEVEXDistCredits1;
		
		public Label ALLEVEXCreditsH3;
		public Label ALLEVEXProCredits1;
		
		public Label ALLEVEXCreditsH4;
		public Label ALLEVEXMarkCredits1;
		public Label ALLEVEXMarkCredits2;
		public Label ALLEVEXMarkCredits3;
		public Label ALLEVEXMarkCredits4;
		
		public Label ALLEVEXCreditsH5;
		public Label ALLEVEXPackCredits1;
		public Label ALLEVEXPackCredits2;
		public Label ALLEVEXPackCredits3;
		
		public Label ALLEVEXCreditsH6;
		public Label ALLEVEXLocaCredits1;
		public Label ALLEVEXLocaCredits2;
		public Label ALLEVEXLocaCredits3;
		public Label ALLEVEXLocaCredits4;
		
		public Label ALLEVEXCreditsH7;
		public Label DTPQALeadCredits1;
		
		public Label ALLEVEXCreditsH8;
		public Label DTPQAResCredits1;
		
		public Label ALLEVEXCreditsH9;
		public Label ALLEVEXTestCoCredits1;
		
		public Label ALLEVEXCreditsH10;
		public Label ALLEVEXLeadTestCredits1;
		
		public Label ALLEVEXCreditsH11;
		public Label ALLEVEXTestCredits1;
		public Label ALLEVEXTestCredits2;
		public Label ALLEVEXTestCredits3;
		public Label ALLEVEXTestCredits4;
		
		public Label ALLEVEXCreditsH12;
		public Label ALLEVEXLegalCredits1;
		
		public Label LannoDorHeading;
		public Label LannoDorH02;
		public Label LannoDorC01;
		public Label LannoDorC02;
		public Label LannoDorH03;
		public Label LannoDorC03;
		public Label LannoDorH04;
		public Label LannoDorC04;
		public Label LannoDorH05;
		public Label LannoDorC05;
		public Label LannoDorC06;
		public Label LannoDorC07;
		public Label LannoDorC08;
		
	}
}
