/*
 * Starts the application. Awake touches the iPhoneUtils singleton, initializes App, passes editor
 * and platform details to GlobalSettings and I18n, and makes every view string go through
 * translation. Outside iPhone and Android it switches to fullscreen at the widest listed
 * resolution. Start registers the scene controllers and opens "/splash".
 */
using UnityEngine;
using Obdalio;

/// <summary>
/// Initializes the Application.
/// </summary>
public class ProductionContext : Obdalio.Modules.Scene.Context {

	void Awake() {
        UnitySingleton<iPhoneUtils>.Instance.nop();   // otherwise the UnitySingleton<iPhoneUtils> will just get optimized out :p

        App.Instance.Init();

        GlobalSettings.application_is_editor = Application.isEditor; 
        I18n.platform_hack_mac = Application.platform; 
        I18n.system_language = Platform.systemLanguage;

        Singleton<I18n>.Instance.GetDefaultLanguage();
        // Strings without a translation are shown unchanged.
        AView.StringModification = (string s)=> {
            if(Singleton<I18n>.Instance.HasTranslation(s))
                return Singleton<I18n>.Instance.GetText(s);
            return s;
        };


        if (!(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)) {
        
        	var resolutions = Screen.resolutions;
        	// Sorted by width, widest first, and the first entry is used; for equal widths the
        	// order of Screen.resolutions decides.
        	var itemMax = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderByDescending(resolutions, x => x.width))[0];
        	Screen.SetResolution(itemMax.width, itemMax.height, true);
        
        }


    }

    void Start() {
        // Every controller is added before the first Execute call, so "/splash" can be matched.
        App.Instance.Menu.Add(new SplashSceneController());
        App.Instance.Menu.Add(new TitleSceneController());     
        App.Instance.Menu.Add(new StorySceneController());
        App.Instance.Menu.Add(new EditorSceneController());
        App.Instance.Menu.Add(new LevelSceneController());
        App.Instance.Menu.Add(new GarageSceneController());
        
        App.Instance.Menu.Execute("/splash");
    }
}
