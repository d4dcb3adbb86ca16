using UnityEngine;
using Obdalio.Modules.Scene;

[System.Serializable]
public class StorySceneController : Obdalio.Modules.Scene.MenuController {

	public override string Path {
		// args[0] is "play" or "completed"; "completed" gives the finished story level in args[1].
		get { return "/story/(play|completed)"; }
	}

	public override string Scene {
		get { return "Story"; }
	}
	
	public override bool OnSceneLoaded(object[] args) {
		if ((string)args[0] == "completed") {
			Models.Chapter.Level level = (Models.Chapter.Level)args[1];
			GlobalSettings settings = GlobalSettings.Instance;
			int progress = settings.campaign_levelprogress;
			// Only the level the progress stands at moves it on, past a chapter's last level to
			// the next chapter's first.
			if (level.major == settings.GetMajorLevelNumber(progress) && level.minor == settings.GetMinorLevelNumber(progress)) {
				int major = level.major, minor = level.minor + 1;
				if (minor == Models.Chapter.Load(major).levels.Count) {
					major++;
					minor = 0;
				}
				// The setter saves the progress.
				settings.campaign_levelprogress = major * 100 + minor;
				// A new city: its postcard is drawn over the world map. Chapters follow eCity's
				// order, as on the world map.
				if (minor == 0 && major < Models.Story.Instance.chapters.Count) {
					PostcardScreen postcard = UnityHelpers.FindObjectOfType<PostcardScreen>();
					postcard.city = (Models.Level.eCity)major;
					postcard.enabled = true;
				}
			}
		}
		return true;
	}
	
	public override void Init() {
		
	}
}
