// The host: it does the Unity player's part and no more. The two scenes the game loads, BootScene and MainScene,
// are each one GameObject with the game's Initializer; commands come one a line from standard input.
//   tap NAME [SECONDS]   wait SECONDS   screen   pause   resume   quit
// --debug makes a debug build. The data folder is PERSISTENT_DATA_PATH, the server API_SERVER_URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        Debug.isDebugBuild = Array.IndexOf(args, "--debug") >= 0;
        Action scene = () => new GameObject("Initializer").AddComponent<Initializer>();
        Player.Start(new Dictionary<string, Action> { { "BootScene", scene }, { "MainScene", scene } }, "BootScene");
        Player.Run(1);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            switch (words[0])
            {
                case "tap":
                    var target = words.Length > 1 ? Player.FindTappable(words[1]) : null;
                    if (target == null) Console.WriteLine("nothing was tapped: " + line.Substring(3).Trim());
                    else Player.Tap(target);
                    Player.Run(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 1);
                    break;
                case "wait":
                    Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    foreach (var root in Player.Roots) Print(root, 0);
                    break;
                case "pause":
                case "resume":
                    Player.Pause(words[0] == "pause");
                    Player.Run(1);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        Player.Quit();
    }

    // アクティブなオブジェクトを深さで字下げして、スプライト名・テキスト・アニメーターのステートと共に出す
    static void Print(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        var text = new string(' ', depth * 2) + go.name;
        var sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null) text += " sprite=" + sprite.sprite.name;
        var mesh = go.GetComponent<TextMesh>();
        if (mesh != null && !string.IsNullOrEmpty(mesh.text)) text += " text=\"" + mesh.text.Replace("\n", "\\n") + "\"";
        var pro = go.GetComponent<TMPro.TextMeshPro>();
        if (pro != null && !string.IsNullOrEmpty(pro.text)) text += " text=\"" + pro.text.Replace("\n", "\\n") + "\"";
        var animator = go.GetComponent<Animator>();
        if (animator != null && animator.stateName != null) text += " state=" + animator.stateName;
        Console.WriteLine(text);
        foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
    }
}
