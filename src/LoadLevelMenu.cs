/*
 * Shows every available level as a scrollable list of buttons. A click either plays the level or
 * loads it into the editor, depending on a flag the caller sets before Show. The list is rebuilt
 * on every show after the first.
 */
using System.Collections.Generic;
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

[ExecuteInEditMode]
public class LoadLevelMenu : AExclusiveMenuPresenter
{
    [System.Serializable]
    public class MenuContainer : ScrollContainer
	{
		public Box	BG;
	    public Grid levels;
	}

    public Box MenuBG;

    [AView.Exclude]
    public Button levelButtonPrototype;

    public MenuContainer menu;

    public Box OverlayEdge1;
    public Box OverlayEdge2;

    public Button backButton;
    
    AExclusiveMenuPresenter levelMenu;
    List<string> levels;

    public bool play_level_instead_of_load_level;

    #region custom methods
    
    /// <summary>
    /// TitleMenuLevel's play and load buttons set play_level_instead_of_load_level before showing
    /// this menu.
    /// </summary>
    private void PickLevel(string path)
	{
        if (play_level_instead_of_load_level)
        {
            App.Instance.Menu.Execute("/level/custom/" + path);
        }
        else
        {
            App.Instance.Menu.Execute("/editor/load/" + path);
        }
	}
	
    #endregion
    public void Start()
    {
        levelMenu = (AExclusiveMenuPresenter) FindObjectOfType(typeof(TitleMenuLevel));
        menu.levels.Prototype = this.levelButtonPrototype;
    }

    #region mandatory APresenter functions

    protected override void Init()
	{
		base.Init();
		
		backButton.Up += (s,a) => { levelMenu.Show();	};

        menu.levels.initElementAction = (int i, ref Element g) =>
        {
            Button b = (Button)g;
            if (levels.Count <= i)
            {
                Debug.Log("Cannot check index " + i + " " + g.GetType().FullName);
                return;
            }
            b.Text = levels[i];
            b.Up += (sender, args) => { PickLevel(levels[i]); };
        };

        ResetGrid();
    }

    private void ResetGrid()
    {
        levels = LevelBehaviour.GetAvailableLevels();
        menu.levels.elements.Clear();
        menu.levels.rows = levels.Count;
        // The grid and the scroll area grow to fit all rows: 7 levels with 40-high prototype
        // buttons give a height of 280.
        menu.levels.dimension.height = menu.levels.rows * this.levelButtonPrototype.dimension.height;
        menu.innerDimension.height = menu.levels.dimension.height;
        
        menu.levels.Init();
    }

    public override void OnShow()
    {
        // Before initialization, Init builds the grid itself.
        if(initialized)
            ResetGrid();

        base.OnShow();
    }
	
	#endregion
    
    
}
