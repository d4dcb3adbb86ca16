/*
 * World map for the campaign. On wake it finds level selection and survival scores and hides the
 * four city buttons. Each city button opens level selection for its index: USA 0, UK 1, France 2,
 * Russia 3. Survival enables the score component, back runs the root menu route, and time scale is
 * reset. Each time the map is shown it reveals cities up to the reached index.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class WorldMap : AExclusiveMenuPresenter
{
	[Serializable]
	public class MenuContainer : Container
	{
		public Box pawsI;
		public Box pawsII;
		public Box pawsIII;

		public Button backButton;
		public Button buttonUSA;
		public Button buttonRussia;
		public Button buttonUK;
		public Button buttonFrance;
		public Button buttonSurvival;

		public Label WorldMapHead;

		[Serializable]
		public class PinUSContainer: Container{}
		public PinUSContainer PinUS;

		[Serializable]
		public class PinUKContainer: Container{}
		public PinUKContainer PinUK;

		[Serializable]
		public class PinFRContainer : Container{}
		public PinFRContainer PinFR;

		[Serializable]
		public class PinRUContainer: Container{}
		public PinRUContainer PinRU;

		[Serializable]
		public class PinSurvivalContainer: Container{}
		public PinSurvivalContainer PinSurvival;

		public Label USA;
		public Label UK;
		public Label France;
		public Label Russia;
		public Label Survival;
	}
	public MenuContainer menu;

    // private 
    private LevelSelection levelSelection;
    private SurvivalScores survivalScores;

    

    /// <summary>
    /// Sets alpha and the disabled flag together, so a hidden button is also unclickable.
    /// </summary>
    private void EnableButton(ref Button button, bool flag) {
        if(flag){
            button.color.a = 1;
            button.disabled = false;
        } else {
            button.color.a = 0;
            button.disabled = true;
        }            
    }

    /// <summary>
    /// Starts the button hidden and adds a handler that opens level selection for the given major
    /// index; OnShow reveals it later.
    /// </summary>
    private void InitButton(ref Button button, int major){
        EnableButton(ref button, false);
        button.Up += delegate(object sender, System.EventArgs args) {
            levelSelection.Show(major);
        };
    }

    public override void Awake ()
    {
        base.Awake ();
        levelSelection = UnityHelpers.FindObjectOfType<LevelSelection>();
        survivalScores = UnityHelpers.FindObjectOfType<SurvivalScores>();

        InitButton(ref menu.buttonFrance, 2);
        InitButton(ref menu.buttonUK, 1);
        InitButton(ref menu.buttonRussia, 3);
        InitButton(ref menu.buttonUSA, 0);
        // Survival modus (no level manager)
        menu.buttonSurvival.Up += delegate(object sender, System.EventArgs args) {
            // Survival skips level selection and only enables the SurvivalScores component.
            survivalScores.enabled = true;
        };

        menu.backButton.Up += delegate(object sender, System.EventArgs args) {
            App.Instance.Menu.Execute ("/");
        };
        Time.timeScale = 1;
    }

    public override void OnShow ()
    {
        base.OnShow ();
        // Turns campaign progress into a city index, clamped to 0–3 to match the four switch
        // cases.
        int city = GlobalSettings.Instance.GetMajorLevelNumber(GlobalSettings.Instance.campaign_levelprogress);
        city = Mathf.Clamp(city, 0, 3);
        Debug.Log("==> city=" + city);

        {
        // Hides every city pin and label first; the switch then reveals only those reached.
        menu.PinUS.color = menu.USA.color = new Color(0,0,0,0);
        menu.PinUK.color = menu.UK.color = new Color(0,0,0,0);
        menu.PinFR.color = menu.France.color = new Color(0,0,0,0);
        menu.PinRU.color = menu.Russia.color = new Color(0,0,0,0);

        // Falls through from the reached city down to USA. For example, 2 enables France, UK and
        // USA while Russia stays hidden.
        switch((int) city){
            case 3:
                EnableButton(ref menu.buttonRussia, true);
                menu.pawsIII.disabled = false;
                menu.Russia.color = menu.PinRU.color = new Color(1,1,1,1);
                menu.PinRU.disabled = false;
                goto case 2;
            case 2:
                EnableButton(ref menu.buttonFrance, true);
                menu.pawsII.disabled = false;
                menu.France.color = menu.PinFR.color = new Color(1,1,1,1);
                goto case 1;
            case 1:
                EnableButton(ref menu.buttonUK, true);
                menu.pawsI.disabled = false;
                menu.PinUK.disabled = false;
                menu.UK.color = menu.PinUK.color = new Color(1,1,1,1);
                goto case 0;
            case 0:
                EnableButton(ref menu.buttonUSA, true);
                menu.USA.color = menu.PinUS.color = new Color(1,1,1,1);
            break;
        }
        }
    }

}
