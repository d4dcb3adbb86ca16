/*
 * Routes "/level/..." paths to the "Level" scene and sets which level the LevelBehaviour loads.
 * args[1] names the mode: "story" takes a chapter level object from args[2], "custom" takes a path
 * string, "survival" clears the name, and "complete" forwards the last story level to
 * "/story/completed". Each argument is first echoed to the stats window with its type.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class LevelSceneController : Obdalio.Modules.Scene.MenuController {
    /// <summary>
    /// Kept across loads so a later "complete" route can report which story level was finished; it
    /// is null until a story level is loaded.
    /// </summary>
    private Models.Chapter.Level currentStoryLevel;

    override public string Path {
        get { return @"/level/((survival)|(complete)|(story)|(custom)/([ A-Za-z0-9/_]+))"; }
    }

    override public string Scene {
        get { return "Level"; }
    }

    override public bool OnSceneLoaded(object[] args) {
		int i = 0;
		foreach (var arg in args) {
			StatsWindowExtensions.updateStats(arg.GetType().FullName + " " + arg.ToString(), "Argument " + i++);
		}

        LevelBehaviour lb = UnityHelpers.FindObjectOfType<LevelBehaviour>() as LevelBehaviour;
        string level = (string)args[1];
        switch (level) {
            case "story":
                // A missing third argument falls through to the error branch.
                if (args.Length < 3) goto default;
                // The story branch expects a Models.Chapter.Level object rather than a string, and
                // uses its path as the level name.
                currentStoryLevel = (Models.Chapter.Level)args[2];
                lb.level_name = currentStoryLevel.path;
                break;

            case "custom":
                if (args.Length < 3) goto default;
                string path = (string)args[2];

                lb.level_name = path;
                break;

            case "complete":
                if (currentStoryLevel != null) {
                    Obdalio.App.Instance.Menu.Execute("/story/completed", new object[] {
                        currentStoryLevel
                    });
                } else {
                    StatsWindowExtensions.updateStats("Don't know what to do :(", "Warning");
                }
                break;

            case "survival":
                Debug.Log("Entering survival Mode!");
                // Survival clears the level name instead of setting one.
                lb.level_name = string.Empty;
                break;

            default: 
                Debug.Log("Could not resolve Level"); 
                StatsWindowExtensions.updateStats("Could not resolve Level", "Fatal Error");
                break;
        }

        // Returns true even for unresolved routes; problems are reported only in the stats window.
        return true;
    }

    override public void Init() {
        
    }
}
