/*
 * On iPhone and Android, maps the on-screen buttons to the skater's input manager buttons: jump is
 * set on press and accelerate is copied every frame. On any other platform the component disables
 * itself.
 */
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

public class PlayerInputButtons : APresenter
{

	public Button accelerateButton;
	public Button jumpButton;
	
	ASkater skater;
	protected override void Init()
	{
		base.Init();
		skater = GetComponent<ASkater>();
		if(skater == null)
		{
		    // Without a skater on this object, no handler is wired and Update does nothing.
		    return;
		}
	
		jumpButton.Down += (sender, args) => { 

			Debug.Log("jump button event handler called");
			Singleton<InputManager>.Instance.buttons[skater.jumpButton] =  true;
		}; 
	}
	
	public void Update()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer
           && Application.platform != RuntimePlatform.Android)
		{
			enabled = false;
		}
		
		if(skater == null)
		{
			return;
		}
		
		Singleton<InputManager>.Instance.buttons[skater.accelerateButton] = accelerateButton.Active;
	}

}
