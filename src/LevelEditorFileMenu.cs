/*
 * Draws the editor's file menu: a container holding a load button, a level name field, a reset
 * button and a save button, added in that order. The container is initialised in Init and drawn on
 * each OnGUI, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelEditorFileMenu : Obdalio.APresenter
{
	[System.Serializable]
	public class MenuContainer : Obdalio.GUI.Container
	{
		public Obdalio.GUI.Button loadButton;
		public Obdalio.GUI.TextField levelName;
		public Obdalio.GUI.Button resetButton;
		public Obdalio.GUI.Button saveButton;

		public override void Init()
		{
			Add(loadButton)
				.Add(levelName)
				.Add(resetButton)
				.Add(saveButton);

			base.Init();
		}
	}

	public MenuContainer menu;

	protected override void Init()
	{
		base.Init();
		menu.Init();
	}

	public override void OnGUI()
	{
		base.OnGUI();
		menu.Draw();
	}
}
