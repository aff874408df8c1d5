using System;
using TMPro;
using UnityEngine;
using Valve.VR.InteractionSystem;

/// <summary>
/// Plays the host for level 1: builds its scene, steps frames, delivers what physics would detect,
/// and prints what the game's classes did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Level 1's scene: settings, audio, the player's start, a totem puzzle, the door and its indicator.
        Level1Manager level = Rig.Level<Level1Manager>("Level 1", new Vector3(2, 0, -5));
        var totemObject = new GameObject("Totem") { layer = LayerMask.NameToLayer("TD_Totem") };
        totemObject.transform.position = new Vector3(0, 0, 3);
        TD_Totem totem = totemObject.AddComponent<TD_Totem>();
        totem.weightReq = 3;
        totem.yDist = 1;
        totem.dropTime = 0.5f;
        totem.weightText = Rig.Child(totemObject, "WeightText", Vector3.up).AddComponent<TMP_Text>();
        TD_Manager puzzle = new GameObject("TotemPuzzle").AddComponent<TD_Manager>();
        puzzle.totems.Add(totem);
        var indicator = new GameObject("Indicator");
        level.Set("puzzle", new PuzzleManager[] { puzzle }).Set("indicators", new[] { indicator });
        level.Door = new GameObject("Door").AddComponent<Animator>();
        level.levelTransition = new GameObject("LevelTransition");
        level.levelTransition.SetActive(false);

        var rock = new GameObject("Rock") { layer = LayerMask.NameToLayer("TD_Rock") };
        rock.AddComponent<Rigidbody>();
        TD_Rock rockScript = rock.AddComponent<TD_Rock>();
        rockScript.weight = 3;
        rockScript.interactable = rock.AddComponent<Interactable>();

        Host.Step();
        VR_Player player = VR_Player.instance;
        Console.WriteLine($"Player spawned at {player.transform.position}: {player.movementType} movement at speed {player.moveSpeed}, {player.rotationType} turning, can move: {player.canMove}");
        Console.WriteLine($"Totem reads \"{totem.weightText.text.Replace("\n", ": ")}\"");

        level.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Console.WriteLine($"Player walks into the door early: door triggered {level.Door.triggers.Count} times");

        rock.SendMessage("OnCollisionEnter", new Collision(totemObject, new ContactPoint { normal = Vector3.up }));
        Host.Step(30);
        Console.WriteLine($"A rock of weight 3 lands on the totem: it reads \"{totem.weightText.text}\" and sinks to y = {totemObject.transform.position.y:F2}");
        Console.WriteLine($"Puzzle completed: {puzzle.PuzzleCompleted}, indicator lit: {indicator.activeSelf}");

        level.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Console.WriteLine($"Player walks into the door: door \"{string.Join(", ", level.Door.triggers)}\", level transition shown: {level.levelTransition.activeSelf}");

        Host.Quit();
        Console.WriteLine($"Game quit, settings saved: {SaveSystem.CheckFileExists("settings")}");
    }
}
