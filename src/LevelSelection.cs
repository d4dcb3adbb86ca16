/*
 * Lists the levels of one chapter in a grid. Each row is filled with the level's name, best score
 * and best time from the global high score, and a click opens the level's story. Show loads the
 * chapter for a major number and rebuilds the grid. Every entry is then disabled and re-enabled up
 * to the campaign progress stored in the settings.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;
using System;

[ExecuteInEditMode]
public class LevelSelection : APresenter
{
    [Serializable]
    public class EntryPrototype : Container
    {
        public Button title;
        public Label bestTime;
        public Label bestScore;

        public EntryPrototype() { }

        /// <summary>
        /// Copy constructor used by Clone, so each grid row gets its own cloned title, time and
        /// score views.
        /// </summary>
        public EntryPrototype(EntryPrototype ep)
            : base(ep)
        {
            this.title = ep.title.Clone() as Button;
            this.bestTime = ep.bestTime.Clone() as Label;
            this.bestScore = ep.bestScore.Clone() as Label;
        }
        public override AView Clone()
        {
            return new EntryPrototype(this);
        }
    }
	
	[Serializable]
	public class MenuContainer : Container
	{
		public Box		BG;
		public Grid		levels;
		public Button	backButton;
		public Button	blocker;
	}
	
    [AView.Exclude]
    public EntryPrototype entryPrototype;
    
    public MenuContainer menu;
    
    Models.Chapter currentChapter;
    
    #region custom methods
    
    private void PickLevel(Models.Chapter.Level level)
    {
        // Logs the pick to the stats window, then runs the story command with the level as its
        // argument.
        StatsWindowExtensions.updateStats(string.Format("{0}: {1}({2})",level.minor, level.name, level.path), "Picked Level");
        App.Instance.Menu.Execute("/level/story",level);
    }
    
    
    #endregion
    
    #region mandatory APresenter functions
    public override void Awake ()
    {
        // The prototype and the per-row callback are set before base.Awake runs.
        menu.levels.Prototype = this.entryPrototype;

        menu.levels.initElementAction = (int i, ref Element g) =>
        {
            Debug.Log(g.GetType().FullName);
            EntryPrototype ep = (EntryPrototype)g;
            // Rows past the chapter's level count are logged and left unfilled.
            if (currentChapter.levels.Count <= i)
            {
                Debug.Log("Cannot check index " + i + " " + g.GetType().FullName);
                return;
            }
            // The whole entry starts disabled here; SetupLevelList later enables the title, time
            // and score of unlocked levels.
            ep.disabled = true;
            ep.title.Text = currentChapter.levels[i].name;
            ep.bestScore.Text = "" + Singleton<GlobalSettings>.Instance.highscore.GetScore(currentChapter.levels[i].path);
            ep.bestTime.Text  = "" + Shuffle_.FormatAsTime(Singleton<GlobalSettings>.Instance.highscore.GetTime(currentChapter.levels[i].path));

            // Perfect levels get their own score style.
            ep.bestScore.style = Singleton<GlobalSettings>.Instance.highscore.IsPerfect(currentChapter.levels[i].path) ? "bestScorePerfect" : "bestScore";
            // The handler reads currentChapter when clicked, not when the row was built.
            ep.title.Up += (sender, args) => { PickLevel(currentChapter.levels[i]); };
        };
        base.Awake();
    }


    protected override void Init ()
    {
		base.Init();
		
		menu.backButton.Up += (s,a) => { this.enabled = false; };
        SetupLevelList();
	}

    public void Show(int major)
    {
        // A call while the menu is already visible is ignored. Before the first Init, Init builds
        // the list itself, so it is rebuilt here only once initialized.
        if (this.enabled)
            return;
        this.currentChapter = Models.Chapter.Load(major);
        if (this.initialized)
            SetupLevelList();
        this.enabled = true;
    }

    private void SetupLevelList()
    {
        if (currentChapter != null)
        {
            // With no chapter loaded, the existing elements are kept and only locked again.
            menu.levels.elements.Clear();
            menu.levels.rows = currentChapter.levels.Count;
            menu.levels.Init();
        }
        for (int i = 0; i < menu.levels.elements.Count; i++)
        {
            EntryPrototype ep = menu.levels.elements[i] as EntryPrototype;
            ep.title.disabled = true;
            ep.bestTime.disabled = true;
            ep.bestScore.disabled = true;
        }

        

        int level_up_to = Singleton<GlobalSettings>.Instance.GetMinorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
        int chapter_number = Singleton<GlobalSettings>.Instance.GetMajorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
        Debug.Log("Lvl id = " + chapter_number + "||" + level_up_to);
        // Chapters before the one in progress have every level unlocked; the current chapter is
        // unlocked up to level_up_to, later chapters not at all.
        if (currentChapter.major < chapter_number)
        {
            level_up_to = menu.levels.elements.Count - 1;
        }
        else if (currentChapter.major > chapter_number)
        {
            level_up_to = -1;
        }
        // The bound is inclusive. With progress at chapter 2, level 3: chapter 2 enables rows 0 to
        // 3, chapter 1 enables all rows, and chapter 3 enables none.
        for (int i = 0; i <= level_up_to; i++)
        {
            if (i >= menu.levels.elements.Count)
            {
                Debug.LogError("lvl id out of range");
                break;
            }
            EntryPrototype ep = menu.levels.elements[i] as EntryPrototype;
            ep.title.disabled = false;
            ep.bestTime.disabled = false;
            ep.bestScore.disabled = false;
        }
    }
    #endregion
}
