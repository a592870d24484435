/*
 * Drives the main menu with typed slide, click and wait commands, checking sliders, labels, audio
 * volumes, quality level and scene loads from freshly started scenes.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void VolumeSlidersStartAtTheSavedVolumesApplyAndShowThem()
	{
		Assert.Equal(100, Get<Slider>("MusicSlid").value);
		Assert.Equal("100%", Get<Text>("MusicVolText").text);

		Run("slide MusicSlid 40", "slide SoundSlid 60");

		// Slider 40 gives a music volume of 0.4, while sound slider 60 is expected to give a
		// listener volume of 0.2.
		Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 3);
		Assert.Equal(0.2f, AudioListener.volume, 3);
		Assert.Equal("40%", Get<Text>("MusicVolText").text);
		Assert.Equal("60%", Get<Text>("SoundVolText").text);

		// After a game and Quit, the sliders still read 40 and 60.
		StartGame();
		Run("click Quit", "wait 2");
		Assert.Equal(40, Get<Slider>("MusicSlid").value);
		Assert.Equal(60, Get<Slider>("SoundSlid").value);
	}

	[Fact]
	public void QualitySliderSetsTheLevelAndNamesIt()
	{
		Run("slide QualitySlid 3");

		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal("Good", Get<Text>("QualityText").text);
	}

	[Fact]
	public void StartFadesOutAndLoadsTheGameWhereAudiocontrolAppliesTheSavedVolumes()
	{
		Run("slide MusicSlid 40", "slide SoundSlid 60", "click Start", "wait 10");
		// Ten waits after Start, the music is fading below 0.4 while scene 0 is still loaded.
		Assert.True(Get<AudioSource>("Music").volume < 0.4f);
		Assert.Equal(0, Application.loadedLevel);

		Run("wait 20");

		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType<GameManager>());
		Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 3);
		Assert.Equal(0.2f, AudioListener.volume, 3);
	}

	[Fact]
	public void ExitEndsTheRun()
	{
		Run("click Exit");

		Assert.True(Host.Quit);
	}
}
