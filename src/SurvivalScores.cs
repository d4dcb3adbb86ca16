/*
 * Shows the survival high score table in a grid and lets the player go back or start a survival
 * run. Each row is filled from the global survival high score when the grid builds its elements.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class SurvivalScores : APresenter
{
    [Serializable]
    public class EntryPrototype : Container
    {
        public Label playerName;
        public Label rank;
        public Label score;

        public EntryPrototype() { }

        public EntryPrototype(EntryPrototype ep)
            : base(ep)
        {
            this.rank = ep.rank.Clone() as Label;
            this.playerName = ep.playerName.Clone() as Label;
            this.score = ep.score.Clone() as Label;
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
        public Label title;
        
		public Grid		highscore;

		public Button	backButton;
		public Button	playButton;
		public Button	blocker;
	}
	
    [AView.Exclude]
    public EntryPrototype entryPrototype;
    
    public MenuContainer menu;
    
    #region mandatory APresenter functions
    public override void Awake ()
    {
        // The prototype and the per-row callback are set before base.Awake runs.
        menu.highscore.Prototype = this.entryPrototype;

        menu.highscore.initElementAction = (int i, ref Element g) =>
        {
            EntryPrototype ep = (EntryPrototype)g;
            // Row i shows rank i+1 with the matching entry. Rows beyond the table's entries keep
            // the prototype's text.
            if (i < Singleton<GlobalSettings>.Instance.survival_highscore.entries.Count)
            {
                ep.rank.Text = (i+1).ToString();
                ep.playerName.Text = Singleton<GlobalSettings>.Instance.survival_highscore.entries[i].playerName;
                ep.score.Text = Singleton<GlobalSettings>.Instance.survival_highscore.entries[i].score.ToString();
            }
        };
        base.Awake();
    }


    protected override void Init ()
    {
		base.Init();
		
		// Going back only disables this presenter; playing runs the survival command.
		menu.backButton.Up += (s,a) => { this.enabled = false; };
                
        menu.playButton.Up += (sender, args) => { App.Instance.Menu.Execute("/level/survival"); };
        
	}

    #endregion
}
