/*
 * Presenter for the loading screen, with a single loading label and no behaviour beyond the base
 * setup.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class LoadingScreen : AExclusiveMenuPresenter
{
    [Serializable]
    public class MenuContainer : Container
    {
        public Label Loading;
    }
    public MenuContainer menu;

    protected override void Init()
    {
        base.Init();
    }
}
