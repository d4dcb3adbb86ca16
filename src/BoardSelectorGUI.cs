/*
 * Turns horizontal touch drags into one-step moves of the board carousel on the same GameObject.
 * Drag movement adds up until its size reaches touchDeltaTreshold; then the selection steps one
 * board against the drag direction and the total resets. The handler is subscribed to the
 * TouchManager in Start and removed in OnDestroy.
 */
using UnityEngine;


public class BoardSelectorGUI : Obdalio.APresenter {

    [System.Serializable]
    public class Selectors : Obdalio.GUI.Container {

    }

	
	
	public Selectors selectors;
	
	private BoardSelectorBehaviour bsb;
	
	/// <summary>
	/// Running total of horizontal drag since the last step; each event's delta is truncated to an
	/// int before it is added.
	/// </summary>
	private int lastDelta = 0;
	public int touchDeltaTreshold = 50;

	public void handleTouch(object sender, System.EventArgs args) 
	{
		// Fetched on first use from the same GameObject.
		if(bsb == null)
			bsb = gameObject.GetComponent<BoardSelectorBehaviour>();
		
		TouchManager.Touch touch = (args as TouchManager.TouchEventArgs).touch;
		
		lastDelta += (int)touch.deltaPosition.x;
		int blah = Mathf.Abs(lastDelta);
		if(blah >= touchDeltaTreshold)
		{
			// lastDelta / blah is +1 or -1, so a drag totalling +50 calls MoveBy(-1) and selects
			// the board to the left.
			bsb.MoveBy( -(lastDelta / blah) );
			lastDelta = 0;
		}
	}
	
	
	public void Start() {
		UnitySingleton<TouchManager>.Instance.TouchInProgress  += handleTouch;
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		
		UnitySingleton<TouchManager>.Instance.TouchInProgress  -= handleTouch;
	}
}
