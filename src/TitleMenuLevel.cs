/*
 * Level editor title menu that finds the main, new-level and load-level menus in the scene and
 * switches between them. Play and load both open the same load menu, with a flag that tells it
 * which action a pick should run.
 */
using Obdalio;
using Obdalio.GUI;
using System;

[UnityEngine.ExecuteInEditMode]
public class TitleMenuLevel : AExclusiveMenuPresenter
{
    [Serializable]
	public class MenuContainer : Container
	{
	    public Button	newLevelButton;
		public Box		newLevelIcon;

	    public Button	loadLevelButton;
		public Box		loadLevelIcon;

        public Button   playLevelButton;
        public Box      playLevelIcon;

	    public Button	backButton;
		public Box		backIcon;
	}
    public MenuContainer menu;

    AExclusiveMenuPresenter mainMenu;
    AExclusiveMenuPresenter newLevelMenu;
    LoadLevelMenu loadLevelMenu;

    public void Start()
    {
        mainMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(TitleMenuMain));
        newLevelMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(NewLevelMenu));
        loadLevelMenu = (LoadLevelMenu)FindObjectOfType(typeof(LoadLevelMenu));
    }

    protected override void Init ()
    {
		base.Init();
		
		menu.newLevelButton.Up += (s,a) => { newLevelMenu.Show(); };
        // The flag has to be set before Show, because the load menu reads it when a level is
        // picked.
        menu.loadLevelButton.Up += (s, a) => { loadLevelMenu.play_level_instead_of_load_level = false; loadLevelMenu.Show(); };
        menu.playLevelButton.Up += (s, a) => { loadLevelMenu.play_level_instead_of_load_level = true;  loadLevelMenu.Show(); };
		
		menu.backButton.Up += (s,a) => { mainMenu.Show(); };

        // Copying the normal style into disabledStyle keeps the buttons looking the same when
        // disabled. With no available levels, both buttons are disabled and drawn at half alpha
        // instead.
        menu.playLevelButton.disabledStyle = menu.playLevelButton.style;
        menu.loadLevelButton.disabledStyle = menu.loadLevelButton.style;
        menu.playLevelButton.color = menu.loadLevelButton.color = LevelBehaviour.GetAvailableLevels().Count == 0 ? new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.5f) : UnityEngine.Color.white;
        menu.playLevelButton.disabled = menu.loadLevelButton.disabled = LevelBehaviour.GetAvailableLevels().Count == 0;

	}
}
