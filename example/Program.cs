/*
 * Builds the scene named on the command line, then reads commands from standard input until it
 * ends, running each through Run and printing the state after it with Print. Run turns a command
 * into touches or a key fed to Input and steps Engine.Frame the given number of times, or changes
 * static game state without running a frame. Print lists every scripted object and the shared
 * static flags.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts a scene and plays it from typed commands, one a line, printing what the scripts did.
/// Usage: SCENE [SPELL] [mute], with SCENE level, boss or menu.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each name's index picks its quarter of the screen, counted from the left, as
    /// Entity.ButtonPressed reads it, so cast presses B and jump presses A.
    /// </summary>
    private static readonly string[] Buttons = { "left", "right", "cast", "jump" };

    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE [SPELL] [mute]");
            return;
        }
        try
        {
            // The spell is the first argument after the scene that is not mute, so "boss mute X"
            // gives spell X and muted.
            Scenes.Build(args[0], args.Skip(1).FirstOrDefault(a => a != "mute"), args.Contains("mute"));
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Print();
        }
    }

    /// <summary>Carries out one command.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        int frames = 0;
        // A missing or non-integer count prints the message and runs no frame. A count of 0 or
        // below parses but also runs no frame. An empty line falls through to the unknown-command
        // message.
        if ((Buttons.Contains(command) || command == "wait") && (words.Length < 2 || !int.TryParse(words[1], out frames)))
        {
            Console.WriteLine(command + " needs a number of frames");
            return;
        }
        switch (command)
        {
            case "left":
            case "right":
            case "cast":
            case "jump":
                // A touch in the middle of the button's strip of the screen
                var position = new Vector2((Array.IndexOf(Buttons, command) + 0.5f) * Screen.width / 4, Screen.height / 2);
                for (int i = 0; i < frames; i++)
                {
                    // Input.Set holds for one frame only, so the touch is set again before each
                    // frame; Began on the first frame and then Stationary make one held press.
                    Input.Set(new[] { new Touch { position = position, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } });
                    Engine.Frame();
                }
                break;
            case "wait":
                for (int i = 0; i < frames; i++)
                    Engine.Frame();
                break;
            case "space":
                Input.Set(new Touch[0], KeyCode.Space);
                Engine.Frame();
                break;
            case "pause":
                GameMaster.GAME_MODE = "PAUSED";
                break;
            case "resume":
                GameMaster.GAME_MODE = "PLAYING";
                break;
            case "press":
            case "release":
                // Only the menu scene builds a BackButtonMenu; in other scenes First finds none
                // and throws InvalidOperationException.
                Engine.Objects.First(o => o.GetComponent<BackButtonMenu>() != null).SendMessage(command == "press" ? "OnMouseDown" : "OnMouseUp");
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static void Print()
    {
        Console.WriteLine("frame " + Time.frameCount);
        // Objects without a script, such as floors and walls, are left out.
        foreach (GameObject obj in Engine.Objects.Where(o => o.GetComponent<MonoBehaviour>() != null))
        {
            Vector3 at = obj.transform.position, scale = obj.transform.localScale;
            Entity entity = obj.GetComponent<Entity>();
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            Console.WriteLine(FormattableString.Invariant($"  {obj.name} at ({at.x:0.00}, {at.y:0.00}) scale ({scale.x:0.00}, {scale.y:0.00})")
                + (entity != null ? " health " + entity.Health : "")
                + (sprite.enabled && obj.activeSelf ? " shown" : " hidden") + FormattableString.Invariant($" alpha {sprite.color.a:0.00}"));
        }
        bool running = PlayerControll.instance != null && PlayerControll.instance.GetComponent<AudioSource>().isPlaying;
        Console.WriteLine($"GAME_MODE {GameMaster.GAME_MODE} hasKey {GameMaster.hasKey} COIN_AMT {GameMaster.COIN_AMT} COINS {StatList.COINS} "
            + $"At_Screen {MainMenuController.At_Screen} DragonGrounded {DragonBossHandler.DragonGrounded} runSound {running}");
    }
}
