/*
 * Base for menus of which only one is shown at a time. Show walks every registered presenter and
 * sets Visible true on the one whose id matches this one and false on all the others. Each real
 * change of Visible calls OnShow or OnHide, which enable or disable the component and drive the
 * connected object's animations. Init also makes button views play a click sound when they change
 * while not active.
 */
using UnityEngine;

public abstract class AExclusiveMenuPresenter : Obdalio.APresenter
{
	public GUISkin guiSkin;
	public GameObject connectedGO;

	protected static AExclusiveMenuPresenter currentPresenter = null;
	
	private bool visible;

	protected override void Init ()
	{
		base.Init();
		Obdalio.App.Instance.skin = guiSkin;
		
		visible = enabled;
		
		foreach(Obdalio.AView v in views) {
			v.Change += new System.EventHandler(
				delegate(System.Object sender, System.EventArgs args) {
					if((sender is Obdalio.GUI.Button) && !(sender as Obdalio.GUI.Button).Active)
						MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.BUTTON_CLICK);
			});
		}
	}

	public override void OnGUI ()
	{
		base.OnGUI ();
	}
	
	protected virtual bool Visible {
		get { return visible; }
		set {
			// Setting the same value again returns here, so OnShow and OnHide run only on an
			// actual change.
			if(visible == value) return;
			if((visible=value)) {
				OnShow();
			} else {
				OnHide();
			}
		}
	}
	
	static System.EventHandler bg;

	public virtual void OnShow () { 
		enabled = true;
		if(connectedGO!=null) {
			// An inactive object is switched on; an active one cross-fades to In. In both cases
			// Loop is queued to play after.
			if(!connectedGO.active) 
				connectedGO.SetActiveRecursively(true);
			else
				connectedGO.animation.CrossFade("In");
			connectedGO.animation.CrossFadeQueued("Loop");
		}
		currentPresenter = this;
	}
	public virtual void OnHide () { 
		enabled = false;
		if(connectedGO!=null)
			connectedGO.animation.CrossFade("Out");
	}
	
	public void Hide () { Visible = false; }
	public void Show () {
		foreach(Obdalio.APresenter p in Obdalio.APresenter.registry.Values) {
			if(p is AExclusiveMenuPresenter)
				(p as AExclusiveMenuPresenter).Visible = p.id == id;
		}
	}
}
