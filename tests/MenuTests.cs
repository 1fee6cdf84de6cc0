/*
 * Runs the main menu scenes through both the IMGUI buttons and the clickable scene objects, and
 * checks the panels shown, the levels loaded, the screen settings and the music. Play.Run is used
 * where the output must end at the quit line or must be free of exceptions.
 */
using Xunit;

public class MenuTests
{
	[Fact]
	public void ImguiMenuSwitchesPanelsAndLoadsTheGame()
	{
		string output = Play.Clean("frames 1", "button About", "frames 1", "show", "button Back", "frames 1", "button Multiplayer", "frames 1", "show", "button Back", "frames 1", "button Solo", "frames 1");
		Assert.Contains("label Game created by", output);
		Assert.Contains("[1] button Host", output);
		Assert.Contains("[1] level Game", output);
	}

	[Fact]
	public void QuitEndsTheGame()
	{
		// Once quit is printed, the later frames and show add nothing, so the output ends with the
		// quit line.
		Assert.Contains("[1] quit", Play.Run("frames 1", "button Quit", "frames 1", "frames 5", "show"));
		string output = Play.Run("send OnClick MainMenu/ButtonQuit", "frames 5", "show");
		Assert.EndsWith("[1] quit\n", output);
	}

	[Fact]
	public void PictureButtonHoversAndLoadsLevels()
	{
		string output = Play.Clean("frames 1", "send OnMouseEnter BtnSolo", "show", "send OnMouseExit BtnSolo", "show", "send OnMouseDown BtnSolo", "level Death", "send OnMouseDown menuBtn");
		Assert.Contains("texture BtnSolo: BtnSoloHovered", output);
		Assert.Contains("texture BtnSolo: BtnSolo\n", output);
		Assert.Matches(@"level Game[\s\S]*level Death[\s\S]*level Menu", output);
	}

	[Fact]
	public void NguiSoloFadesThenLoadsTheGame()
	{
		string output = Play.Run("frames 1", "send OnClick MainMenu/ButtonSolo", "frames 45", "inspect MainMenu", "inspect Blackscreen", "frames 6");
		// Cutting the output at the last children line keeps only what was printed up to the
		// inspects after 45 frames, when the fade is almost done but Game is not yet loaded.
		string fading = output.Substring(0, output.LastIndexOf("children"));
		Assert.Contains("alpha=0.9", fading);
		Assert.Contains("volume MenuTheme 0.1", fading);
		Assert.Contains("position (-800.0, 0.0, 0.0)", fading);
		Assert.DoesNotContain("level Game", fading);
		Assert.DoesNotContain("Exception", output.Substring(0, output.IndexOf("level Game")));
	}

	[Fact]
	public void ResolutionButtonsAndFullscreen()
	{
		// ButtonResolution(Clone) is the first resolution, 800x600, and #2 is the second,
		// 1280x720. A clicked button is disabled, and ResolutionList toggles the panel's scale
		// between 1 and 0.
		string output = Play.Clean("frames 1", "send OnClick ResolutionPanel/Scroll View/Grid/ButtonResolution(Clone)", "frames 1",
			"inspect ResolutionPanel/Scroll View/Grid/ButtonResolution(Clone)", "send OnClick UI Root/FullscreenCheck",
			"send OnClick UI Root/ResolutionList", "frames 20", "inspect ResolutionPanel", "send OnClick UI Root/ResolutionList", "frames 20", "inspect ResolutionPanel",
			"level Game", "frames 2", "send OnClick OptionMenu/FullscreenCheck",
			"send OnClick ResolutionPanel/Scroll View/Grid/ButtonResolution(Clone)#2", "frames 1", "inspect ResolutionPanel/Scroll View/Grid/ButtonResolution(Clone)#2");
		Assert.Contains("screen 800x600 windowed", output);
		Assert.Contains("isEnabled=False", output);
		Assert.Contains("screen 800x600 fullscreen", output);
		Assert.Contains("localScale=(1.0, 1.0, 1.0)", output);
		Assert.Contains("localScale=(0.0, 0.0, 0.0)", output);
		Assert.Matches(@"level Game\n[\s\S]*screen 800x600 windowed\n[\s\S]*screen 1280x720 windowed\n[\s\S]*isEnabled=False", output);
	}

	[Fact]
	public void ErrorMessageShowsStaysFadesAndGoesBack()
	{
		string output = Play.Clean("input nowhere IPAdressField", "send OnClick ClientMenu/ButtonConnect", "frames 100", "inspect ErrorMessage", "frames 150", "inspect ErrorMessage");
		// The first part holds the message shown at y -300. After 150 more frames it is back at y
		// -384.5 with alpha 1 again.
		string shown = output.Substring(0, output.IndexOf("children"));
		Assert.Contains("text=Type a correct IP !", shown);
		Assert.Contains("position (0.0, -300.0, 0.0)", shown);
		Assert.Contains("alpha=1\n", shown);
		string back = output.Substring(output.IndexOf("children"));
		Assert.Contains("position (0.0, -384.5, 0.0)", back);
		Assert.Contains("alpha=1\n", back);
	}

	[Fact]
	public void MusicKeptAcrossLevels()
	{
		string output = Play.Clean("frames 1", "level Game", "frames 1", "inspect Music");
		Assert.Contains("isPlaying=True", output);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "play Wind"));
	}
}
