using System;
using UnityEngine;

/// <summary>
/// The start: lays out a small level and plays the moves given as arguments (left, right, up, down,
/// grab, drop), one press each; with none, a route that drags the box onto the pressure button.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string[] moves = args.Length > 0 ? args : new[] { "right", "grab", "right", "right", "drop", "up" };
        Level level = new Level(0, 0);
        for (int x = -1; x <= 5; x++) {
            for (int y = -1; y <= 2; y++) level.Ground(x, y);
        }
        Door door = level.Door(4, 2);
        level.PressureButton(4, 0, door.Event_OpenToggle);
        Box box = level.Box(2, 0);
        level.EndIntro();

        foreach (string move in moves) {
            switch (move) {
                case "left": Level.Press("Horizontal", -1); break;
                case "right": Level.Press("Horizontal", 1); break;
                case "up": Level.Press("Vertical", 1); break;
                case "down": Level.Press("Vertical", -1); break;
                case "grab": Input.SetAxis("Grab", 1); break;
                case "drop": Input.SetAxis("Grab", 0); break;
                default: Console.WriteLine("unknown move: " + move); continue;
            }
            level.Settle();
            // The box's clip raises this animation event once it has settled on the button.
            if (box.status == 6) {
                box.gameObject.SendMessage("KillMePleaseBox");
                Level.Run(2);
            }
            Console.WriteLine(string.Format("{0,-6} Otto {1}  box {2} status {3}", move, Tile(level.otto.transform), Tile(box.transform), box.status));
        }
        Console.WriteLine("door " + (door.isOpen ? "open" : "closed"));
    }

    static string Tile(Transform t)
    {
        return "(" + t.position.x + ", " + t.position.y + ")";
    }
}
