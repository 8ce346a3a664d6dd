// The host's part, that the Unity engine plays in a real build: builds the two scenes, feeds the
// frames the keys and mouse of each typed line, and prints what the screen shows after it.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Words equal to one of these go into Input.held as typed; they are the names the Input stub
    /// checks for axes and presses.
    /// </summary>
    static readonly string[] keys = { "w", "a", "s", "d", "up", "down", "left", "right", "space", "e" };

    /// <summary>
    /// Reads lines until input ends and prints one screen line for each; Load comes first, as Play
    /// needs an active scene.
    /// </summary>
    public static void Main()
    {
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line));
        }
    }

    /// <summary>
    /// Intro is first in build order, so it is built at once; calling this again removes every
    /// object.
    /// </summary>
    public static void Load() => SceneManager.Register(("Intro", Intro), ("Arena", Arena));

    /// <summary>
    /// Holds the line's keys and mouse button for its frames ("*N", else one), then tells the screen.
    /// </summary>
    public static string Play(string line)
    {
        // Without "*N" one frame runs; "*0" or a negative count runs none, yet the screen still
        // prints.
        int frames = 1;
        // Keys are held only for this line's frames. A press is a key that was not held the frame
        // before, so "e" typed on two lines in a row presses once.
        Input.held.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Read with the invariant culture: "@1.5,-2" puts the mouse at (1.5, -2).
            string[] at = word.TrimStart('@').Split(',');
            if (keys.Contains(word) || word == "click")
            {
                // "click" is stored as "mouse0", the name GetMouseButton(0) checks.
                Input.held.Add(word == "click" ? "mouse0" : word);
            }
            else if (word[0] == '@' && at.Length == 2 && float.TryParse(at[0], CultureInfo.InvariantCulture, out float x) && float.TryParse(at[1], CultureInfo.InvariantCulture, out float y))
            {
                // Unlike the keys, the mouse stays where the last "@" word put it.
                Input.mousePosition = new Vector2(x, y);
            }
            else if (word[0] == '*' && int.TryParse(word[1..], out int count))
            {
                frames = count;
            }
            else
            {
                // Words like "*", "@5" or a misspelt key are reported and skipped; the rest of the
                // line still plays.
                Console.Error.WriteLine("unknown input: " + word);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
        return Screen();
    }

    /// <summary>
    /// Reports the scene name, then a part for each of the first active player, button and game
    /// manager found, each left out when missing, then the live counts.
    /// </summary>
    static string Screen()
    {
        var pm = Object.FindObjectOfType<playerMovment>();
        var gm = Object.FindObjectOfType<GameManager>();
        var button = Object.FindObjectOfType<ClickButton>();
        return SceneManager.GetActiveScene().name
            + (pm == null ? "" : FormattableString.Invariant($" | player {pm.transform.position.x:0.00},{pm.transform.position.y:0.00} health {pm.healthBar.slider.value} stamina {pm.staminaBar.slider.value:0.00}"))
            + (button == null ? "" : " | press E " + (button.pressE.activeSelf ? "shown" : "hidden"))
            + (gm == null ? "" : $" | {gm.score_text.text} / {gm.score_text_t.text} / {gm.high_score_text_t.text} | game over " + (gm.homeScreen.activeSelf ? "shown" : "hidden"))
            + $" | enemies {Count<Enemy>()} coins {Count<Coin>()} projectiles {Count<projectile>()}";
    }

    static int Count<T>() => Object.FindObjectsOfType<T>().Length;

    static void Intro()
    {
        Animator shake = MainCamera();
        var pad = new GameObject("Spawn pad");
        PlayParticle spawn = Sounds(pad, shake);
        spawn.ps = pad.AddComponent<ParticleSystem>();
        // An inactive prefab: nothing on it runs until a copy is instantiated from it.
        spawn.player = PlayerPrefab();
        spawn.fakePlayer = pad.AddComponent<SpriteRenderer>();
        // The Animator plays "Entry" when it starts, so on the first frame these two messages go
        // to the pad's scripts.
        pad.AddComponent<Animator>().events["Entry"] = new[] { "Play", "Create_Player" };

        var button = new GameObject("Button");
        button.transform.localPosition = new Vector2(4, 0);
        // A trigger turns every overlap with it into OnTrigger messages for both sides. With
        // 1-wide boxes, an object at y 0 touches it once its x passes 3.
        button.AddComponent<BoxCollider2D>().isTrigger = true;
        Sounds(button, shake);
        var click = button.AddComponent<ClickButton>();
        click.anim = button.AddComponent<Animator>();
        click.anim.events["click"] = new[] { "PlaySmall", "PlayNoPart", "NextLevel" };
        click.pressE = Child(button, "Press E", new Vector2(0, 1));
        click.pressE.SetActive(false);
    }

    static void Arena()
    {
        MainCamera();
        GameObject player = Object.Instantiate(PlayerPrefab(), new Vector2(0, 0), Quaternion.identity);
        var gm = new GameObject("Game manager") { tag = "GM" }.AddComponent<GameManager>();
        gm.homeScreen = new GameObject("Home screen");
        gm.homeScreen.SetActive(false);
        gm.score_text = gm.homeScreen.AddComponent<TMP_Text>();
        gm.UI = new GameObject("UI");
        gm.score_text_t = gm.UI.AddComponent<TMP_Text>();
        gm.high_score_text_t = gm.UI.AddComponent<TMP_Text>();
        // These are the instantiated player's parts, not the prefab's, so the manager acts on the
        // player that runs.
        gm.player = player.transform;
        gm.pm = player.GetComponent<playerMovment>();
        gm.anim = player.GetComponent<Animator>();

        GameObject coin = Prefab("Coin");
        coin.tag = "Coin";
        coin.AddComponent<Coin>();
        coin.AddComponent<BoxCollider2D>();
        coin.AddComponent<Rigidbody2D>();
        var spawner = new GameObject("Spawner");
        gm.spawner = spawner.AddComponent<Spawner>();
        gm.spawner.startTimeBetweenSpawns = 3;
        gm.spawner.enemies = new[] { EnemyPrefab("Runner", 2, 2, coin), EnemyPrefab("Brute", 1, 4, coin) };
        gm.spawner.spawnSpots = new[] { (-7, -4), (7, -4), (-7, 4), (7, 4) }.Select(p => Child(spawner, "Spawn spot", new Vector2(p.Item1, p.Item2)).transform).ToArray();
        // Walls 1 thick at x ±9.5 and y ±6 leave an inner space from x -9 to 9 and from y -5.5 to
        // 5.5.
        foreach (var (x, y, width, height) in new[] { (0, 6, 20, 1), (0, -6, 20, 1), (-9.5f, 0, 1, 11), (9.5f, 0, 1, 11) })
        {
            var wall = new GameObject("Wall") { layer = 11 };
            wall.transform.localPosition = new Vector2(x, y);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
    }

    /// <summary>
    /// Tagged so Camera.main finds it; the Animator it returns becomes the cameraShake of each
    /// sound component.
    /// </summary>
    static Animator MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        return camera.AddComponent<Animator>();
    }

    /// <summary>
    /// Both sources sit on one object, so each field is set directly rather than looked up.
    /// </summary>
    static PlayParticle Sounds(GameObject holder, Animator shake)
    {
        var sounds = holder.AddComponent<PlayParticle>();
        sounds.a_s = holder.AddComponent<AudioSource>();
        sounds.alt_a_s = holder.AddComponent<AudioSource>();
        sounds.cameraShake = shake;
        return sounds;
    }

    /// <summary>
    /// Inactive objects are skipped by FindObjectsOfType and never started, so a prefab only serves
    /// Instantiate, whose copy is made active.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// Sets the parent before the local position, so the offset is measured from the parent and
    /// turns with it.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector2 offset)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = offset;
        return child;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Prefab(name);
        effect.AddComponent<DestroySelf>();
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<AudioSource>();
        effect.AddComponent<randomPitch>();
        return effect;
    }

    static GameObject PlayerPrefab()
    {
        GameObject shot = Prefab("Projectile");
        // Impact is not a child of the shot, so every copied projectile keeps pointing at this one
        // effect prefab.
        shot.AddComponent<projectile>().projectileDeath = Effect("Impact");
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<BoxCollider2D>().size = new Vector2(.2f, .2f);

        GameObject player = Prefab("Player");
        player.tag = "Player";
        var pm = player.AddComponent<playerMovment>();
        pm.dashSpeed = 15;
        pm.rb = player.AddComponent<Rigidbody2D>();
        pm.boxCollider = player.AddComponent<BoxCollider2D>();
        pm.anim = player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        pm.coinParticle = Effect("Coin pickup");
        pm.weapon = player.AddComponent<PointlessToyGun>();
        pm.weapon.prjectilePrefabe = shot;
        // One unit along the player's up side. Aiming at (3, 0) from the origin turns the player
        // so that this point sits at x 1.
        pm.weapon.firePoint = Child(player, "Fire point", new Vector2(0, 1)).transform;
        // Both bars share one child that carries dont_rotate, and each HealthBar is handed its own
        // Slider.
        GameObject bars = Child(player, "Bars", new Vector2(0, -1));
        bars.AddComponent<dont_rotate>();
        pm.healthBar = Bar(bars);
        pm.staminaBar = Bar(bars);
        return player;
    }

    static HealthBar Bar(GameObject holder)
    {
        var bar = holder.AddComponent<HealthBar>();
        bar.slider = holder.AddComponent<Slider>();
        return bar;
    }

    /// <summary>
    /// Each enemy kind gets its own Hit and Death effect prefabs and two SpriteRenderers.
    /// </summary>
    static GameObject EnemyPrefab(string name, float speed, float health, GameObject coin)
    {
        GameObject prefab = Prefab(name);
        prefab.layer = 6;
        var enemy = prefab.AddComponent<Enemy>();
        enemy.speed = speed;
        enemy.MaxHealth = health;
        enemy.top = prefab.AddComponent<SpriteRenderer>();
        enemy.bottom = prefab.AddComponent<SpriteRenderer>();
        enemy.enemyHit = Effect("Hit");
        enemy.enemyDeath = Effect("Death");
        enemy.coin = coin;
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<Rigidbody2D>();
        return prefab;
    }
}
