/*
 * Checks the scene's supporting systems one at a time, from settings saved under the temporary
 * data path to sound, the log overlay, time scaling, the cutscene and lighting. Each test builds
 * the scene, then reads what the simulated engine records: played-sound lines, drawn GUI text, GI
 * updates and component state.
 */
using System.Globalization;
using System.IO;
using MyPooler;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class SystemsTests : SceneTest
{
    [Fact]
    public void EachProfileChangeSwitchesBetweenStandardAndNightmare()
    {
        Start();
        var changer = Find<PostProcessingProfilesChanger>("Post Processing");
        var volume = Find<Volume>("Post Processing");
        // Three calls show the profile alternating: Nightmare, Standard, Nightmare.
        changer.ChangePostProcessProfile();
        Assert.Equal("Nightmare", volume.profile.name);
        changer.ChangePostProcessProfile();
        Assert.Equal("Standard", volume.profile.name);
        changer.ChangePostProcessProfile();
        Assert.Equal("Nightmare", volume.profile.name);
    }

    [Fact]
    public void SettingsAreCreatedChangedSavedAndLoadedAgain()
    {
        string file = Path.Combine(dataPath, "settings.dat");
        Start();
        // The first start writes the file with quality level 2.
        Assert.Equal(2, JsonUtility.FromJson<GameSettings>(File.ReadAllText(file)).qualityLevel);

        // The changes apply at once: resolution option 1 gives a width of 1600, quality becomes 0
        // and fullscreen turns off.
        Find<TMP_Dropdown>("Resolution").value = 1;
        Find<TMP_Dropdown>("Quality").value = 0;
        Find<Toggle>("Fullscreen").isOn = false;
        Assert.Equal(1600, Screen.width);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);

        // The engine is reset and pointed at the same folder, so these values come from the saved
        // file. Height 900 pairs with the 1600 width chosen above.
        EngineHost.Reset();
        Application.persistentDataPath = dataPath;
        Start();
        Assert.Contains("Log: Settings loaded successfully", log);
        Assert.Equal(900, Screen.height);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("Low", Find<TMP_Dropdown>("Quality").options[Find<TMP_Dropdown>("Quality").value].text);
        Assert.False(Find<Toggle>("Fullscreen").isOn);
    }

    [Fact]
    public void ABadSettingsFileFallsBackToDefaultsAndIsKept()
    {
        string file = Path.Combine(dataPath, "settings.dat");
        // Malformed JSON makes loading fail. Quality 2 and fullscreen are used instead, and the
        // file is left as it was.
        File.WriteAllText(file, "{ not json");
        Start();
        Assert.Contains(log, line => line.StartsWith("Error: Failed to load settings"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Screen.fullScreen);
        Assert.Equal("{ not json", File.ReadAllText(file));
    }

    [Fact]
    public void TheVolumeSliderSetsLaterSoundsAndRandomPitchStaysInRange()
    {
        Start();
        Find<Slider>("Volume").value = 0.4f;
        var clip = new AudioClip { name = "Test" };
        // A played line reads like "sound Test volume 0.4 pitch 0.95", so word 3 is the volume and
        // word 5 is the pitch. Invariant culture keeps the decimal point parsing on any locale.
        for (int i = 0; i < 20; i++) SoundsManager.Instance.PlaySound(0f, clip, Vector3.zero, true);
        foreach (string line in EngineHost.Played)
        {
            string[] words = line.Split(' ');
            Assert.Equal("0.4", words[3]);
            Assert.InRange(float.Parse(words[5], CultureInfo.InvariantCulture), 0.8f, 1.1f);
        }
        // The volume argument is scaled by the slider, 0.5 × 0.4 = 0.2, and without random pitch
        // the pitch stays 1.
        SoundsManager.Instance.PlaySoundWithVolume(0f, clip, Vector3.zero, volume: 0.5f);
        Assert.Equal("sound Test volume 0.2 pitch 1", EngineHost.Played[^1]);
    }

    [Fact]
    public void RightAltTogglesTheColouredLogOverlayWithClearAndHide()
    {
        Start();
        Debug.LogWarning("careful");
        Debug.LogError("broken");
        EngineHost.Press(0, KeyCode.RightAlt);
        Assert.Contains("<color=yellow>careful</color>", GUILayout.drawn);
        Assert.Contains("<color=red>broken</color>", GUILayout.drawn);
        for (int i = 0; i < 40; i++) Debug.Log("line " + i);
        EngineHost.Frame();
        Assert.Equal(33, GUILayout.drawn.Count);
        Assert.Equal("<color=white>line 10</color>", GUILayout.drawn[3]);

        EngineHost.Click("Clear");
        EngineHost.Frame();
        EngineHost.Frame();
        // Only the three non-log entries survive Clear. Hide removes everything until right Alt is
        // pressed again.
        Assert.Equal(3, GUILayout.drawn.Count);
        EngineHost.Click("Hide");
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Empty(GUILayout.drawn);
        EngineHost.Press(0, KeyCode.RightAlt);
        Assert.NotEmpty(GUILayout.drawn);
    }

    [Fact]
    public void TheWheelChangesTimeScaleWithinItsBoundsAndQuitRestoresIt()
    {
        Start();
        for (int i = 0; i < 12; i++)
        {
            EngineHost.SetAxis("Mouse ScrollWheel", -1f);
            EngineHost.Frame();
        }
        // Twelve steps down from 1 would pass zero, so landing at 0.1 shows the lower bound. The
        // fixed step follows it from a base of 0.02.
        Assert.InRange(Time.timeScale, 0.09f, 0.11f);
        Assert.Equal(0.02f * Time.timeScale, Time.fixedDeltaTime);
        Assert.Equal("Time Scale : 0.1", Find<TMP_Text>("Time Scale").text);

        // One step up moves the scale from 0.1 to 0.2.
        EngineHost.SetAxis("Mouse ScrollWheel", 1f);
        EngineHost.Frame();
        Assert.Equal("Time Scale : 0.2", Find<TMP_Text>("Time Scale").text);
        EngineHost.Quit();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void HoldingSpaceRunsTheCutsceneFasterUntilLetGo()
    {
        Start();
        var director = Find<PlayableDirector>("Cutscene");
        // Holding space for one second takes the timeline to about ten seconds. After release the
        // speed is 1, so one more second adds about one.
        EngineHost.Press(1f, KeyCode.Space);
        Assert.Equal(1, director.playableGraph.GetRootPlayable(0).GetSpeed());
        Assert.InRange(director.time, 9.9, 10.2);
        EngineHost.Run(1f);
        Assert.InRange(director.time, 10.9, 11.2);
    }

    [Fact]
    public void LightingComesFromTheSkyboxAndIsRefreshedATenthLater()
    {
        Start();
        Assert.Equal(AmbientMode.Skybox, RenderSettings.ambientMode);
        Assert.Equal(1, DynamicGI.updates);
        // One GI update happens at start. The second is still missing at 0.08 seconds and is done
        // by 0.12.
        EngineHost.Run(0.08f);
        Assert.Equal(1, DynamicGI.updates);
        EngineHost.Run(0.04f);
        Assert.Equal(2, DynamicGI.updates);
        Assert.Equal(1f, Shader.GetGlobalFloat("_GlobalLightIntensity"));
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnErrorWithoutAChoice()
    {
        Start();
        EngineHost.Click("Show Selection");
        Assert.Equal("Error: Please make a selection", Find<TMP_Text>("Selection").text);
        Find<TMP_Dropdown>("Dropdown With Placeholder").value = 1;
        Find<TMP_Dropdown>("Dropdown").value = 2;
        // Once both dropdowns are set, the plain dropdown's 2 is listed before the placeholder
        // dropdown's 1.
        EngineHost.Click("Show Selection");
        Assert.Equal("Selected values:\n2 - 1", Find<TMP_Text>("Selection").text);
    }
}
