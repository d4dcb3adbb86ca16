/*
 * Creates a new editor level: the player types a name and cycles through the cities. OK starts the
 * editor with both, unless the name is empty or a level file with that name already exists. Errors
 * appear in a label that fades out over three seconds.
 */
using Obdalio;
using Obdalio.GUI;
using System;

[UnityEngine.ExecuteInEditMode]
public class NewLevelMenu : AExclusiveMenuPresenter
{

    static string valid_chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789 ";

    [Serializable]
	public class MenuContainer : Container
	{
		public Label	LevelNameLabel;		
		public Label	LevelBGLabel;		
		public TextField NewLevelName;
	    public Label    ErrorLabel;
	    public Label        CityLabel;
	    public Button       PrevButton;
	    public Button       NextButton;

	    public Button	okButton;
	    public Box      okIcon;
                
                
		public Button	backButton;
		public Box		backIcon;
        
        public Label    errorMessage;
	}

    public MenuContainer    menu;

    Models.Level.eCity currentCity;
    AExclusiveMenuPresenter levelMenu;

    public void Start()
    {
        levelMenu = (AExclusiveMenuPresenter)FindObjectOfType(typeof(TitleMenuLevel));
    }

    private void changeCity(int delta)
    {
        int num_cities = 4;
        // Adding num_cities keeps the operand non-negative before the modulo. From city 0, a delta
        // of -1 gives (0-1+4)%4 = 3.
        this.currentCity = (Models.Level.eCity)(((int)this.currentCity + delta + num_cities) % num_cities);
        this.menu.CityLabel.Text = this.currentCity.ToString();
    }

    void Update()
    {
        // Alpha drops by deltaTime/3 each frame, so a fully opaque message fades out in three
        // seconds; PostError resets it to opaque white.
        menu.errorMessage.color = new UnityEngine.Color(menu.errorMessage.color.r,
                                                             menu.errorMessage.color.g,
                                                             menu.errorMessage.color.b,
                                                             UnityEngine.Mathf.Clamp01(menu.errorMessage.color.a - UnityEngine.Time.deltaTime / 3.0f));
    }

    private void PostError(string message)
    {
        this.menu.errorMessage.Text = Localize_.Localize(message);
        this.menu.errorMessage.color = UnityEngine.Color.white;
    }

    protected override void Init ()
    {

        // The placeholder name is localized before the base setup runs.
        this.menu.NewLevelName.val = Localize_.Localize(this.menu.NewLevelName.val);
        base.Init();
        this.changeCity(0);
        menu.PrevButton.Up += (s, a) => { changeCity(-1); };
        menu.NextButton.Up += (s, a) => { changeCity(1); };
        // The error label starts fully transparent until the first PostError.
        menu.errorMessage.color = new UnityEngine.Color(0, 0, 0, 0);
        menu.okButton.Up      += (s,a) => { 
            if (this.menu.NewLevelName.val == string.Empty)
            {
                    PostError("Enter a name for your level!");
                    return;
            }
            try
            {
                // A successful read means the file exists. Only the file-not-found or
                // directory-not-found exceptions lead to creating the level; any other exception
                // is rethrown.
                Singleton<Platform>.Instance.LoadTextFileFromWritePath("xml/levels/" + this.menu.NewLevelName.val + ".xml", false);
                PostError("Level already exists!");
            }
            catch (Exception e)
            {
                if (e is System.IO.FileNotFoundException || e is System.IO.DirectoryNotFoundException) {
                    App.Instance.Menu.Execute("/editor/new/" + menu.NewLevelName.val + "/" + currentCity.ToString()); 
                }
                else
                    throw e;
            }
        
        };
        
        menu.backButton.Up    += (s,a) => { levelMenu.Show();	};
		
        menu.NewLevelName.Change += (sender, args) => { 
            // Names are capped at 24 characters and cleaned on every change.
            menu.NewLevelName.val = menu.NewLevelName.val.Substring(0, UnityEngine.Mathf.Min(24, menu.NewLevelName.val.Length));

            menu.NewLevelName.val = UnityHelpers.Cleaned(menu.NewLevelName.val);
        };
	}
}
