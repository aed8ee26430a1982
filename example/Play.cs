// The start: does Unity's part. Sets the build list, builds each scene as its scene file would, runs frames and
// passes the typed commands that the README lists.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
	/// <summary>
	/// Fills the build list so MainMenu has index 0, LevelMenu 1 and "Level i" index i + 1, 62
	/// scenes in all, and hooks Build so each scene that Engine.Frame opens is populated before its
	/// scripts get Awake.
	/// </summary>
	static Play()
	{
		SceneManager.scenes = new[] { "MainMenu", "LevelMenu" }.Concat(Enumerable.Range(1, 60).Select(i => "Level " + i)).ToArray();
		SceneManager.sceneLoaded += Build;
	}

	static void Main()
	{
		// Load only queues the scene; the frame that ends Do opens it.
		Do("load MainMenu");
		for (string line; (line = Console.ReadLine()) != null;) Do(line);
	}

	public static void Do(string line)
	{
		// Only the first space splits, so "load Level 12" gives the command load and the name
		// Level 12; a blank line gives an empty command and reaches default.
		var words = line.Trim().Split(' ', 2);
		string name = words.Length > 1 ? words[1] : "";
		// Find sees only objects active in the hierarchy; show searches Engine.objects instead, so
		// it can report inactive ones.
		var target = GameObject.Find(name);
		var collider = target?.GetComponent<Collider2D>();
		var ball = GameObject.Find("Ball");
		switch (words[0])
		{
			case "click" when target != null:
				// The closing frame raycasts at this point and sends OnMouseDown to the first
				// collider under it, which need not be the target, then clears the flag, so a
				// press lasts one frame.
				Input.mousePosition = target.transform.position;
				Input.down = true;
				break;
			case "press" when target?.GetComponent<Button>() is Button button:
				if (button.interactable) Engine.Run(button.onClick.Invoke); else Console.WriteLine(name + " is not interactable");
				break;
			case "enter" when collider != null && ball != null:
				// No physics runs, so the contact is delivered by hand to the Ball's scripts.
				ball.SendMessage("OnTriggerEnter2D", collider);
				break;
			case "hit" when collider != null && ball != null:
				ball.SendMessage("OnCollisionEnter2D", new Collision2D { collider = collider });
				break;
			case "wait" when float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				// "wait 2" rounds 2 / 0.02 to 100, runs 99 frames here, and the closing frame
				// makes 100, which is two seconds of Time.time at timeScale 1; a wait that rounds
				// to 1 or less runs only that closing frame.
				for (int i = 1; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
				break;
			case "load" when SceneManager.scenes.Contains(name):
				SceneManager.LoadScene(name);
				break;
			// show and pref return before the closing frame, so reading state never advances time.
			case "show" when Engine.objects.Find(g => g.name == name) is GameObject shown:
				Console.WriteLine(Show(shown));
				return;
			case "pref":
				Console.WriteLine(name + " = " + PlayerPrefs.GetInt(name));
				return;
			// A wait without a number, or a load of an unknown scene, fails its case guard and
			// reaches default instead.
			case "click" or "press" or "enter" or "hit" or "show":
				Console.WriteLine($"nothing here to {words[0]} named '{name}'");
				return;
			default:
				Console.WriteLine("unknown: " + line);
				return;
		}
		Engine.Frame();
	}

	static string Show(GameObject g)
	{
		int count = Engine.objects.Count(o => o.name == g.name);
		var t = g.transform;
		// Skip(1) leaves out the Transform, which is always the first component; each other
		// component lists its public fields, as in "TrignometricScale amplitude=0.1, frequency=4,
		// enabled=True", while null, array and list values fail the filter.
		return $"{g.name}{(count > 1 ? " x" + count : "")}: {(g.activeInHierarchy ? "active" : "inactive")}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}"
			+ string.Concat(g.components.Skip(1).Select(c => $"; {c.GetType().Name} " + string.Join(", ", c.GetType().GetFields()
				.Select(f => (f.Name, value: f.GetValue(c))).Where(f => f.value is ValueType or string or UnityEngine.Object).Select(f => f.Name + "=" + f.value))));
	}

	static GameObject Make(string name, float x, float y, string tag = "Untagged", GameObject parent = null, bool collider = false)
	{
		var g = new GameObject(name) { tag = tag };
		// Parent is set before position, so x and y are world coordinates: Court at (0, -2) under
		// CourtP at (0, -2) keeps a local position of (0, 0).
		g.transform.parent = parent?.transform;
		g.transform.position = new Vector3(x, y);
		if (collider) g.AddComponent<Collider2D>();
		return g;
	}

	/// <summary>
	/// The source's object carries the given name, so playing it prints a line such as "sound
	/// AirStrikeShort".
	/// </summary>
	static AudioSource Sound(string name, AudioManager audio) => Make(name, 0, 0, parent: audio.gameObject).AddComponent<AudioSource>();

	static void Build(Scene scene)
	{
		if (scene.name == "LevelMenu") return;
		Make("Main Camera", 0, 0).AddComponent<Camera>();
		Make("Background", 0, 0, "BG").AddComponent<SpriteRenderer>();
		var audio = Make("AudioManager", 0, 0).AddComponent<AudioManager>();
		// Each public AudioSource field gets its own child; ColSound is an array, a different
		// type, so the next line fills it.
		foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource))) f.SetValue(audio, Sound(f.Name, audio));
		audio.ColSound = new[] { Sound("ColSound1", audio), Sound("ColSound2", audio) };
		var ball = Make("Ball", 0, 1, collider: true);
		var hands = new[] { Make("HandL", -0.6f, 1), Make("HandR", 0.6f, 1) };
		foreach (var hand in hands)
		{
			hand.AddComponent<SpriteRenderer>();
			hand.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		}
		if (scene.name == "MainMenu") Menu(ball, hands); else Level(ball, hands);
	}

	static void Menu(GameObject ball, GameObject[] hands)
	{
		var menu = ball.AddComponent<MainMenuScript>();
		menu.hand = hands;
		// Engine.Members lets GetField find BG even when it is not public; the sprite names then
		// show in output as "sprite=BG ...".
		typeof(MainMenuScript).GetField("BG", Engine.Members)
			.SetValue(menu, new[] { new Sprite { name = "BG Blue" }, new Sprite { name = "BG Green" }, new Sprite { name = "BG Night" } });
		menu.PlanePos = new Vector3(0, 3);
		menu.CreditsCanvas = Make("CreditsCanvas", 0, 0);
		// While it is inactive, the canvas and its btnClose are hidden from Find and therefore
		// from press.
		menu.CreditsCanvas.SetActive(false);
		Make("btnClose", 0, 0, parent: menu.CreditsCanvas).AddComponent<Button>().onClick.AddListener(menu.CloseCredits);
		// These have colliders but no Button, so click reaches them and press does not.
		Make("btnShare", -1.16f, -7, collider: true);
		Make("btnPrivacyPolicy", -2.15f, -7, collider: true);
		Make("btnCredits", 2.06f, -7, collider: true);
		Make("PowerPlane", -8, 3);
		Make("Court", 0, -2, parent: Make("CourtP", 0, -2));
		Make("Title", 0, 4).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Make("Goal", 0, -1.5f, "Goal", collider: true);
	}

	static void Level(GameObject ball, GameObject[] hands)
	{
		ball.AddComponent<Rigidbody2D>();
		var player = ball.AddComponent<PlayerScript>();
		player.hand = hands;
		player.myCol = new[] { new Color(1, 0.3f, 0.3f), new Color(0.3f, 1, 0.3f), new Color(0.3f, 0.3f, 1) };
		var effects = Make("Effects", 0, 0);
		var particles = Make("Particles", 0, 0, parent: effects);
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParticleSystemRenderer>();
		// Prefab takes the whole hierarchy out of Engine.objects, so it gets no Awake or Update
		// and Find can't see it; only copies made by Instantiate live in the scene.
		player.Effects = Engine.Prefab(effects);
		var smoky = Make("SmokyTran", 0, 0, "Smoky");
		Make("Smoke", 0, 0, parent: smoky).AddComponent<Animator>();
		player.SmokyTran = Engine.Prefab(smoky);
		var manager = Make("GameManager", 0, 0).AddComponent<GameManager>();
		manager.LovePlayingCanvas = Make("LovePlayingCanvas", 0, 0, parent: manager.gameObject);
		manager.LovePlayingCanvas.SetActive(false);
		// These listeners target the prefab's GameManager; Instantiate rewires them to the
		// clone's, so each button acts on the canvas it sits under.
		Make("btnClose", 0, 0, parent: manager.LovePlayingCanvas).AddComponent<Button>().onClick.AddListener(manager.Close);
		Make("btnRateUs", 0, 0, parent: manager.LovePlayingCanvas).AddComponent<Button>().onClick.AddListener(manager.RateUs);
		Make("btnMoreGames", 0, 0, parent: manager.LovePlayingCanvas).AddComponent<Button>().onClick.AddListener(manager.MoreGames);
		player.GameManager = Engine.Prefab(manager.gameObject);
		Make("Goal", 0, -4, "Goal", collider: true);
		Make("Springboard", 1.5f, -3.5f, "GoalChild", collider: true);
		Make("Obstacle", -2, 0, collider: true);
		Make("GravityZone", 2, 0, "Gravity", collider: true);
		Make("Hat", -2, 2, "Hat", Make("Green hat 1", -2, 2), true);
		Make("Red hat 1", 2, -2);
		var power = Make("btnPower", 2.5f, 4.5f);
		power.AddComponent<Button>().onClick.AddListener(player.UsePowerUp);
		power.AddComponent<TrignometricScale>();
		Make("PowerText", 2.5f, 4.5f, parent: power).AddComponent<Text>().text = "POWER";
		Make("PowerUpsText", 1.8f, 4.5f).AddComponent<Text>();
	}
}
