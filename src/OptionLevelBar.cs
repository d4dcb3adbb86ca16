/*
 * Pair of less and more buttons that move a progress bar by buttonStepSize on each release; any
 * clamping is left to ProgressBar.Progress. With the default 0.05, twenty presses of the more
 * button raise Progress by 1.0.
 */
using Obdalio.GUI;
using System;

[Serializable]
public class OptionLevelBar : Container
{
	public Button lessButton;
	public Button moreButton;
	
	public ProgressBar level;
	
	public float buttonStepSize = 0.05f;
	
	
	public override void Init ()
	{
		base.Init();
		
		lessButton.Up += new System.EventHandler(
			delegate (System.Object sender, System.EventArgs args) { 
			level.Progress -= buttonStepSize;
		});
		
		moreButton.Up += new System.EventHandler(
			delegate (System.Object sender, System.EventArgs args) { 
			level.Progress += buttonStepSize;
		});
	}
}
