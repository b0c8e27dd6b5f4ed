// The start. It does the engine's part and no more: lays out the menu and the "AttackTest" level
// as the editor would, and runs frames, keys and contacts from commands read one a line.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static JALVIRIOSoundManager.SurfaceType;

/// <summary>
/// Every command and frame runs on one thread through the static state here and in the engine, so
/// commands take effect strictly in input order, and the level in use is the one last laid out by
/// Load.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Name of the level last laid out; CheckLevel compares it with Application.loadedLevelName to
	/// tell when the game has asked for another one.
	/// </summary>
	static string level;

	/// <summary>
	/// Lays out the menu, then runs one command per input line. A failing command is printed and
	/// counted, and the run goes on. The exit code is 0 when none failed and 1 otherwise.
	/// </summary>
	public static int Main()
	{
		int failures = 0;
		Load("Menu");
		string line;
		// Stops when input ends (ReadLine gives null) or when a script has called
		// Application.Quit.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				failures++;
				// Commands that call game code by reflection (click) get its error wrapped in
				// TargetInvocationException, so the inner exception's message is printed instead.
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
		}
		return failures == 0 ? 0 : 1;
	}

	public static void Run(string line)
	{
		// The first word picks the command and the rest are its arguments. Repeated spaces give no
		// empty words, and a blank line does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "wait":
				// Runs frames until the clock passes S seconds. For "wait 0.1", frames run at t =
				// 0.02, 0.04, 0.06, 0.08 and 0.1, five in all; the 1e-4 margin keeps a float sum
				// such as 0.1000001 from dropping the last one. S below 0.02 runs no frame.
				for (float t = Time.frameTime; t <= float.Parse(words[1]) + 1e-4f; t += Time.frameTime) Frame();
				break;
			// One frame with the key down and one with it up, so a script reading it in Update
			// sees it go down and come up again.
			case "press":
				Key(words[1], true);
				Frame();
				Key(words[1], false);
				Frame();
				break;
			case "hold":
				// The key stays down across every later frame until a release command; no frame
				// runs here.
				Key(words[1], true);
				break;
			case "release":
				Key(words[1], false);
				break;
			case "click":
				// Calls the public Menu method named BUTTON on the scene's Menu, as its button
				// would. A wrong name gives a null method, so the Invoke fails and counts as a
				// failure.
				typeof(Menu).GetMethod(words[1]).Invoke(Object.FindObjectOfType(typeof(Menu)), null);
				break;
			case "touch":
				Touch(Find(words[1]), Find(words[2]));
				break;
			case "move":
				GameObject moved = Find(words[1]);
				// World position. The body's velocity is zeroed so it does not carry its old
				// motion from the new spot.
				moved.transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
				Rigidbody body = moved.GetComponent<Rigidbody>();
				if (body) body.velocity = Vector3.zero;
				break;
			case "online":
			case "offline":
				// Only changes what Application.internetReachability reports to scripts.
				Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
			case "show":
				// With a name, prints that object's state; with none, prints the path of every
				// transform in the scene, one per line.
				if (words.Length > 1) Show(Find(words[1]));
				else foreach (Transform t in Object.FindObjectsOfType<Transform>()) Console.WriteLine(Path(t));
				break;
			default:
				throw new ArgumentException("unknown command " + words[0] + ": wait S, press/hold/release KEY, click BUTTON, touch A B, move A X Y Z, online, offline, show [NAME]");
		}
		// Any command may make the game ask for another level, so the check runs after each one,
		// not only after frames.
		CheckLevel();
	}

	public static void Frame()
	{
		// One engine frame. A level switch that the game asked for during it is then laid out
		// before the next command runs.
		Engine.RunFrame();
		CheckLevel();
	}

	// The engine loads the level that the game asked for.
	static void CheckLevel()
	{
		// Load sets level to the new name, so a request is built only once and not again on every
		// later frame.
		if (Application.loadedLevelName != level) Load(Application.loadedLevelName);
	}

	/// <summary>
	/// Clears the engine's objects and records the name through Application.LoadLevel, then builds
	/// the scene: the menu for "Menu" and the attack test for any other name.
	/// </summary>
	public static void Load(string name)
	{
		Engine.Clear();
		Application.LoadLevel(name);
		level = name;
		if (name == "Menu") BuildMenu();
		else BuildAttackTest();
		Debug.Log("level " + name);
	}

	static void Key(string name, bool down)
	{
		// Enum.Parse is case-sensitive, so a name that is not a KeyCode throws and counts as a
		// failed command.
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
		if (down) Input.Press(key);
		else Input.Release(key);
	}

	static GameObject Find(string name)
	{
		GameObject found = GameObject.Find(name);
		// Fails the command here with the missing name, instead of with a null reference later.
		if (!found) throw new ArgumentException("no object " + name + " in the scene");
		return found;
	}

	// The physics reports A touching B: one contact on B, its normal from B to A.
	public static void Touch(GameObject a, GameObject b)
	{
		// Uses B's first collider, its own or a child's. For B as the Thug, that is the collider
		// on one of its body parts.
		Collider other = b.GetComponentsInChildren<Collider>()[0];
		// The contact is the point of that collider's bounds nearest A's position. For example,
		// with A at (0, 1, 0) and bounds spanning z 1.35 to 1.65, the point is (0, 1, 1.35) and
		// the normal is (0, 0, -1).
		Vector3 point = other.bounds.ClosestPoint(a.transform.position);
		Vector3 normal = (a.transform.position - point).normalized;
		// When A's position lies inside B's bounds, the point equals the position and the normal
		// is zero, so up is used instead.
		if (normal.sqrMagnitude == 0) normal = Vector3.up;
		// A particle system gets six hits, 0.05 apart along x, and an OnParticleCollision message
		// with B's object instead of collision messages.
		ParticleSystem particles = a.GetComponent<ParticleSystem>();
		if (particles)
		{
			particles.hits.Clear();
			for (int i = 0; i < 6; i++)
				particles.hits.Add(new ParticleCollisionEvent { intersection = point + new Vector3(i * 0.05f, 0, 0), normal = normal, collider = other });
			a.SendMessage("OnParticleCollision", other.gameObject);
			return;
		}
		// Otherwise A gets OnCollisionEnter and then OnCollisionStay, both with the same single
		// contact.
		Collision collision = new Collision { contacts = new[] { new ContactPoint { point = point, normal = normal, otherCollider = other } } };
		a.SendMessage("OnCollisionEnter", collision);
		a.SendMessage("OnCollisionStay", collision);
	}

	static void Show(GameObject go)
	{
		Rigidbody body = go.GetComponent<Rigidbody>();
		// Prints name, world position, layer name, parent name or "none", and velocity when there
		// is a body.
		Console.WriteLine("{0} at {1} layer {2} parent {3}{4}", go.name, go.transform.position, LayerMask.LayerToName(go.layer),
			go.transform.parent ? go.transform.parent.name : "none", body ? " velocity " + body.velocity : "");
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
		{
			// Lists only public instance fields; properties and private fields are left out.
			var values = script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(script)));
			Console.WriteLine("  {0}{1}: {2}", script.GetType().Name, script.enabled ? "" : " (off)", string.Join(", ", values));
		}
	}

	static string Format(object value)
	{
		// A Unity object prints its name, with its type added for behaviours, or "null" when it
		// tests false. Floats print with two decimals (0.333 gives 0.33), and collections other
		// than strings print their items recursively, such as [Splat1 Splat2].
		if (value is Object) return (Object)value ? ((Object)value).name + (value is Behaviour ? "(" + value.GetType().Name + ")" : "") : "null";
		if (value is float) return ((float)value).ToString("0.00");
		if (value is IEnumerable && !(value is string)) return "[" + string.Join(" ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value == null ? "null" : value.ToString();
	}

	static string Path(Transform t)
	{
		// Joins names from the root down with slashes, such as Player/Camera/Hand.
		return t.parent ? Path(t.parent) + "/" + t.name : t.name;
	}

	// An object of the level, off until the level is laid out, so that its values are set first.
	static GameObject Root(string name, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		// Children made under it are inactive with it until the build method calls
		// SetActive(true), so their OnEnable code sees the sizes and fields already set.
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static GameObject Child(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// Local position relative to the parent: Hand at (0.3, -0.3, 0.6) under Camera, which sits
		// at (0, 1.6, 0) under Player.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// Art is blank: a clip has a name and a length, and no sound.
	static AudioClip[] Clips(params string[] names)
	{
		// The 0.5 s length is what PlayOneShot passes to Destroy, so each one-shot sound object
		// lasts half a second.
		return names.Select(n => new AudioClip { name = n, length = 0.5f }).ToArray();
	}

	static JALVIRIOSoundManager.ImpactSound Impact(string clip, JALVIRIOSoundManager.SurfaceType a, JALVIRIOSoundManager.SurfaceType b)
	{
		// Volume keeps the class default of 1.
		return new JALVIRIOSoundManager.ImpactSound { audioClip = Clips(clip)[0], surfaceA = a, surfaceB = b };
	}

	static GameObject Zone<T>(string name, float z, float depth) where T : SoundOcclusionZone
	{
		GameObject zone = Root(name, 0, 1, z);
		// Depth over 1 makes a room 10 wide; the door is 2 wide. A height of 4 centred at y 1
		// spans y -1 to 3. The size is set before activation because zones read their bounds in
		// OnEnable.
		zone.AddComponent<BoxCollider>().size = new Vector3(depth > 1 ? 10 : 2, 4, depth);
		zone.AddComponent<T>();
		return zone;
	}

	// A wooden weapon of loose pieces, held by its grip; the editor's menu items fill its arrays.
	static Weapon MakeWeapon(GameObject go, params string[] pieces)
	{
		// Pieces lie along z, 0.3 apart (Handle at 0, Barrel at 0.3), each 0.3 long, with the grip
		// 0.1 behind the origin.
		go.AddComponent<Rigidbody>();
		go.AddComponent<ImpactEffects>().surfaceType = Wood;
		Weapon weapon = go.AddComponent<Weapon>();
		weapon.surfaceType = Wood;
		weapon.breakSounds = Clips("BatBreak");
		weapon.handHold = Child("Grip", go, 0, 0, -0.1f).transform;
		for (int i = 0; i < pieces.Length; i++)
		{
			GameObject piece = Child(pieces[i], go, 0, 0, 0.3f * i);
			piece.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.3f);
			piece.AddComponent<Renderer>();
		}
		// Then calls every non-public instance method of Weapon marked ContextMenu, after the
		// pieces exist.
		foreach (MethodInfo item in typeof(Weapon).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (item.GetCustomAttribute<ContextMenu>() != null) item.Invoke(weapon, null);
		}
		return weapon;
	}

	static void BuildMenu()
	{
		GameObject menu = Root("Menu", 0, 1, 0);
		// Menu's steak field gets a prefab from the engine; the menu is enabled only after that
		// field is set.
		menu.AddComponent<Menu>().steak = Engine.Prefab("Steak");
		menu.SetActive(true);
	}

	/// <summary>
	/// Builds every object inactive and links their references, then enables them. The managers go
	/// first, so the static Instance fields they set in OnEnable exist when the player, rooms, bat
	/// and enemy are enabled.
	/// </summary>
	static void BuildAttackTest()
	{
		GameObject managers = Root("Managers", 0, 0, 0);
		managers.AddComponent<Phone>().sniperText = Child("SniperText", managers, 0, 0, 0).AddComponent<Text>();
		EntityManager entityManager = managers.AddComponent<EntityManager>();
		entityManager.bloodSprayPrefab = Engine.Prefab("BloodSpray");
		// Components are added to the prefab after it is assigned; each spray copied from it gets
		// them.
		entityManager.bloodSprayPrefab.AddComponent<ParticleSystem>();
		entityManager.bloodSprayPrefab.AddComponent<BloodCollision>().splatSounds = Clips("Splat1", "Splat2");
		entityManager.deadText = Child("DeadText", managers, 0, 0, 0).AddComponent<Text>();
		// Starts hidden; EntityManager.ShowDeadText turns it on.
		entityManager.deadText.enabled = false;
		managers.AddComponent<TimeScaleManager>();
		managers.AddComponent<BloodDecalsManager>().decalPrefab = Engine.Prefab("BloodDecal");
		// Only these three surface pairs have sounds. Any other pair, such as Concrete on Flesh,
		// gets null from GetRandomImpactSound and plays nothing.
		managers.AddComponent<JALVIRIOSoundManager>().impactSounds = new[] { Impact("WoodOnFlesh", Wood, Flesh), Impact("WoodOnConcrete", Wood, Concrete), Impact("WoodOnWood", Wood, Wood) };

		GameObject player = Root("Player", 0, 0, 0);
		Player playerScript = player.AddComponent<Player>();
		WeaponAttack weaponAttack = player.AddComponent<WeaponAttack>();
		playerScript.healthBar = Child("HealthBar", player, 0, 0, 0).AddComponent<Image>();
		GameObject specialBar = Child("SpecialBar", player, 0, 0, 0);
		playerScript.specialBar = specialBar.AddComponent<Image>();
		playerScript.specialBarOutline = specialBar.AddComponent<Outline>();
		playerScript.specialBarText = Child("SpecialText", player, 0, 0, 0).AddComponent<Text>();
		AudioClip[] playerClips = Clips("PlayerHit", "Block");
		playerScript.hitSound = playerClips[0];
		playerScript.blockSound = playerClips[1];
		GameObject camera = Child("Camera", player, 0, 1.6f, 0);
		camera.AddComponent<Camera>();
		// The camera has a mesh collider, but it starts disabled.
		camera.AddComponent<MeshCollider>().enabled = false;
		camera.AddComponent<SimpleMouseRotator>();
		playerScript.bloodOverlay = camera.AddComponent<ScreenOverlay>();
		camera.AddComponent<SoundOcclusionListener>();
		weaponAttack.hand = Child("Hand", camera, 0.3f, -0.3f, 0.6f).transform;
		GameObject arms = Child("Arms", camera, 0, 0, 0);
		arms.AddComponent<BoxCollider>();
		weaponAttack.arms = arms.AddComponent<ArmsWeapon>();
		weaponAttack.arms.sounds = Clips("Punch1", "Punch2");
		camera.AddComponent<Tonemapping>();
		AddToneMapping toneMapping = camera.AddComponent<AddToneMapping>();
		toneMapping.type = Tonemapping.TonemapperType.AdaptiveReinhard;
		toneMapping.adaptiveTextureSize = Tonemapping.AdaptiveTexSize.Square32;
		toneMapping.middleGrey = 0.4f;
		toneMapping.white = 2;
		toneMapping.adaptionSpeed = 1.5f;
		toneMapping.exposureAdjustment = 1.2f;
		toneMapping.remapCurve = new AnimationCurve();
		toneMapping.tonemapper = new Shader { name = "Tonemapper" };
		toneMapping.validRenderTextureFormat = true;
		ObjectHold objectHold = camera.AddComponent<ObjectHold>();
		objectHold.testPrefab = Engine.Prefab("TestObject");
		objectHold.testPrefab.AddComponent<Rigidbody>();
		objectHold.testPrefab.AddComponent<BoxCollider>();
		objectHold.testPrefab.AddComponent<PhysicsObject>();
		// Player's disableWhenDead gets the attack and hold scripts.
		playerScript.disableWhenDead = new Behaviour[] { weaponAttack, objectHold };

		// A box 1 high centred at y -0.5, so its top is at y 0. It spans z -5 to 15, under both
		// rooms.
		GameObject floor = Root("Floor", 0, -0.5f, 5);
		floor.AddComponent<BoxCollider>().size = new Vector3(10, 1, 20);
		floor.AddComponent<ImpactEffects>().surfaceType = Concrete;
		// Two rooms for sound, with a door between them.
		GameObject[] rooms = { Zone<SoundOcclusionZone>("RoomA", 0, 10), Zone<SoundOcclusionPortal>("Door", 5, 1), Zone<SoundOcclusionZone>("RoomB", 10, 10) };

		// A bat that can break into a broken bat, and one enemy in front of the player.
		Weapon bat = MakeWeapon(Root("Bat", 0.5f, 0.1f, 1), "Handle", "Barrel");
		// The broken bat is a prefab built the same way with one piece, Stump, and is never
		// activated here.
		bat.replaceWithOnBreak = MakeWeapon(Engine.Prefab("BrokenBat"), "Stump");
		bat.breakReplaceChance = 1;
		bat.breakChanceOnSwing = 0.1f;
		bat.stickInChanceOnSwing = bat.stickInChanceOnThrow = 0.5f;

		// Faces back toward the origin: 180 degrees about y turns its forward to -z, 1.5 in front
		// of the player.
		GameObject thug = Root("Thug", 0, 0, 1.5f);
		thug.transform.rotation = Quaternion.Euler(0, 180, 0);
		Enemy enemy = thug.AddComponent<Enemy>();
		// The head's world position is (0, 1.6, 1.5), level with the player's camera.
		GameObject head = Child("Head", thug, 0, 1.6f, 0);
		head.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		head.AddComponent<Rigidbody>();
		head.AddComponent<Bodypart>().enemy = enemy;
		GameObject body = Child("Body", thug, 0, 1, 0);
		body.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.3f);
		body.AddComponent<Bodypart>().enemy = enemy;
		body.AddComponent<BloodDecalsDynamicObject>();
		body.AddComponent<AddBloodOnCollisionStay>();

		// Enabled in this order: managers, player, floor, rooms, bat, then the enemy.
		managers.SetActive(true);
		player.SetActive(true);
		floor.SetActive(true);
		foreach (GameObject room in rooms) room.SetActive(true);
		bat.gameObject.SetActive(true);
		thug.SetActive(true);
	}
}
