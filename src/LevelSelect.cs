/*
 * Presenter for the level select menu; it binds a background and a picture box and leaves all
 * setup to the base presenter.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;
using System;

[ExecuteInEditMode]
public class LevelSelect : AExclusiveMenuPresenter
{
	[Serializable]
	public class MenuContainer : Container
	{
		public Box	LevelSelectBG;
        public Box LevelSelectEmily;
	}
	
	public MenuContainer	menu;
	
	#region mandatory AMenuPresenter overrides
	
	protected override void Init()
	{	
		base.Init();
	}	
	
	#endregion
}
