/*
 * Base class for the game tests, wrapping StandIn's Player and Scenes so tests can boot from CSV
 * text, find objects by name, press buttons, click, and read mixer values.
 */
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// プレイヤーは一つの世界を共有するので、テストは順に走る
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {
    protected const string Csv = "name,text,clip\nA,ab,1\nB,cd,3\nC,ef,2\nD,gh,\n";

    /// <summary>
    /// xUnit builds a fresh instance for each test, so Player state is reset before every test
    /// body.
    /// </summary>
    protected GameTest() { Player.Reset(); }

    protected static void Boot(string csv = Csv) { Scenes.Boot(csv); }
    protected static GameObject Find(string name) => Scenes.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TMP_Text>(name).text;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static void Press(string name) { Player.Press(Find(name)); }
    /// <summary>
    /// (450, 600) is the centre of the 900×1200 screen that the title tests expect after Boot.
    /// </summary>
    protected static void Click() { Player.Click(450f, 600f); }

    protected static float Mixer(string parameter) {
        Scenes.Mixer.GetFloat(parameter, out float value);
        return value;
    }

    // プレイシーンに入り、フェードインと最初の行の表示が終わるまで待つ
    protected static void Play(string csv = Csv) {
        Boot(csv);
        Press("Lプレイ1");
        Player.Run(1.7f);
    }

    protected static void Samples() {
        Boot();
        SceneManager.LoadScene(Scenes.Samples);
        Player.Frame();
    }
}
