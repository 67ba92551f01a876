/*
 * Feeds lines from standard input to a Scene and prints its screen text at the start and after
 * every command that acted. Each line becomes a command word plus the rest of the line. A click on
 * nothing shown, or an unknown command, prints a message and skips the redraw. The loop ends when
 * ReadLine returns null at the end of input.
 */
using System;
using System.Globalization;

namespace LooperCar.Example
{
    /// <summary>
    /// Starts the game and reads the player's commands from standard input, one a line, printing the
    /// screen after each: click NAME, tap, swipe DX, wait SECONDS.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var scene = new Scene();
            Console.Write(scene.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splitting at most once keeps every space after the first inside the argument, so
                // "click SELECT LEVEL" passes "SELECT LEVEL"; a blank line gives the empty command
                // and falls to the help text.
                string[] words = line.Trim().Split(' ', 2);
                string argument = words.Length > 1 ? words[1] : "";
                Console.WriteLine("> " + line);
                switch (words[0])
                {
                    case "click":
                        if (!scene.Click(argument))
                        {
                            Console.WriteLine(argument + " is not shown");
                            // Click returned before running any frame, so nothing changed and the
                            // screen is not printed again.
                            continue;
                        }
                        break;
                    case "tap":
                        scene.Tap();
                        break;
                    case "swipe":
                        // The invariant culture always reads "1.5" with a dot; a missing or
                        // non-numeric argument makes float.Parse throw, and nothing here catches
                        // it.
                        scene.Swipe(float.Parse(argument, CultureInfo.InvariantCulture));
                        break;
                    case "wait":
                        scene.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.WriteLine("Commands: click NAME, tap, swipe DX, wait SECONDS");
                        continue;
                }
                Console.Write(scene.Screen());
            }
        }
    }
}
