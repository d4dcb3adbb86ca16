/*
 * Runs the end-of-level result sequence. Each time the menu is shown, a coroutine finds the
 * player, level, score counter and timer in the scene. It then reveals the time bonus, combo,
 * score and perfect bonus one step at a time, counting each into the shared total_score. The total
 * is compared with the stored high score: normal levels save it right away, while survival mode
 * only opens the name entry. The OK and restart buttons stay hidden until the sequence ends, and
 * OK then stores a survival entry if a name was typed and moves on to the next menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;


[ExecuteInEditMode]
public class LevelResultMenu : AExclusiveMenuPresenter
{
    /// <summary>
    /// DialogMain hides, shows and fills these views, so the perfect, bonus, level time, name entry
    /// and high score parts change from run to run.
    /// </summary>
    [Serializable]
    public class ResultContainer : Container
    {
        public Box      BG;
        public Box      EmilyBG;
        
        public Label    titleLabel;
        
        public Label    pointHead;
        public Label    pointLabel;   
        public Label    NewHighscoreLabel; 
        
        public Label    comboHead;
        public Label    comboLabel;
        
        public Label    BonusHead;
        public Label    BonusLabel;       
        
        public Label    YourName;
        public TextField NameEntry;       
        public Label    HighScoreHead;
    	public Label    HighScoreLabel;
        
        // time taken to finish the level
        public Label    LevelTimeHead;
        public Label    LevelTimeLabel;
        public Label    PerfectLabel;
        public Box      PerfectIcon;
        
        public Button   okButton;
		public Button   restartButton;
    }

    [Serializable]
    public class NewBoardContainer : Container
    {
        public Box      newBoardBG;
        public Label    newBoard;
    }

    
    public ResultContainer	menu;
    public NewBoardContainer newBoardContainer;
    
    #region animation properties
    
    /// <summary>
    /// Custom numeric format with no decimal places, so every counter shows a whole number.
    /// </summary>
    static string COUNTER_FORMAT = "{0:0}";
    
    /// <summary>
    /// Running total for the current result screen: DialogMain resets it, IncreaseScoreCounter
    /// grows it, and OnOkButtonPressed reads it when a survival entry is added.
    /// </summary>
    private int total_score = 0;
    
    /// <summary>
    /// Set from outside before the menu shows; when true, the sequence shows the new board tag with
    /// the background chosen by SkinId.
    /// </summary>
    public bool ShowBoardUnlocked { get; set; }
    
    public int SkinId { get; set; }
    
    #endregion

    #region mandatory AMenuPresenter overrides
    
    protected override void Init()
    {	
    	base.Init();
        
        // The handlers are added once, in Init, but the buttons can only be used after DialogMain
        // unhides them at the end of the sequence.
        menu.okButton.Up      += (sender, args) => { OnOkButtonPressed(); };
		menu.restartButton.Up += (sender, args) => { OnRestartButtonPressed(); };
    }
    
    public override void OnShow()
    {
        base.OnShow();
        
        // Each show starts a fresh run, and total_score is reset inside it.
        StartCoroutine(DialogMain());
    }
    
    #endregion
    
    #region custom methods
    
    /// <summary>
    /// Counts score_add into the point label in steps of 100, taking about two seconds whatever the
    /// amount: there are score_add/100 steps, each waiting 200/score_add seconds. For 5000 that is
    /// 50 steps of 0.04 s.
    /// </summary>
    private IEnumerator IncreaseScoreCounter(int score_add)
    {
        float dt = 0.0f;

        // When score_add is below 100 the loop body never runs, so the wait and the division are
        // skipped and the amount is simply added below.
        for(int i=0;i<score_add/100;i++)
        {
            menu.pointLabel.Text = string.Format(COUNTER_FORMAT, total_score + i*100);

            // dt grows by 200/score_add per step, and the sound plays once dt passes 0.1. With
            // 5000 (0.04 per step) it fires on steps 3, 6, 9 and so on.
            if( dt > 0.1f )
            {
                MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.ITEM_SCORE_BONUS);
                dt = 0.0f;
            }

            dt += 200.0f/(float)score_add;
            yield return new WaitForSeconds(200f/score_add);
        }

        // The loop only shows whole hundreds below the target; this line adds the full amount,
        // remainder included. For 1250 the loop ends showing +1100, and this line then shows
        // +1250.
        total_score += score_add;
        menu.pointLabel.Text = string.Format(COUNTER_FORMAT, total_score);
    }
    
    private IEnumerator DialogMain()
    {
        float delay = 1.0f;

        total_score = 0;

        // The scene objects are looked up again on every run, and the rest of the sequence expects
        // each of them to be present.
        Player player = UnityHelpers.FindObjectOfType<Player>();
        ASkater skater = UnityHelpers.FindObjectOfType<ASkater>();
        LevelBehaviour level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
        ScoreCounter score = UnityHelpers.FindObjectOfType<ScoreCounter>();
        TimerBehaviour timer = UnityHelpers.FindObjectOfType<TimerBehaviour>();

        // disable okButton
        menu.okButton.Hidden                = true;
        menu.NameEntry.Hidden               = true;
        menu.YourName.Hidden                = true;
        menu.PerfectIcon.Hidden             = true;
        menu.PerfectLabel.Hidden            = true;
        menu.restartButton.Hidden           = true;
        
        // don't show level time in survival mode
        menu.LevelTimeHead.Hidden = menu.LevelTimeLabel.Hidden = level.level_name == "__survival_level__";
        
        // initiate counter labels
        menu.pointLabel.Text = menu.comboLabel.Text = string.Format(COUNTER_FORMAT, 0);
        
        // -------------------------------------------------------------
        // get highscore before updating anything

        int old_high_score = Singleton<GlobalSettings>.Instance.highscore.GetScore(level.level_name);

        // In survival mode, the per-level value read above is replaced by the survival table's top
        // score.
        if(level.level_name == "__survival_level__")
        {
            old_high_score = Singleton<GlobalSettings>.Instance.survival_highscore.higestScore;

            menu.titleLabel.Text = "learn to play!!!";
        }
        else
        {
            menu.titleLabel.Text = "Level accomplished!!";
        }
       
        // Shows the best score stored before this run; it is overwritten only if this run sets a
        // new high score.
        menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, old_high_score);
        
        // -------------------------------------------------------------

        // bounds-check level-time
        float level_time = Mathf.RoundToInt(Mathf.Clamp(timer.GetTime(),0.0f,1000000.0f));

        // update level time label
        menu.LevelTimeLabel.Text = Shuffle_.FormatAsTime(level_time);

        // Both tags start hidden and appear later only when earned.
        SetNewHighscoreVisible(false);
        SetNewBoardTagVisible(false);


        // Each second under 50 earns 1000 points. A level_time of 38 gives 12 bonus seconds and
        // 12000 points; 50 or more gives 0.
        int bonus_seconds = Mathf.RoundToInt(Mathf.Clamp(50.0f-level_time, 0.0f, 100000000.0f));

        if(level.level_name != "__survival_level__")
        {
            menu.BonusHead.Hidden = false; menu.BonusLabel.Hidden = false;
            // The bonus is revealed in three stages, one delay apart, before it is counted into
            // the total.
            menu.BonusLabel.Text = string.Format("50s-{0}s={1}s", Mathf.RoundToInt(level_time), bonus_seconds);
            yield return new WaitForSeconds(delay);

            menu.BonusLabel.Text = string.Format("{0}x1000={1}", bonus_seconds, bonus_seconds * 1000);
            yield return new WaitForSeconds(delay);

            menu.BonusLabel.Text = string.Format("{0}", bonus_seconds * 1000);
            yield return new WaitForSeconds(delay);

            // Yielding on the nested coroutine waits for the count to finish before the next step
            // starts.
            yield return StartCoroutine(IncreaseScoreCounter(bonus_seconds * 1000));
        }
        else
        {
            menu.BonusHead.Hidden = true; menu.BonusLabel.Hidden = true;
        }

        menu.comboLabel.Text = string.Format(COUNTER_FORMAT, score.HighestCombo);
        yield return new WaitForSeconds(delay);

        // The level score is added after the time bonus, so the counter carries on from the bonus
        // total.
        yield return StartCoroutine( IncreaseScoreCounter(score.Score) );

        // if perfect...
        if( player.respawn_counter <= 2 )
        {
            // Two or fewer respawns count as perfect: the run gets 5000 extra points, and the
            // level is marked perfect and saved at once, separately from the high score check
            // below.
            menu.PerfectLabel.Hidden = false; menu.PerfectIcon.Hidden = false;
            yield return new WaitForSeconds(delay);

            yield return StartCoroutine(IncreaseScoreCounter(5000));

            Singleton<GlobalSettings>.Instance.highscore.SetPerfect(level.level_name);
            Singleton<GlobalSettings>.Instance.SaveScore();
        
        }

        // if board is unlocked
        if(ShowBoardUnlocked)
        {
            // Board style names are one-based and two digits wide, so SkinId 3 selects "Board04".
            newBoardContainer.newBoardBG.style = "Board" + string.Format("{0:00}", SkinId+1);
            SetNewBoardTagVisible(true);
            
            MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.ITEM_NEW_BOARD);
            yield return new WaitForSeconds(delay);

        }

        if(level.level_name == "__survival_level__")
        {
            // Beating the lowest stored survival score is enough to get onto the table. Nothing is
            // stored here; OnOkButtonPressed adds the entry once a name is typed.
            if( total_score > Singleton<GlobalSettings>.Instance.survival_highscore.lowestScore )
            {
                // print new highscore-notification
                SetNewHighscoreVisible(true);

                // user input for playername!!!
                menu.NameEntry.Hidden               = false;
                menu.YourName.Hidden                = false;
                menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, total_score);

                yield return new WaitForSeconds(delay);
            }
        }
        else
        {
            // The comparison uses the value read at the start of the run. An equal score does not
            // replace the stored one.
            if( total_score > old_high_score)
            {
                // print new highscore-notification
                SetNewHighscoreVisible(true);

                // set highscore

                UpdateHighScore(total_score, level_time);

                menu.HighScoreLabel.Text = string.Format(COUNTER_FORMAT, total_score);
                
                yield return new WaitForSeconds(delay);
            }
        }

        // Restart is offered only outside survival mode. OK appears last in both modes, so the
        // player cannot leave before the total is final.
        if(level.level_name != "__survival_level__")
        {
            menu.restartButton.Hidden = false;
        }
        menu.okButton.Hidden      = false;
    }

    /// <summary>
    /// Writes the score and time for the current level into the global high score and saves it;
    /// seconds is the rounded, clamped level time from DialogMain.
    /// </summary>
    void UpdateHighScore(int score, float seconds)
    {
        LevelBehaviour level = UnityHelpers.FindObjectOfType<LevelBehaviour>();

        Singleton<GlobalSettings>.Instance.highscore.SetScore(level.level_name ,score);
        Singleton<GlobalSettings>.Instance.highscore.SetTime(level.level_name ,seconds);
        Singleton<GlobalSettings>.Instance.SaveScore();
    }

    private void OnOkButtonPressed()
    {
        // survival mode... save before
        LevelBehaviour level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
        // An entry is stored only in survival mode while the name field is active. An empty name
        // shows a notice and returns, leaving the menu open for another try.
        if( level.level_name == "__survival_level__" && !menu.NameEntry.disabled )
        {
            if(menu.NameEntry.val==string.Empty)
            {
                NotifyUserBehaviour.Notify2(Localize_.Localize("enter_survival_highscore_name"));
                return;
            }

            SurvivalHighscore highscore = Singleton<GlobalSettings>.Instance.survival_highscore;
            highscore.AddEntry(menu.NameEntry.val, total_score);
            // After AddEntry, the changed table is assigned back into the settings.
            Singleton<GlobalSettings>.Instance.survival_highscore = highscore;
        }
        
        Player player = UnityHelpers.FindObjectOfType<Player>();
        if(player != null)
        {
            player.EnableInput();
        }
        
        Visible = false;
        
        // In the editor scene the player is simply restarted. Elsewhere, survival levels and
        // levels without meta data go to the story menu, and any other level runs the
        // level-complete command.
        if(Application.loadedLevelName == "Editor")
        {
            player.Restart();
        }
        else
        {
            if(UnityHelpers.FindObjectOfType<LevelBehaviour>().IsInSurvivalMode() || UnityHelpers.FindObjectOfType<LevelBehaviour>().level_meta_data == null)
            {
                App.Instance.Menu.Execute("/story/play");
            }
            else
            {
                var result = App.Instance.Menu.Execute("/level/complete");
                // ExecutionResult is tested as a set of flags; a zero Found bit means no command
                // matched, so the level restarts instead.
                if((result & Obdalio.Modules.Menu.ExecutionResult.Found) == 0)
                {
                    player.Restart();
                }
            }
        }
        
    }
    
    private void OnRestartButtonPressed()
    {
        Player player = UnityHelpers.FindObjectOfType<Player>();
        
        // The menu is hidden before the restart, so the restarted level is not covered by it.
        Visible = false;
        player.Restart();
    }
    
    void Update()
    {
        // While the name field is active, its text is cut to 12 characters and passed through
        // UnityHelpers.Cleaned every frame, so the stored name never grows past that length.
        if(!menu.NameEntry.disabled)
        {
            menu.NameEntry.val = menu.NameEntry.val.Substring(0, Mathf.Min(12, menu.NameEntry.val.Length));

            menu.NameEntry.val = UnityHelpers.Cleaned(menu.NameEntry.val);
        }
        
       	// check for editor-menu
       	if(Application.loadedLevelName == "Editor" && UnityHelpers.FindObjectOfType<EditorMenu>() != null && UnityHelpers.FindObjectOfType<EditorMenu>().enabled)
       	{
       		// editor-menu is activated so leave this menu
       	    enabled = false;
       	}
    }

    /// <summary>
    /// Shows or hides the new board label and its background together.
    /// </summary>
    public void SetNewBoardTagVisible(bool visible)
    {
        newBoardContainer.newBoard.Hidden   = !visible;
        newBoardContainer.newBoardBG.Hidden = !visible;
    }

    public void SetNewHighscoreVisible(bool visible)
    {
        menu.NewHighscoreLabel.Hidden = !visible;
    }


    #endregion
    
}
