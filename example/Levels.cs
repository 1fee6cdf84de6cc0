// The levels, built in code in place of Unity scenes: the objects each level's scripts look up, with
// the components they get, blank named placeholders for clips and textures, and the widgets wired to
// the scripts' public methods as the scenes wire them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// The list is cleared first, so a second call does not add the levels twice. Menu goes in
	/// first, then Game, Death and Inventory.
	/// </summary>
	public static void Register()
	{
		Engine.levels.Clear();
		Engine.levels.Add(new KeyValuePair<string, Action>("Menu", Menu));
		Engine.levels.Add(new KeyValuePair<string, Action>("Game", Game));
		Engine.levels.Add(new KeyValuePair<string, Action>("Death", Death));
		Engine.levels.Add(new KeyValuePair<string, Action>("Inventory", Inventory));
	}

	/// <summary>
	/// The position is local to the parent, or in world space without one: Go("Camera", player, 0,
	/// 1.7f) lands 1.7 above the player's origin.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// set runs on the new component before it is returned. One call therefore attaches and
	/// configures the component, and hands it back for further settings such as a collider's
	/// center.
	/// </summary>
	static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Each call makes a new blank object that carries only the name, so two calls with one name
	/// give two distinct objects.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Texture2D Picture(string name) { return new Texture2D { name = name }; }

	static UIButton Button(string name, GameObject parent, EventDelegate.Callback click)
	{
		GameObject go = Go(name, parent);
		return go.Add<UIButton>(b => b.onClick.Add(new EventDelegate(click)));
	}

	/// <summary>
	/// Tweens start disabled and stay put until PlayForward or PlayReverse. factor only sets where
	/// the next play starts and nothing is sampled, so callers set the starting scale or alpha
	/// themselves.
	/// </summary>
	static T Tween<T>(GameObject go, float duration, float factor = 0) where T : UITweener
	{
		return go.Add<T>(t => { t.enabled = false; t.duration = duration; t.tweenFactor = factor; });
	}

	/// <summary>A panel that a forward play hides and a reverse play shows.</summary>
	static GameObject Panel(string name, GameObject parent, bool shown)
	{
		GameObject go = Go(name, parent);
		// A hidden panel starts at factor 1, with to zero and from one, and its scale is set to
		// zero to match. PlayReverse moves the factor toward 0, growing the scale from zero to
		// one. A shown panel starts at factor 0 with scale one.
		Tween<TweenScale>(go, 0.3f, shown ? 0 : 1).to = Vector3.zero;
		go.transform.localScale = shown ? Vector3.one : Vector3.zero;
		return go;
	}

	static GameObject Picture(string name, string texture, string hovered)
	{
		GameObject go = Go(name);
		go.Add<GUITexture>(t => t.texture = Picture(texture));
		go.Add<ButtonScript>(b => b.ButtonHovered = Picture(hovered));
		return go;
	}

	/// <summary>The resolution list, its popup and the fullscreen check box, in the menu and in the game's options.</summary>
	static MenuFunctions Options(GameObject parent)
	{
		GameObject go = Go("MenuFunctions", parent);
		var functions = go.Add<MenuFunctions>();
		go.Add<NetworkView>(v => v.observed = functions);
		GameObject template = Go("ButtonResolution");
		template.tag = "ButtonResolution";
		template.Add<UIButton>();
		Go("Label", template).Add<UILabel>();
		functions.prefabResolution = Engine.Prefab(template);
		GameObject panel = Go("ResolutionPanel", parent);
		// The resolution panel starts at scale zero. A forward play grows it to one, which is
		// TweenScale's default to.
		Tween<TweenScale>(panel, 0.3f).from = Vector3.zero;
		panel.transform.localScale = Vector3.zero;
		Go("Grid", Go("Scroll View", panel).Add<UIScrollView>().gameObject).Add<UIGrid>();
		GameObject popup = Go("ResolutionList", parent);
		popup.Add<UIPopupList>();
		popup.Add<UIButton>().onClick.Add(new EventDelegate(() => functions.EnabledDisableListResolution(popup)));
		Go("FullscreenCheck", parent).Add<UIToggle>().onChange.Add(new EventDelegate(() => functions.SetResolutionFullscreen(UIToggle.current.value)));
		return functions;
	}

	static void Menu()
	{
		GameObject camera = Go("Main Camera");
		camera.Add<Camera>();
		camera.Add<AudioListener>();
		camera.Add<AudioSource>(a => a.clip = Clip("MenuTheme"));
		// The tween stays disabled until played. With TweenVolume's defaults it fades the menu
		// theme from 1 to 0 over one second.
		Tween<TweenVolume>(camera, 1);
		GameObject music = Go("Music");
		music.Add<AudioSource>(a => a.clip = Clip("Wind"));
		music.Add<MusicDontDetroy>();
		var manager = Go("QualityManager").Add<QualityManager>();

		Go("GUI Text").Add<GUIText>();
		GameObject imgui = Go("IMGUIMenu");
		var mainMenu = imgui.Add<MainMenu>();
		imgui.Add<NetworkView>(v => v.observed = mainMenu);
		Picture("BtnSolo", "BtnSolo", "BtnSoloHovered");

		GameObject root = Go("UI Root");
		MenuFunctions functions = Options(root);
		GameObject main = Go("MainMenu", root);
		// A forward play slides the main menu 800 to the left and shrinks it to nothing, both over
		// half a second.
		Tween<TweenPosition>(main, 0.5f).to = new Vector3(-800, 0, 0);
		Tween<TweenScale>(main, 0.5f).to = Vector3.zero;
		GameObject multiplayer = Panel("Multiplayer", root, false);
		GameObject host = Panel("MultiplayerHost", root, false);
		GameObject client = Panel("ClientMenu", root, false);
		GameObject waiting = Panel("ClientWaitingMenu", root, false);
		Button("ButtonSolo", main, functions.LaunchGame);
		Button("ButtonMultiplayer", main, () => multiplayer.GetComponent<TweenScale>().PlayReverse());
		Button("ButtonQuit", main, functions.QuitGame);
		GameObject presets = Go("Quality", main);
		// Each pass of foreach captures its own preset, so every button passes its own name, from
		// Fastest to Fantastic, to SetQualty.
		foreach (string preset in new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" })
			Button(preset, presets, () => manager.SetQualty(preset));
		Button("ButtonHost", multiplayer, () => { functions.InitializeServer(); host.GetComponent<TweenScale>().PlayReverse(); });
		Button("ButtonJoin", multiplayer, () => client.GetComponent<TweenScale>().PlayReverse());
		Button("LabelBack", host, functions.DestroyServer);
		Button("LabelLaunch", host, functions.LaunchGame);
		GameObject field = Go("IPAdressField", client);
		var input = field.Add<UIInput>(i => i.label = Go("Label", field).Add<UILabel>());
		Button("ButtonConnect", client, () => functions.ConnectToServer(input.value));
		Button("LabelBack", waiting, functions.DisconnectPlayer);
		functions.playerConnectedLabel = new[] { Go("LabelPlayers", host).Add<UILabel>(), Go("LabelPlayers", waiting).Add<UILabel>() };
		Panel("logo", root, true);
		GameObject connecting = Go("ConnexionLabel", root);
		connecting.Add<UILabel>(l => l.text = "Connecting...");
		// The label's scale is left at one, so it shows until a play first samples its tween,
		// which runs from zero to one.
		Tween<TweenScale>(connecting, 0.3f).from = Vector3.zero;

		GameObject error = Go("ErrorMessage", root, 0, -384.5f);
		error.Add<UILabel>();
		var slide = Tween<TweenPosition>(error, 0.5f);
		slide.from = error.transform.localPosition;
		slide.to = new Vector3(0, -300, 0);
		var fade = Tween<TweenAlpha>(error, 1);
		// The error label slides from y -384.5 up to -300 in half a second. The slide's end resets
		// the fade to alpha 1 and plays it to 0 over one second. The fade's end then puts the
		// slide's factor back to 0, which samples the label back at -384.5 for the next message.
		slide.onFinished.Add(new EventDelegate(() => { fade.ResetToBeginning(); fade.PlayForward(); }));
		fade.onFinished.Add(new EventDelegate(() => { functions.ResetErrorPosition(); slide.ResetToBeginning(); }));

		GameObject black = Go("Blackscreen", root);
		black.Add<UIWidget>(w => w.alpha = 0);
		var darken = Tween<TweenAlpha>(black, 1);
		darken.from = 0;
		darken.to = 1;
		// The black screen fades in from alpha 0 to 1 over one second and only then calls
		// GameLaunch.
		darken.onFinished.Add(new EventDelegate(functions.GameLaunch));
	}

	static void Death()
	{
		Go("Main Camera").Add<Camera>();
		Go("LabelDeath").Add<UILabel>(l => l.text = "You survived <TIME>\n<RND_PHRASE>");
		var menu = Go("DeathMenu").Add<DeathMenu>(d => d.phrases = new[] { "It was always behind you.", "The forest keeps what it finds.", "Nobody leaves before dawn." });
		Button("ButtonReturn", null, menu.ReturnMenu);
		Picture("menuBtn", "MenuBtn", "MenuBtnHovered");
	}
}
