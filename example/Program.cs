// 起動: Unity プレイヤーの代わりにゲームを動かし、標準入力のコマンドを一行ずつ実行する。
// 使い方: dotnet run --project example [-- scenario.csv]
using System;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program {
    static void Main(string[] args) {
        // The scenario CSV comes from the first argument, or else from scenario.csv next to the
        // built program, and it is read whole before the game boots.
        string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "scenario.csv");
        bool quit = false;
        // Application.Quit raises quitting, and the flag stops the loop before the next line is
        // read, so a Quit button ends the run after its own command has finished.
        Application.quitting += () => quit = true;
        Scenes.Boot(File.ReadAllText(path));
        Show();

        string line;
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
            // Each line splits into at most three words, so the third keeps its inner spaces:
            // "type Phone 03 1234" gives the command type, the field Phone and the input "03
            // 1234".
            string[] word = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            try {
                // A name that Find does not know gives null and so a NullReferenceException, a
                // missing word gives an IndexOutOfRangeException, and a bad number or unknown
                // command gives a FormatException. Each prints the line after "?" and skips Show;
                // any other exception ends the program.
                Run(word);
            } catch (Exception e) when (e is NullReferenceException || e is IndexOutOfRangeException || e is FormatException) {
                Console.WriteLine($"? {line}");
                continue;
            }
            Show();
        }
    }

    static void Run(string[] word) {
        switch (word[0]) {
            case "click":
                // This only moves the mouse and holds the left button for one frame. No UI object
                // is hit, so only scripts that read Input react; buttons are reached with press.
                Player.Click(float.Parse(word[1]), float.Parse(word[2]));
                break;
            case "press":
                Player.Press(Scenes.Find(word[1]));
                break;
            case "slide":
                // ドラッグと同じく、操作できないスライダーは動かない
                var slider = Scenes.Find(word[1]).GetComponent<Slider>();
                if (slider.gameObject.activeInHierarchy && slider.IsInteractable()) slider.value = float.Parse(word[2]);
                Player.Frame();
                break;
            case "select":
                Scenes.Find(word[1]).GetComponent<TMP_Dropdown>().value = int.Parse(word[2]);
                Player.Frame();
                break;
            case "type":
                Scenes.Type(word[1], word[2]);
                Player.Frame();
                break;
            case "wait":
                // Seconds become frames at 60 per second, so "wait 0.5" runs 30 frames.
                Player.Run(float.Parse(word[1]));
                break;
            case "scene":
                // LoadScene only queues the scene; the frame destroys the old roots and builds the
                // new scene.
                SceneManager.LoadScene(word[1]);
                Player.Frame();
                break;
            default:
                throw new FormatException();
        }
    }

    // 画面の代わり: アクティブなテキスト・ボタン・スライダー・画像、ミキサーの値、スタンドインが書いたもの
    static void Show() {
        Console.WriteLine($"== {SceneManager.GetActiveScene().name}  {Screen.width}x{Screen.height} {Screen.fullScreenMode}");
        foreach (var o in Player.Objects.Where(o => o.activeInHierarchy)) {
            var text = o.GetComponent<TMP_Text>();
            var button = o.GetComponent<Button>();
            var slider = o.GetComponent<Slider>();
            var image = o.GetComponent<Image>();
            if (text != null) Console.WriteLine($"  {o.name}: {text.text}");
            if (button != null) Console.WriteLine($"  [{o.name}]{(button.IsInteractable() ? "" : " (locked)")}");
            if (slider != null) Console.WriteLine($"  {o.name} = {slider.value:0.00}");
            if (image != null && image.sprite != null) Console.WriteLine($"  {o.name}: <{image.sprite.name}>");
        }
        // A mixer parameter that nothing has set yet prints as its name followed by "-".
        Console.WriteLine("  mixer: " + string.Join(", ", Scenes.Volumes.Select(v => Scenes.Mixer.GetFloat(v, out float db) ? $"{v} {db:0.0}dB" : v + " -")));
        foreach (string written in Player.Output) Console.WriteLine($"  > {written}");
        Player.Output.Clear();
    }
}
