using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: loads the Menu, types the seed and presses Start (Random without one), prints
/// the rooms placed, then plays the hero from standard input, one "KEYS FRAMES" line at a time.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
        SeedGeneration generator = UnityEngine.Object.FindObjectOfType<SeedGeneration>();
        if (args.Length > 0)
        {
            GameObject.Find("SeedField").GetComponent<TMP_InputField>().text = args[0];
            Engine.Step();
            generator.touchStart();
        }
        else
        {
            Engine.Step();
            generator.touchRandom();
        }
        Engine.Step(10);

        List<GameObject> rooms = PlacedRooms();
        if (rooms.Count == 0)
        {
            Console.WriteLine("No room was placed: the seed must be 9 digits.");
            return 1;
        }
        foreach (GameObject room in rooms)
        {
            Console.WriteLine(room.name + " at " + Format(room.transform.position));
        }
        List<EnemyHealth> enemies = rooms.Select(room => room.GetComponentInChildren<EnemyHealth>()).ToList();
        GameObject hero = GameObject.FindWithTag("Player");
        Transform camera = Camera.main.transform;

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!TryRead(line, out KeyCode[] keys, out int frames))
            {
                Console.WriteLine("Cannot read '" + line + "': write KEYS FRAMES, such as RightArrow 25 or UpArrow+X 1");
                continue;
            }
            Array.ForEach(keys, Engine.Press);
            Engine.Step(frames);
            Array.ForEach(keys, Engine.Release);
            // The frame in which the keys come up.
            Engine.Step();
            Console.WriteLine("hero " + Format(hero.transform.position) + " camera " + Format(camera.position)
                + " hearts " + Scenes.FullHearts() + ", enemy hp " + string.Join(" ", enemies.Select(enemy => enemy.hp)));
        }
        return 0;
    }

    // A line "KEYS FRAMES": KeyCode names joined by +, and a frame count above 0.
    static bool TryRead(string line, out KeyCode[] keys, out int frames)
    {
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        frames = 0;
        keys = parts.Length == 2 ? parts[0].Split('+').Select(name => Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key) ? key : KeyCode.None).ToArray() : new KeyCode[0];
        return parts.Length == 2 && int.TryParse(parts[1], out frames) && frames > 0 && !keys.Contains(KeyCode.None);
    }

    // The rooms that the generator placed, in the order of their poses.
    static List<GameObject> PlacedRooms()
    {
        List<GameObject> rooms = new List<GameObject>();
        foreach (string name in new[] { "Room0", "Room1", "Room2" })
        {
            GameObject room;
            while ((room = GameObject.Find(name + "(Clone)")) != null)
            {
                room.name = name;
                rooms.Add(room);
            }
        }
        return rooms.OrderBy(room => room.transform.position.x).ToList();
    }

    static string Format(Vector3 position)
    {
        return "(" + position.x.ToString("0.00") + ", " + position.y.ToString("0.00") + ")";
    }
}
