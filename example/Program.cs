// The start: stands where Unity's player stands. It registers the scenes, loads "Menu", runs frames with the keys
// of each typed line, presses the buttons shown, and prints the screen as text (the renderer's plain stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Type(line);
            Console.WriteLine(Engine.quit ? "quit" : Screen());
        }
    }

    // "KEY KEY ... N" holds the keys for N frames; "click NAME" presses a button that the screen shows
    public static void Type(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            Click(words[1]);
            return;
        }
        int frames = 1;
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            if (int.TryParse(word, out int count))
            {
                frames = count;
            }
            else if (Enum.TryParse(word, out KeyCode key))
            {
                keys.Add(key);
            }
            else
            {
                Console.WriteLine("unknown: " + word);
            }
        }
        var shown = Engine.roots.FirstOrDefault();
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            shown = Engine.roots.FirstOrDefault();
            Engine.Frame(keys);
        }
        // a scene loaded by the last frame is shown once its objects have started, as Unity shows it
        if (Engine.roots.FirstOrDefault() != shown)
        {
            Engine.Frame(new KeyCode[0]);
        }
    }

    static void Click(string button)
    {
        var menu = GameObject.Find("SceneController")?.GetComponent<SceneController>();
        var pause = GameObject.Find("Menu")?.transform.parent.GetComponent<MenuManager>();
        if (menu != null && button == "Start") menu.StartGame();
        else if (menu != null && button == "Quit") menu.QuitGame();
        else if (pause != null && button == "Resume") pause.PauseAndUnpause();
        else if (pause != null && button == "Quit") pause.QuitGame();
        else
        {
            Console.WriteLine("no button: " + button);
            return;
        }
        // the press is one frame's event
        Type("");
    }

    static string Buttons() =>
        GameObject.Find("SceneController") != null ? "Start Quit" : GameObject.Find("Menu") != null ? "Resume Quit" : "none";

    // the scene's name, the buttons, and each object that shows, with its place and what is seen of it
    public static string Screen()
    {
        var lines = new List<string> { $"[{SceneManager.GetActiveScene().name}] buttons: {Buttons()}" + (Time.timeScale == 0f ? ", time stopped" : "") };
        foreach (var o in Engine.All().Where(o => o.transform.parent == null || o.GetComponent<SpriteRenderer>() != null || o.GetComponent<TextMeshPro>() != null))
        {
            var text = "  " + o.name + " " + o.transform.position;
            if (o.transform.localScale.x < 0f) text += " facing left";
            if (o.GetComponent<SpriteRenderer>()?.enabled == false) text += " sprite off";
            if (o.GetComponent<Animator>() != null) text += " MOVE=" + o.GetComponent<Animator>().GetInteger("MOVE");
            if (o.GetComponent<TextMeshPro>() != null) text += " says \"" + o.GetComponent<TextMeshPro>().text + "\"";
            lines.Add(text);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
