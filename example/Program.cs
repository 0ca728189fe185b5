/*
 * Drives the game from standard input: each line is one command that changes shared static state,
 * then runs one 1/60 s frame and prints one status line. Main fixes the culture and may take the
 * bottle, bullet and second counts from three arguments. It then registers the two scene builders
 * and loads the empty scene 0 before reading lines until end of input. The pick command loads
 * scene 1, whose builder clones the picked level prefab and creates a GameManager wired to fresh
 * HUD texts, panels and a sound; later commands reach that GameManager only through
 * MonoBehaviour.all.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does Unity's part: builds the menu (scene 0, empty) and the level (scene 1), runs frames, passes on input.
public class Program
{
    // The level scene's inspector values for GameManager.
    public static int bottles = 3;
    public static int bullets = 5;
    public static float seconds = 30;

    public static void Main(string[] args)
    {
        // Parsing and printing use the invariant culture, so an argument or wait value like 2.5
        // reads with a dot on any machine, and floats print the same way.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Any other argument count keeps the current static values, which are the defaults on a
        // first run but whatever an earlier Main call parsed otherwise.
        if (args.Length == 3)
        {
            bottles = int.Parse(args[0]);
            bullets = int.Parse(args[1]);
            seconds = float.Parse(args[2]);
        }
        // Index 0 builds nothing and index 1 builds the level; LoadLevel clears the previous scene
        // before calling one of them.
        Application.scenes = new Action[] { () => { }, Level };
        Application.LoadLevel(0);
        string line;
        // With an empty reader this loop ends at once, so Main returns right after loading scene
        // 0.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Level()
    {
        // For lvv 2 the path is "Prefabs/Lv 2"; the clone is then renamed "Lv2", with no space,
        // which is the name the status line and Find see.
        GameObject level = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Lv " + LevelPick.lvv));
        level.name = "Lv" + LevelPick.lvv;
        // Not stored in a variable: the MonoBehaviour constructor registers it in
        // MonoBehaviour.all, and its Start runs on the next frame.
        new GameManager
        {
            bullet = new Text(),
            bottletext = new Text(),
            timertext = new Text(),
            bottle = bottles,
            bulletc = bullets,
            timercount = seconds,
            Gameover = new GameObject("Gameover"),
            Levelcomplete = new GameObject("Levelcomplete"),
            Levelpause = new GameObject("Levelpause"),
            player = new GameObject("player"),
            gunfirep = new GameObject("gunfirep"),
            bottlehit = new AudioSource { name = "bottlehit" }
        };
    }

    // One command, then one frame and a line of the state.
    public static void Run(string line)
    {
        // An empty or all-space line gives no words, so FirstOrDefault is null and the default
        // case returns with no frame and no output, as any unknown command does.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        KeyCode? key = null;
        switch (w.FirstOrDefault())
        {
            case "pick":
                LevelPick.lvv = int.Parse(w[1]);
                Application.LoadLevel(1);
                break;
            case "wait":
                // wait 2.5 runs 150 frames here; with the shared frame after the switch that makes
                // 151 frames, about 2.52 scaled seconds at timeScale 1.
                for (int k = (int)Math.Round(float.Parse(w[1]) * 60); k > 0; k--)
                {
                    MonoBehaviour.Frame(1 / 60f);
                }
                break;
            case "esc":
                // The key is held only for the shared frame below, so GetKeyDown sees it in
                // exactly one round of Update calls.
                key = KeyCode.Escape;
                break;
            case "click":
                // A snapshot, because the invoked method may load a scene, which clears
                // MonoBehaviour.all during this loop; the name must match a public parameterless
                // method exactly, and an unknown name does nothing.
                foreach (GameManager m in MonoBehaviour.all.OfType<GameManager>().ToArray())
                {
                    typeof(GameManager).GetMethod(w[1])?.Invoke(m, null);
                }
                break;
            case "shot":
                // The flag and the lowered counter are set before the frame, so that frame's
                // Update sees both.
                Gun.isper = true;
                GameManager.bulletcount--;
                break;
            case "hit":
                Hit_Normal.ishit = true;
                GameManager.bottlecount--;
                break;
            case "isbullet":
                Gun.isbullet = true;
                break;
            case "pref":
                PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                break;
            default:
                return;
        }
        MonoBehaviour.Frame(1 / 60f, key);
        // In scene 0 there is no GameManager, so g is null and the three HUD parts print as empty
        // strings.
        GameManager g = MonoBehaviour.all.OfType<GameManager>().FirstOrDefault();
        // The tail lists the names of active scene objects in creation order; objects turned off
        // with SetActive drop out.
        Console.WriteLine("scene " + Application.loadedLevel + " | HUD " + g?.bullet.text + " " + g?.bottletext.text + " " + g?.timertext.text
            + " | timeScale " + Time.timeScale + " | Levelcc " + PlayerPrefs.GetInt("Levelcc", 0) + " | " + string.Join(" ", GameObject.scene.Where(o => o.activeSelf).Select(o => o.name)));
    }
}
