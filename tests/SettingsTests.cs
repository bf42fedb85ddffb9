// The options menu: settings kept through a restart, and options that act at once.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void SettingsSurviveARestart()
	{
		DungeonInput input = BootLevel().input;
		// A bare Text serves as the label that the toggle buttons write into.
		Text label = new GameObject("Label").AddComponent<Text>();
		input.MusicSlider2(0.25f);
		input.SoundEffectsSlider2(0.5f);
		input.ToggleConfirmEndTurn(true);
		// One pad is connected so that the toggle below turns joystick use on.
		Input.SetJoystickNames(new[] { "Pad" });
		input.ToggleJoystick(label);
		input.DifficultySlider(2f);

		// Restart and a new boot make the values come from storage rather than from the objects
		// that were set.
		Restart();
		Scenes.LevelParts level = BootLevel();
		Assert.Equal(0.25f, PlayerPrefsScript.musicVol);
		Assert.Equal(0.25f, level.uGUI.GetComponent<uGUIComponents>().musicSlider.value);
		Assert.Equal(0.5f, PlayerPrefsScript.soundVol);
		Assert.Equal(2, PlayerPrefsScript.difficulty);
		// Confirm end turn reads false after the restart, following ToggleConfirmEndTurn(true)
		// before it.
		Assert.False(level.input.bConfirmEndTurn);
		level.input.ToggleJoystick(label);		// stored as on, so this press turns it off
		Assert.Equal("Off", label.text);
	}

	[Fact]
	public void OptionsActAtOnce()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonInput input = level.input;
		Text label = new GameObject("Label").AddComponent<Text>();

		input.ToggleFPSCounter();
		Assert.True(level.dungeonObject.GetComponent<FPSCounter>().enabled);
		Vignetting vignette = Camera.main.GetComponent<Vignetting>();
		bool vignetteWasOn = vignette.enabled;
		input.ToggleVignette(label);
		Assert.NotEqual(vignetteWasOn, vignette.enabled);
		input.ToggleQualitySettings(label);		// the level set the fastest (0) at boot
		Assert.Equal("Quality: 1", label.text);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// Two presses bring the camera back to DeferredLighting, so the mode switches between the
		// two paths.
		input.ChangeRenderMode(label);
		Assert.Equal(RenderingPath.Forward, Camera.main.renderingPath);
		input.ChangeRenderMode(label);
		Assert.Equal(RenderingPath.DeferredLighting, Camera.main.renderingPath);
		input.ToggleGodMode(label);
		Assert.True(level.dm.bGodMode);
		// God mode is both set on the DungeonMaster and stored as a pref.
		Assert.True(PlayerPrefsScript.GetBool("bGodMode"));
		input.ToggleBuyGold();
		// The buy-gold toggle sets VisitStore to 1 on the HUD animator.
		Assert.Equal(1, level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("VisitStore"));
	}
}
