/*
 * Reads commands from standard input, one a line, after Scene.Build has made the scene, and hands
 * each to Run. Run advances the host's time and frames, holds keys, sets axes, clicks named
 * objects, writes slider, toggle or dropdown values by object name, or prints the scene's state.
 * Each of these prints Usage: a blank line, an unknown command, a wrong word count, a word that
 * fails to parse, or a set on a name with no such control. Input ends at end of stream or at a
 * line that trims to "quit", after which EngineHost.Quit runs.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene, then runs frames on commands typed one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Word counts are checked by the when clauses in Run; KEY... means one or more KeyCode names,
    /// S is seconds and D the scroll amount.
    /// </summary>
    private const string Usage = "commands: wait S | press KEY... [S] | scroll D | mouse DX DY | click NAME | set NAME VALUE | show | quit";

    public static void Main()
    {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool done;
            // words.Length > 0 is tested first, so a blank line never reaches Run; rest joins the
            // arguments with single spaces, so "click  Show   Selection" still gives the name
            // "Show Selection".
            try { done = words.Length > 0 && Run(words[0], words.Skip(1).ToArray(), string.Join(' ', words.Skip(1))); }
            catch (Exception e) when (e is FormatException or ArgumentException) { done = false; }
            if (!done) Console.WriteLine(Usage);
        }
        EngineHost.Quit();
    }

    private static bool Run(string command, string[] args, string rest)
    {
        // Invariant culture makes the decimal separator a dot whatever the machine's locale, so
        // "0.5" parses the same everywhere.
        float Number(int i) => float.Parse(args[i], CultureInfo.InvariantCulture);
        switch (command)
        {
            case "wait" when args.Length == 1:
                EngineHost.Run(Number(0));
                return true;
            case "press" when args.Length > 0:
                // A trailing number is the hold time and is left out of the keys: "press W
                // LeftShift 1.5" holds W and LeftShift for 1.5 s, while "press W" fails TryParse,
                // which leaves seconds at 0, and every word is a key.
                bool timed = float.TryParse(args[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
                var keys = args.Take(timed ? args.Length - 1 : args.Length).Select(Enum.Parse<KeyCode>).ToArray();
                EngineHost.Press(seconds, keys);
                return true;
            case "scroll" when args.Length == 1:
                // Scroll, mouse and click each set their input and then run exactly one frame, so
                // the scene sees the input in that frame.
                EngineHost.SetAxis("Mouse ScrollWheel", Number(0));
                EngineHost.Frame();
                return true;
            case "mouse" when args.Length == 2:
                EngineHost.SetAxis("Mouse X", Number(0));
                EngineHost.SetAxis("Mouse Y", Number(1));
                EngineHost.Frame();
                return true;
            case "click" when args.Length > 0:
                EngineHost.Click(rest);
                EngineHost.Frame();
                return true;
            case "set" when args.Length > 1:
                // The last word is the value and all words before it form the object's name: "set
                // Dropdown With Placeholder 2" sets "Dropdown With Placeholder" to 2.
                string name = string.Join(' ', args[..^1]), value = args[^1];
                // A slider is looked for first, then a toggle, then a dropdown, and the value is
                // parsed for that type; a name matching none of them makes Run return false.
                if (Scene.Find<Slider>(name) is { } slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                else if (Scene.Find<Toggle>(name) is { } toggle) toggle.isOn = bool.Parse(value);
                else if (Scene.Find<TMP_Dropdown>(name) is { } dropdown) dropdown.value = int.Parse(value);
                else return false;
                return true;
            case "show" when args.Length == 0:
                Show();
                return true;
        }
        return false;
    }

    private static void Show()
    {
        // Lists every live component of each kind in turn, then one summary line, then the
        // overlay, then what the camera looks at.
        foreach (var text in EngineHost.Live<TMP_Text>()) Console.WriteLine($"text {text.name}: {text.text}");
        foreach (var image in EngineHost.Live<Image>())
            Console.WriteLine($"image {image.name}: {(image.sprite == null ? "blank" : image.sprite.name)}, alpha {image.color.a}, fill {image.fillAmount:0.##}");
        foreach (var slider in EngineHost.Live<Slider>()) Console.WriteLine($"slider {slider.name}: {slider.value}");
        foreach (var toggle in EngineHost.Live<Toggle>()) Console.WriteLine($"toggle {toggle.name}: {toggle.isOn}");
        foreach (var dropdown in EngineHost.Live<TMP_Dropdown>())
            Console.WriteLine($"dropdown {dropdown.name}: {dropdown.value} {dropdown.options.ElementAtOrDefault(dropdown.value)?.text}");
        foreach (var button in EngineHost.Live<Button>()) Console.WriteLine($"button {button.name}");
        // With no live director, the ?. accesses leave the cutscene fields empty in the summary.
        var director = EngineHost.Live<PlayableDirector>().FirstOrDefault();
        Console.WriteLine($"screen {Screen.width}x{Screen.height} fullscreen {Screen.fullScreen}, quality {QualitySettings.names[QualitySettings.GetQualityLevel()]}, " +
            $"cursor {Cursor.lockState}, sky {RenderSettings.skybox?.name} ({RenderSettings.ambientMode}), light {Shader.GetGlobalFloat("_GlobalLightIntensity")}, " +
            $"post-processing {EngineHost.Live<Volume>().FirstOrDefault()?.profile?.name}, cutscene {director?.time:0.0}/{director?.duration} s {director?.state}");
        // drawn holds what OnGUI code drew through GUILayout.
        foreach (var drawn in GUILayout.drawn) Console.WriteLine($"overlay {drawn}");
        // GameObject.Find needs an object named Camera; Scene puts it under the player.
        Transform camera = GameObject.Find("Camera").transform;
        // The ray reaches 100 units along the camera's forward, and hit is read only when sees is
        // true.
        bool sees = Physics.Raycast(new Ray(camera.position, camera.forward), out RaycastHit hit, 100f);
        Console.WriteLine($"camera at {camera.position} facing {camera.forward}, looking at {(sees ? hit.collider.name : "nothing")}");
    }
}
