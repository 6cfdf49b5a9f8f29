// The start: does Unity's part for the game through the stand-in in stubs/UnityEngine. It makes the assets
// (blank placeholder sprites, prefabs, cell types, behaviours) and the scenes in code, runs frames, takes
// commands from standard input and prints the screen as text after each.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// The three cell types the game scene hands to InstCell. In stemCell.connectedCells, index 0
	/// is the blood cell and index 1 the killer.
	/// </summary>
	public static Cell stemCell, virus, bacterium;
	public static AIBehaviour[] behaviours;

	// where the panel on the right of the board shows a selected cell's or an oxygen square's animation
	static Vector3 panel = new Vector3(50, 10, 0);

	/// <summary>
	/// Every input line runs one command and then prints the screen, even when the command was
	/// rejected. A FormatException or IndexOutOfRangeException, as from "click 5", prints the usage
	/// line and runs no frame.
	/// </summary>
	public static void Main()
	{
		Setup();
		string line;
		// quit is tested before reading, so once Quit is pressed the remaining input lines are
		// never read.
		while(!PlayerLoop.quit && (line = Console.ReadLine()) != null){
			try {
				Run(line);
			} catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("commands: click X Y, press CAPTION, type TEXT, wait SECONDS");
			}
			Console.Write(Screen());
		}
	}

	/// makes the assets and the scenes, and loads "splash"
	public static void Setup()
	{
		GameObject glow = Sprite("glow", new Vector3());
		glow.AddComponent<glow_script>();
		// Arguments are health, damage, maxMove, maxSplits, supplyCost and supplyAdd. A blood cell
		// has 2 health and no damage, moves 1, never splits, costs nothing and adds 4 supply.
		Cell blood = Type("Blood cell", 2, 0, 1, 0, 0, 4, glow);
		Cell killer = Type("Killer cell", 4, 2, 2, 0, 3, 0, glow);
		// The order of the connected types fixes their index: blood first, killer second.
		stemCell = Type("Stem cell", 3, 1, 2, 2, 1, 1, glow, blood, killer);
		stemCell.StemCell = true;
		virus = Type("Virus", 3, 1, 2, 2, 1, 1, glow, Type("Toxin", 2, 0, 1, 0, 0, 4, glow), Type("Phage", 4, 2, 2, 0, 3, 0, glow));
		virus.StemCell = true;
		bacterium = Type("Bacterium", 2, 1, 1, 0, 1, 0, glow);
		// Tests pick these by index: 0 is Hunter and 1 is Grower.
		behaviours = new AIBehaviour[] { Behaviour("Hunter", 0, 0, 1, 0), Behaviour("Grower", 1, 1, 0.5f, 1) };
		GameObject oxygen = Sprite("oxygen", new Vector3());
		GameObject oxygenAnim = Animated("oxygen anim", panel, Animm.AnimType.PINGPONG, "oxygen 1", "oxygen 2");

		// Each scene is a factory run on every load, so loading a scene again builds fresh
		// objects. The tests expect the Background to outlive the switch to "game".
		PlayerLoop.scenes["splash"] = () => {
			GameObject background = Sprite("Background", new Vector3());
			background.AddComponent<NoDestroyOnScene>();
			GameObject splash = Sprite("splash", new Vector3());
			splash.AddComponent<splashScreen>();
			return new GameObject[] { background, splash };
		};
		PlayerLoop.scenes["game"] = () => {
			GameObject game = new GameObject("game");
			InstCell inst = game.AddComponent<InstCell>();
			inst.toInst1 = stemCell;
			inst.toInst2 = virus;
			inst.toInst3 = bacterium;
			inst.baseOxygen = oxygen;
			inst.baseOxygenAnim = oxygenAnim;
			inst.behaviours = behaviours;
			// It is returned with the game object so that it is entered and shown too. Style NO
			// holds the first frame, as the animation test shows.
			inst.organ = Animated("Organ", new Vector3(-50, 4, 0), Animm.AnimType.NO, "organ 0", "organ 1", "organ 2", "organ 3", "organ 4");
			game.AddComponent<RealMenu>();
			game.AddComponent<BoxCollider2D>();
			game.AddComponent<ClickEventGrid>();
			return new GameObject[] { game, inst.organ };
		};
		PlayerLoop.scenes["victory"] = () => new GameObject[] { EndScreen("victory") };
		PlayerLoop.scenes["lose"] = () => new GameObject[] { EndScreen("lose") };
		// Load removes only objects that are not kept, so live is cleared here to drop a kept
		// Background left by an earlier Setup. quit is reset for the same reason.
		PlayerLoop.live.Clear();
		PlayerLoop.quit = false;
		PlayerLoop.Load("splash");
	}

	/// runs one command: click X Y, press CAPTION, type TEXT or wait SECONDS
	public static void Run(string line)
	{
		// Splitting at the first space only keeps the spaces inside captions and typed text, as in
		// "press New game".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		int frames = 1;
		switch(words[0]){
			case "click":
				string[] xy = arg.Split(' ');
				// InvariantCulture makes "." the decimal point whatever the machine's locale.
				Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
				PlayerLoop.click = true;
				break;
			case "press": PlayerLoop.press = arg; frames = 2; break; // the second frame draws what the press did
			case "type": PlayerLoop.typed = arg; break;
			// Seconds become whole frames of 0.02: "wait 2.6" runs 130 frames, and a wait that
			// rounds to zero still runs one.
			case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / PlayerLoop.step)); break;
			default: throw new FormatException();
		}
		for(int i = 0; i < frames && !PlayerLoop.quit; i++) PlayerLoop.Frame();
	}

	/// the scene, what GUI drew, and every live sprite at its screen pixel (as click takes it)
	public static string Screen()
	{
		StringBuilder res = new StringBuilder("== scene " + PlayerLoop.scene + "\n");
		foreach(string text in PlayerLoop.drawn) res.Append(text.Replace("\r\n", " ")).Append('\n');
		foreach(GameObject go in PlayerLoop.live){
			SpriteRenderer r = go.GetComponent<SpriteRenderer>();
			if(r == null) continue;
			Vector3 p = go.transform.position, s = go.transform.localScale;
			// World units are scaled by 10 around pixel 640, 360, so the organ at -50, 4 prints at
			// 140 400.
			res.AppendFormat(CultureInfo.InvariantCulture, "{0} at {1:0} {2:0}: sprite {3}, colour {4:0.##} {5:0.##} {6:0.##} {7:0.##}, scale {8:0.##}\n",
				go.name, 640 + p.x * 10, 360 + p.y * 10, r.sprite.name, r.color.r, r.color.g, r.color.b, r.color.a, s.x);
		}
		return res.ToString();
	}

	static GameObject Sprite(string name, Vector3 position)
	{
		GameObject res = new GameObject(name);
		res.transform.position = position;
		// The sprite takes the object's name, which is what Screen prints and tests compare.
		res.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return res;
	}

	public static GameObject Animated(string name, Vector3 position, Animm.AnimType style, params string[] frames)
	{
		GameObject res = Sprite(name, position);
		Animm anim = new Animm { animStyle = style, frames = Array.ConvertAll(frames, f => new Sprite { name = f }) };
		res.AddComponent<AnimationGroup>().animacije = new Animm[] { anim };
		return res;
	}

	static GameObject EndScreen(string name)
	{
		GameObject res = Sprite(name, new Vector3());
		// A click on an end screen starts the game again, as the victory test shows.
		res.AddComponent<GameOnClick>();
		return res;
	}

	static Cell Type(string name, int health, int damage, int maxMove, int maxSplits, int supplyCost, int supplyAdd, GameObject glow, params Cell[] connected)
	{
		Cell res = ScriptableObject.CreateInstance<Cell>();
		res.cellName = name;
		res.health = health;
		res.damage = damage;
		res.maxMove = maxMove;
		res.maxSplits = maxSplits;
		res.supplyCost = supplyCost;
		res.supplyAdd = supplyAdd;
		res.connectedCells = connected;
		// Every type gets its own base sprite and a looping two-frame animation at the panel, but
		// all types share the one glow object.
		res.baseObject = Sprite(name, new Vector3());
		res.animObject = Animated(name + " anim", panel, Animm.AnimType.LOOP, name + " 1", name + " 2");
		res.glowObject = glow;
		return res;
	}

	static AIBehaviour Behaviour(string name, float split, float supply, float attack, float upgrade)
	{
		AIBehaviour res = ScriptableObject.CreateInstance<AIBehaviour>();
		res.name = name;
		res.splitTendency = split;
		res.additionalSupplyTendency = supply;
		res.attackTendency = attack;
		res.upgradeTendecy = upgrade;
		return res;
	}
}
