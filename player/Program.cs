// The start: does what the engine would. It builds the first scene (default: the app's boot scene),
// runs frames and reads the host's input from standard input, one command a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityStandIn;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Default first scene, and the scene Main names when it refuses to start from a scene
        /// behind the check.
        /// </summary>
        public const string BootScene = "AppInit";

        public static int Main(string[] args)
        {
            string scene = BootScene, data = null;
            int width = 1024, height = 768;
            float dpi = 132f;
            // "--screen" and "--data" each consume the next argument; any other argument becomes
            // the scene, so the last one wins, and a trailing "--data" with nothing after it is
            // taken as a scene name.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--screen" && i + 1 < args.Length) ParseScreen(args[++i], ref width, ref height, ref dpi);
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else scene = args[i];
            }
            // Exits with code 1 before anything is booted.
            if (Scenes.IsBehindCheck(scene))
            {
                Console.WriteLine(scene + " is behind the sign-in and subscription check: start from " + BootScene);
                return 1;
            }
            Boot(scene, data ?? DefaultDataDir(), width, height, dpi);
            string line;
            // Boot sets QuitRequested for an unknown scene, so the loop is skipped and Main still
            // returns 0; otherwise reading stops at end of input or when Run returns false.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Run(line)) break;
            }
            return 0;
        }

        /// <summary>Resets the engine, registers the scene and prefab stand-ins and loads the first scene.</summary>
        public static void Boot(string scene, string persistentDataPath, int width, int height, float dpi)
        {
            Host.Reset(SourceDir(), persistentDataPath);
            Screen.SetHostScreen(width, height, dpi);
            Scenes.RegisterAll();
            if (!Host.SceneNames.Contains(scene))
            {
                Console.WriteLine("no such scene: " + scene + " (scenes: " + string.Join(", ", Host.SceneNames) + ")");
                Host.QuitRequested = true;
                return;
            }
            UnityEngine.SceneManagement.SceneManager.LoadNow(scene);
            Host.Frame();
        }

        /// <summary>Runs one command line; false on `quit`.</summary>
        public static bool Run(string line)
        {
            // Splits into the command word and the rest; a blank or all-space line gives no parts
            // and is ignored.
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "quit":
                    Application.Quit();
                    return false;
                case "wait":
                    float seconds;
                    // An unparseable or missing number waits zero seconds; the invariant culture
                    // makes "0.5" parse the same everywhere.
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) seconds = 0f;
                    Host.RunSeconds(seconds);
                    return true;
                // quit, wait, screen and unknown commands return here and skip the settling frames
                // at the end.
                case "screen":
                    Console.Write(HostInput.Screen());
                    return true;
                case "tap":
                    Report(HostInput.Tap(rest), rest);
                    break;
                case "type":
                    {
                        // a PATH with spaces (an IMGUI field's label) is given in quotes
                        int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : -1;
                        // Example: rest "\"Name field\" hello" has its closing quote at 11, giving
                        // path "Name field" and text "hello"; with no closing quote it splits at
                        // the first space and the path keeps the quote.
                        string[] pt = end > 0 ? new[] { rest.Substring(1, end - 1), rest.Substring(end + 1).TrimStart() } : rest.Split(new[] { ' ' }, 2);
                        Report(HostInput.Type(pt[0], pt.Length > 1 ? pt[1] : ""), pt[0]);
                        break;
                    }
                case "drag":
                    {
                        // the last four words are the numbers, the rest (spaces and all) is the path
                        string[] pd = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        float[] xy = new float[4];
                        // Example: "Scroll View/Content 0 0 0 300" splits into six words, n = 2,
                        // path "Scroll View/Content"; with five or fewer words or a non-number
                        // among the last four, n ends below 1 and the usage line is printed.
                        int n = pd.Length - 4;
                        for (int k = 0; k < 4 && n > 0; k++)
                            if (!float.TryParse(pd[n + k], NumberStyles.Float, CultureInfo.InvariantCulture, out xy[k])) n = 0;
                        if (n < 1) { Console.WriteLine("usage: drag PATH X1 Y1 X2 Y2"); return true; }
                        string path = string.Join(" ", pd, 0, n);
                        Report(HostInput.Drag(path, xy[0], xy[1], xy[2], xy[3]), path);
                        break;
                    }
                case "key":
                    HostInput.Key(rest);
                    break;
                case "page":
                    if (!UniWebView.HostPageCall(rest)) Console.WriteLine("the shown page offers no such call: " + rest);
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    return true;
            }
            // the command's queued input is played out before the next command is read
            Host.RunUntil(() => !Input.HasQueued);
            Host.RunFrames(3);
            return true;
        }

        static void Report(bool found, string path)
        {
            if (!found) Console.WriteLine("no such object: " + path);
        }

        static void ParseScreen(string s, ref int width, ref int height, ref float dpi)
        {
            string[] at = s.Split('@');
            string[] wh = at[0].Split('x');
            width = int.Parse(wh[0]);
            height = int.Parse(wh[1]);
            if (at.Length > 1) dpi = float.Parse(at[1], CultureInfo.InvariantCulture);
        }

        static string DefaultDataDir()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // Resolves to ~/.config/unity3d/CYDAVIK/Game under the user's home folder.
            return Path.Combine(home, ".config", "unity3d", "CYDAVIK", "Game");
        }

        /// <summary>src/ of the checkout this program was built from (Application.dataPath).</summary>
        public static string SourceDir()
        {
            // Walks up from the program's folder; TrimEnd strips the trailing separator, since
            // GetDirectoryName of "/a/b/" would give "/a/b" and never move up. The search stops
            // when there is no parent left, then throws.
            for (string dir = AppDomain.CurrentDomain.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir.TrimEnd('/')))
                if (File.Exists(Path.Combine(dir, "src", "Game.csproj"))) return Path.Combine(dir, "src");
            throw new DirectoryNotFoundException("src/ not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
