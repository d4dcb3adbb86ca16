/*
 * Process-wide settings object. It is built on the first access to Instance, either by
 * XML-deserializing a Resources text asset or through the private constructor. It holds the GUI
 * skin, which is persisted by name through Skin, the menu and scene modules, and a name-keyed
 * dictionary of further modules. Init starts menu, scene and then each registered module.
 * getSettings writes the current state back out as XML.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

using Obdalio.DS;
using MenuModule = Obdalio.Modules.Menu.Module;
using SceneModule = Obdalio.Modules.Scene.Module;

namespace Obdalio {
  [Serializable]
  public sealed class App {

    public static uint DEBUG_LEVEL = 1;

    /// <summary>
    /// Built once and shared by Instance for reading and by getSettings for writing.
    /// </summary>
    private static XmlSerializer serializer = new XmlSerializer(typeof(App));
    private bool gui_skin_patched;

    [XmlIgnore]
    public GUISkin skin_;
    [XmlIgnore]
    public GUISkin skin {
      get { return skin_; }
      set { skin_ = value; }
    }

    /// <summary>
    /// Serialized in place of skin: the getter writes the skin's name. The setter searches all
    /// loaded GUISkin objects for that name; if several match, the last one wins, and if none
    /// match, skin keeps its previous value.
    /// </summary>
    public string Skin {
      get { return skin == null ? string.Empty : skin.name; }
      set {
        GUISkin[] guiskins = (GUISkin[])Resources.FindObjectsOfTypeAll(typeof(GUISkin));
        foreach (GUISkin guiskin in guiskins) {
          if (guiskin.name == value) {
            skin = guiskin;
          }
        }
      }
    }

    private MenuModule menu;
    public MenuModule Menu {
      get { return menu; }
      set { menu = value; }
    }

    private SceneModule scene;
    public SceneModule Scene {
      get { return scene; }
      set { scene = value; }
    }

    private XmlSerializableDictionary<string, AModule> modules;
    public XmlSerializableDictionary<string, AModule> Modules {
      get { return modules; }
      set { modules = value; }
    }

    public void AddModule(AModule m) {
      // Module names must be unique: a second module with the same name throws rather than
      // replacing the first.
      if (modules.ContainsKey(m.Name()))
        throw new ApplicationException("Module with the name " + m.Name() + " already attached.");
      else
        modules.Add(m.Name(), m);
    }

    public T GetModule<T>(string n) where T:AModule {
      // The cast throws if the module stored under that name is not of type T.
      return (T)modules[n];
    }

    private static App instance;
    private App() {
      modules = new XmlSerializableDictionary<string, AModule>();
      menu    = new MenuModule();
      scene   = new SceneModule();
    }

    public void Init() {
      // Menu and scene start before the dictionary modules, which start in the dictionary's
      // enumeration order.
      menu.Init();
      scene.Init();
      foreach (KeyValuePair<string, AModule> kvp in modules)
        kvp.Value.Init();
    }

    public string getSettings() {
      TextWriter tw = new StringWriter();
      serializer.Serialize(tw, this);
      return tw.ToString();
    }

    public static App Instance {
      get {
        // Created lazily with no locking; the first access decides whether the settings come from
        // the asset or from defaults.
        if (instance == null) {
          TextAsset ta = (TextAsset)Resources.Load("Obdalio/App.xml");
          if (ta == null) {
            instance = new App();
          } else {
            instance = (App)serializer.Deserialize(
              new StringReader(ta.text)
            );
          }
        }
        return instance;
      }
    }
  }
}
