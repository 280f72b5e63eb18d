// The start: builds each scene's objects as the editor would, then reads the player's typed lines (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Print reports only those of these PlayerPrefs keys that have been set, each as key=value.
    /// </summary>
    static string[] keys = { "Sound", "Sound1", "LevelsCompleted", "TotalCoins", "GunValue", "Gun0", "Gun1", "Gun2", "Gun3", "Gun4", "Gun5" };
    /// <summary>
    /// Holds the panels of the current scene. Panel fills it and Build empties it, so the "shown:"
    /// part of Print lists only the active panels of the loaded scene.
    /// </summary>
    static List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// These are set only when a level scene is built. Play's enter and exit commands and the level
    /// part of Print read them.
    /// </summary>
    public static GameObject smoke;
    public static Material water;

    /// <summary>
    /// Runs the loading scene's first frame before the first prompt. For each typed line, the first
    /// word is the command and the second, if any, is its argument. An empty line makes words[0]
    /// throw, and that message is printed like any other error. Errors thrown inside a script
    /// method arrive wrapped by reflection, hence the InnerException. State is printed after every
    /// line, failed or not.
    /// </summary>
    public static void Main()
    {
        Engine.Build = Build;
        Engine.Load(0);
        Engine.Step();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Play(words[0], words.Length > 1 ? words[1] : null);
            }
            catch (Exception e)
            {
                Console.WriteLine((e.InnerException ?? e).Message);
            }
            Print();
        }
    }

    /// <summary>
    /// Every command but wait is followed by one frame, so a change made in Update or through
    /// Invoke shows in the next Print. The fallback sends the command to the scene script as an int
    /// when the argument parses as one and as the raw string otherwise: "levelselection 3" passes
    /// 3, "GunSelectBtn Next" passes "Next", and a bare "play" passes null.
    /// </summary>
    static void Play(string command, string arg)
    {
        if (command == "wait")
        {
            Wait(float.Parse(arg));
            return;
        }
        if (command == "score")
        {
            GameManager.instance.score = int.Parse(arg);
        }
        else if (command == "enter" || command == "exit")
        {
            smoke.SendMessage(command == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(arg ?? "Player").GetComponent<Collider>());
        }
        else if (command == "open")
        {
            Find(arg).SetActive(true);
        }
        else
        {
            // The scene's script sits on its first object.
            Engine.objects[0].SendMessage(command, int.TryParse(arg, out int number) ? number : arg);
        }
        Engine.Step();
    }

    public static void Wait(float seconds)
    {
        // Counts frames, not game time: each pass adds FrameTime whatever the time scale. So wait
        // 1 runs 16 frames (time 0 up to 0.9375) and wait 0 runs none.
        for (float time = 0; time < seconds; time += Engine.FrameTime)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Returns the first match in creation order, so a name that all ten maps share, such as wall
    /// or exit, finds map1's. No match throws, and Main prints that message.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }

    /// <summary>
    /// Builds the objects the scene files would hold. The first object made in each scene carries
    /// its script, which Play's fallback reaches as objects[0]. Scene 0 is the loader, scene 1 the
    /// menu, and any other number the level scene.
    /// </summary>
    public static void Build(int scene)
    {
        panels.Clear();
        if (scene == 0)
        {
            loading loader = Make("loading").AddComponent<loading>();
            loader.LoadingBar = Make("LoadingBar").AddComponent<Slider>();
            loader.load = Make("load").AddComponent<Text>();
        }
        else if (scene == 1)
        {
            GameObject menu = Make("Mainmainu");
            menu.AddComponent<AudioSource>();
            Mainmainu script = menu.AddComponent<Mainmainu>();
            Wire(script, "mainPanel LevelSelectionPanel SettingsPanel QuitPanal loadingPanel Modespanal", Panel);
            // The ten level buttons are children of the hidden level panel, so FindObjectsOfType
            // skips them until that panel is shown.
            script.LevelsButton = Enumerable.Range(1, 10).Select(i => Make("Level" + i, script.LevelSelectionPanel).AddComponent<Button>()).ToArray();
            // These sprites are plain objects, not scene objects; Print shows each Image by its
            // sprite's name.
            Wire(script, "SoundOn SoundOff musicOn musicOff", name => new Sprite { name = name });
            Wire(script, "SoundBtn musicbtn", name => Make(name).AddComponent<Image>().gameObject);
            Wire(script, "GunPrice TotalCoins", name => Make(name).AddComponent<Text>());
        }
        else
        {
            GameManager script = Make("GameManager").AddComponent<GameManager>();
            script.level = Make("level");
            script.levels = Make("levels");
            script.doors = new GameObject[10];
            for (int i = 1; i <= 10; i++)
            {
                // Each map gets its children in the order exit, wall, start, so GetChild(0) is the
                // exit and GetChild(1) the wall. The maps start hidden, and the start point at x =
                // 10 × level carries the PlayerPos tag.
                Make("area" + i, script.level);
                GameObject map = Make("map" + i, script.levels);
                map.SetActive(false);
                Make("exit", map, new Vector3(10 * i, 0, 100));
                Make("wall", map).AddComponent<BoxCollider>();
                Make("start", map, new Vector3(10 * i, 1, 0)).tag = "PlayerPos";
                script.doors[i - 1] = Make("door" + i, null, new Vector3(10 * i, 0, 50));
                // Door markers start switched off, and Print lists only enabled markers.
                script.doors[i - 1].AddComponent<MapMarker>().enabled = false;
            }
            GameObject player = Make("Player");
            player.tag = "Player";
            player.AddComponent<BoxCollider>();
            player.AddComponent<AudioSource>();
            // PlayerPos is a child of Player, so PlayerPos.parent is the player's transform, which
            // Print and the tests read.
            script.PlayerPos = Make("PlayerPos", player).transform;
            Wire(script, "completePanel FailPanel Pusepanal DinoContPanal instractionpanal instractionpanal1 instractionpanal2 instractionpanal3 instractionpanal4", Panel);
            Wire(script, "DinoCount Coins", name => Make(name).AddComponent<Text>());
            smoke = Make("smoke");
            smoke.AddComponent<BoxCollider>().isTrigger = true;
            smoke.AddComponent<trigerpartical>();
            smoke.AddComponent<MapMarker>();
            GameObject pond = Make("water");
            pond.AddComponent<Renderer>().materials = new[] { water = new Material() };
            pond.AddComponent<ScrollingUVs>();
        }
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 position = default)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        return made;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = Make(name);
        panel.SetActive(false);
        panels.Add(panel);
        return panel;
    }

    // The inspector's part: each named field of the script gets the object made for it.
    static void Wire(object script, string fields, Func<string, object> make)
    {
        foreach (string field in fields.Split(' '))
        {
            script.GetType().GetField(field).SetValue(script, make(field));
        }
    }

    /// <summary>
    /// Builds one status line joined with " | ". The level part reads doors[5], the object named
    /// door6, under the label "arrow". It also reads the wall (second child) of the current level's
    /// map, so it expects currentLevel to be between 1 and 10.
    /// </summary>
    static void Print()
    {
        List<string> state = new List<string> { "scene " + Application.loadedLevel, "time " + Time.timeScale };
        state.Add("shown: " + Names(panels.Where(p => p.activeSelf)));
        state.AddRange(GameObject.FindObjectsOfType<Text>().Select(t => t.gameObject.name + " " + t.text));
        state.AddRange(GameObject.FindObjectsOfType<Slider>().Select(s => s.gameObject.name + " " + s.value));
        state.AddRange(GameObject.FindObjectsOfType<Image>().Select(i => i.gameObject.name + " " + i.sprite.name));
        state.Add("muted: " + Names(GameObject.FindObjectsOfType<AudioSource>().Where(a => a.mute).Select(a => a.gameObject)));
        state.Add(string.Join(" ", keys.Where(PlayerPrefs.HasKey).Select(k => k + "=" + PlayerPrefs.GetInt(k))));
        if (Application.loadedLevel == 1)
        {
            state.Add("levels open " + Mainmainu.instance.LevelsButton.Count(b => b.interactable));
            state.Add("gun " + Mainmainu.instance.GunActive);
        }
        if (Application.loadedLevel == 2)
        {
            GameManager game = GameManager.instance;
            state.Add("level " + Mainmainu.currentLevel + " map: " + Names(Engine.objects.Where(o => o.name.StartsWith("map") && o.activeSelf)));
            state.Add("hidden: " + Names(Engine.objects.Where(o => !o.activeSelf && (o.name.StartsWith("area") || o.name.StartsWith("door")))));
            state.Add("player " + game.PlayerPos.parent.position + " arrow " + game.doors[5].transform.position);
            state.Add("markers: " + Names(GameObject.FindObjectsOfType<MapMarker>().Where(m => m.enabled).Select(m => m.gameObject)));
            state.Add("smoke " + (smoke.activeSelf ? "on" : "off") + ", wall trigger " + game.levels.transform.GetChild(Mainmainu.currentLevel - 1).GetChild(1).GetComponent<BoxCollider>().isTrigger);
            state.Add("water " + water.GetTextureOffset("_MainTex") + " bump " + water.GetTextureOffset("_BumpMap"));
        }
        Console.WriteLine(string.Join(" | ", state));
    }

    static string Names(IEnumerable<GameObject> objects)
    {
        return string.Join(" ", objects.Select(o => o.name));
    }
}
