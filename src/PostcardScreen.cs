/*
 * Shows a full-screen postcard whose style depends on the chosen city, and closes when any mouse
 * button is released.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class PostcardScreen : AExclusiveMenuPresenter
{
    [Serializable]
    public class MenuContainer : Container
    {
    }
    public MenuContainer screens;

    public Models.Level.eCity city;
    protected override void Init()
    {
        // The style is chosen before base.Init runs.
        PreparePostcard();
        base.Init();

    }
    public void PreparePostcard()
    {
        switch (this.city)
        {
            case Models.Level.eCity.PARIS:
                {
                    this.screens.style = "postcardParis";
                    break;
                }
            case Models.Level.eCity.NEW_YORK:
                {
                    this.screens.style = "postcardNewYork";
                    break;
                }
            case Models.Level.eCity.MOSCOW:
                {
                    this.screens.style = "postcardMoscow";
                    break;
                }
            case Models.Level.eCity.LONDON:
                {
                    this.screens.style = "postcardLondon";
                    break;
                }
            default:
                {
                    // An unknown city only logs a warning and keeps the current style.
                    Debug.LogWarning("Unknown city type! city=" + this.city);
                    break;
                }
        }
    }
    public override void OnGUI()
    {
        base.OnGUI();
        // A depth of -100 draws this GUI in front of GUI with a higher depth.
        GUI.depth = -100;
        
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
        {
            // Releasing any of the three mouse buttons closes the postcard.
            enabled = false;
        }
    }
}
