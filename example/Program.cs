// Does the engine's part of a Unity scene: builds the level from the real scripts and plays it from typed commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Load("Level 1");
        Console.WriteLine(Status());
        // ReadLine returns null at end of input, which ends the loop; each command's answer is
        // printed on its own line.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Load(string scene)
    {
        // The builder has to be set first: LoadScene clears every object and then calls it, and a
        // null builder would throw there.
        SceneManager.builder = Build;
        SceneManager.LoadScene(scene);
    }

    // The same level for every scene name, as its scene file would hold it.
    static void Build(string scene)
    {
        // The GameController comes first because the buttons, gems, cherry, signs and door below
        // are all given a reference to it.
        var gc = Make("GameController").AddComponent<GameController>();
        var popup = Make("Popup").AddComponent<Button>();
        popup.gameObject.AddComponent<RectTransform>();
        // The popup's Text sits on a child, so Status reaches it through GetComponentInChildren
        // from the Popup object, which has no Text of its own.
        Make("PopupText", parent: popup.gameObject).AddComponent<Text>();
        var restart = Make("Restart").AddComponent<Button>();
        restart.onClick = gc.RestartLevel;
        var next = Make("Next").AddComponent<Button>();
        next.onClick = gc.Nextlevel;
        // Prefab objects are left inactive, so Find and the frame loop skip them; only their
        // clones run.
        Transform pickup = Prefab("Pickup"), killed = Prefab("EnemyKilled");
        var pop = Sound("PopSound");

        var player = Make("Player", "Player");
        player.AddComponent<Rigidbody2D>();
        // The hurt clip lets a hurt trigger make this animator report PlayerHurt, 0.4 s long, as
        // the current clip until it has played out.
        Animate(player, "PlayerIdle").clips["hurt"] = new AnimationClip { name = "PlayerHurt", length = 0.4f };
        var script = Set(player.AddComponent<Player>(), "gc", gc, "speed", 5f, "pickupDestroyed", pickup, "hurtSound", Sound("HurtSound"));
        // Feet is a child half a unit below the player; contacts on it reach the Player script
        // too, since Contact also messages the owner of the nearest Rigidbody2D up the parents.
        var feet = Make("Feet", parent: player, y: -0.5f);
        Set(feet.AddComponent<FeetScript>(), "jumpHeight", 8, "jumpSound", Sound("JumpSound"));
        Set(feet.AddComponent<AttackScript>(), "enemyKilled", killed, "popSound", pop);
        Set(gc, "scoreText", Label("Coins"), "healthText", Label("Health"), "mainText", Label("Main"), "popupText", popup,
            "bRestart", restart, "bNext", next, "health", 3, "backgroundMusic", Sound("Music"), "gemPickup", Sound("GemSound"),
            "completeSound", Sound("CompleteSound"), "gameOverSound", Sound("GameOverSound"), "popSound", pop, "enemyKilled", killed, "player", script);
        Make("Camera", y: 1).AddComponent<CameraController>().player = player;

        var ground = Make("Ground", "Ground", y: -1);
        Make("Wall", x: 12);
        Make("Gem1", "Gem", x: 3).AddComponent<GemController>().gc = gc;
        Make("Gem2", "Gem", x: 4).AddComponent<GemController>().gc = gc;
        Make("Cherry", "Cherry", x: 5).AddComponent<CherryController>().gc = gc;
        Set(Make("Sign", x: 2).AddComponent<SignController>(), "gc", gc, "signText", "Collect 100 coins to open the door", "signX", 220f);
        Set(Make("NPC", x: -2).AddComponent<NPCController>(), "gc", gc, "signText", "Mind the possum!", "signX", 140f);
        Set(Make("Door", x: 10).AddComponent<DoorScript>(), "gc", gc, "scoreReq", 100, "signX", 160f);
        Make("Pit", "Death", x: -8);
        Make("Flip", "Flip", x: -4);
        Set(Enemy("Possum", 7).AddComponent<PossumController>(), "speed", 1f);
        var frog = Enemy("Frog", -6);
        Animate(frog, "FrogIdle");
        Set(frog.AddComponent<FrogController>(), "jumpHeight", 4f);

        // This Step runs Start on every behaviour; only then is the ground reported touching the
        // feet, a collision each later Step repeats as OnCollisionStay2D until a leave command.
        Engine.Step();
        Engine.Contact(ground, feet, false, "Enter2D");
    }

    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0)
    {
        // With a parent, setting position stores the offset from it, so x and y are world
        // coordinates either way: Feet under the player at the origin gets local (0, -0.5).
        var made = new GameObject(name, tag, parent?.transform);
        made.transform.position = new Vector3(x, y);
        // Every object gets a Collider2D, since a trigger contact passes the other object's
        // Collider2D to the handlers.
        made.AddComponent<Collider2D>();
        return made;
    }

    // Fills serialized fields, as the scene would.
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Names and values alternate: "speed", 5f sets the field speed to 5. The field is
            // looked up on T, public or not; a misspelled name gives null and SetValue then
            // throws.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static Animator Animate(GameObject target, string clip)
    {
        var animator = target.AddComponent<Animator>();
        // Each animated object reports this 0.5 s clip whenever no trigger clip is playing.
        animator.clip = new AnimationClip { name = clip, length = 0.5f };
        return animator;
    }

    static Transform Prefab(string name)
    {
        var prefab = Make(name);
        Animate(prefab, name);
        prefab.AddComponent<AnimateDestroy>();
        prefab.SetActive(false);
        return prefab.transform;
    }

    /// <summary>
    /// The AudioSource takes its object's name, so playing it prints, for example, "sound:
    /// JumpSound".
    /// </summary>
    static AudioSource Sound(string name) => Make(name).AddComponent<AudioSource>();

    static Text Label(string name) => Make(name).AddComponent<Text>();

    static GameObject Enemy(string name, float x)
    {
        var enemy = Make(name, "Enemy", x: x);
        enemy.AddComponent<Rigidbody2D>();
        // The head is a separate child tagged EnemyHead, 0.3 above the body, with the world x
        // repeated so its local x is zero; touching it reaches the enemy's scripts through the
        // enemy's Rigidbody2D.
        Make(name + "Head", "EnemyHead", enemy, x, 0.3f);
        return enemy;
    }

    // Runs one command and answers with the status line, or with what is wrong.
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "";
        // A missing or non-numeric count means one frame; zero or a negative count steps no frame
        // but still answers with the status.
        int frames = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 1;
        switch (command)
        {
            case "right":
            case "left":
            case "crouch":
            case "wait":
                Input.horizontal = command == "right" ? 1 : command == "left" ? -1 : 0;
                if (command == "crouch")
                {
                    Input.held.Add("c");
                }
                for (int i = 0; i < frames; i++)
                {
                    Engine.Step();
                }
                // Input is reset after the frames, so each command starts with no key held.
                Input.horizontal = 0;
                Input.held.Clear();
                break;
            case "jump":
                // GetKeyDown sees space for one frame only, since Step clears the pressed keys at
                // its end.
                Input.pressed.Add("space");
                Engine.Step();
                break;
            case "touch":
            case "bump":
            case "leave":
                var a = GameObject.Find(words.ElementAtOrDefault(1) ?? "");
                // The second name defaults to Player: "touch Gem1" means Gem1 and Player.
                var b = GameObject.Find(words.ElementAtOrDefault(2) ?? "Player");
                if (a == null || b == null)
                {
                    return "no such object in the scene: " + line;
                }
                if (command != "leave")
                {
                    // touch reports a trigger, bump a collision; leave reuses the kind recorded at
                    // enter, looked up with the names in the same order, so "leave Feet Ground"
                    // does not end "bump Ground Feet".
                    Engine.Contact(a, b, command == "touch", "Enter2D");
                }
                else if (Engine.contacts.TryGetValue((a, b), out bool trigger))
                {
                    Engine.Contact(a, b, trigger, "Exit2D");
                }
                else
                {
                    return "not touching: " + line;
                }
                Engine.Step();
                break;
            case "restart":
            case "next":
                var button = GameObject.Find(command == "restart" ? "Restart" : "Next");
                if (button == null)
                {
                    return command + " is not shown";
                }
                button.GetComponent<Button>().onClick();
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    public static string Status()
    {
        // Parts are joined with " | "; the Main text appears only while that Text is enabled, the
        // popup only while Popup is active, since Find skips inactive objects.
        var main = GameObject.Find("Main").GetComponent<Text>();
        var popup = GameObject.Find("Popup");
        var player = GameObject.Find("Player");
        // Counts tags over every object the engine holds, active or not.
        int Count(string tag) => Engine.objects.Count(o => o.CompareTag(tag));
        return string.Join(" | ", new[]
        {
            SceneManager.GetActiveScene().name,
            GameObject.Find("Coins").GetComponent<Text>().text,
            GameObject.Find("Health").GetComponent<Text>().text,
            main.enabled ? main.text : null,
            popup == null ? null : "popup: " + popup.transform.GetComponentInChildren<Text>().text,
            "buttons: " + string.Join(" ", new[] { "Restart", "Next" }.Where(name => GameObject.Find(name) != null)),
            player == null ? "player gone" : $"player {player.transform.position} v {player.GetComponent<Rigidbody2D>().velocity} facing {(player.transform.localScale.x > 0 ? "right" : "left")}",
            "camera " + GameObject.Find("Camera").transform.position,
            $"gems {Count("Gem")} cherries {Count("Cherry")} enemies {Count("Enemy")}",
        }.Where(part => part != null));
    }
}
