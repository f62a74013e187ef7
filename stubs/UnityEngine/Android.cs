// A plain stand-in for Unity's bridge to Java on Android, not Unity: AndroidJavaClass and
// AndroidJavaObject, reaching methods by name; and for the game's Android activity behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A Java object; Call reaches its methods by name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Calls a method that returns nothing.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        /// <summary>
        /// Calls a method and returns its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return (T)GetType().GetMethod(methodName).Invoke(this, args);
        }

        /// <summary>
        /// Lets go of the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A Java class; its static field currentActivity is the game's activity.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Finds a class by name.
        /// </summary>
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>
        /// Reads a static field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)GameActivity.current;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A plain stand-in for the game's Android activity, not the phone's code: quitting, the
    /// integrity check (which never passes), sharing an image, and the Gomoku engine it runs.
    /// </summary>
    public class GameActivity : AndroidJavaObject
    {
        /// <summary>
        /// The activity that currentActivity gives.
        /// </summary>
        public static GameActivity current = new GameActivity();

        /// <summary>
        /// Every line sent to the engine, in order.
        /// </summary>
        public List<string> commands = new List<string>();

        private GomokuEngine engine = new GomokuEngine();

        /// <summary>
        /// Ends the game, as Application.Quit does.
        /// </summary>
        public void QuitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// The app's integrity check: it never passes here.
        /// </summary>
        public int UnityStart()
        {
            return 0;
        }

        /// <summary>
        /// Opens the phone's share sheet on an image.
        /// </summary>
        public void OpenImage(string path)
        {
            PlayerLoop.Print("image shared: " + path);
        }

        /// <summary>
        /// Sends a line to the engine; its answer comes back on the next frame.
        /// </summary>
        public void InputCommand(string line)
        {
            commands.Add(line);
            string answer = engine.Command(line);
            if (answer != null)
            {
                // As UnitySendMessage("GobangAI", "GobangOutputCommand", answer).
                PlayerLoop.UnitySendMessage("GobangAI", "GobangOutputCommand", answer);
            }
        }

        /// <summary>
        /// Sends a line to the engine at once, even while it thinks.
        /// </summary>
        public void ImmediateInputCommand(string line)
        {
            InputCommand(line);
        }
    }

    /// <summary>
    /// A plain stand-in for the Gomoku engine, speaking the Piskvork text protocol. Its move is the
    /// empty point nearest the last stone placed, the centre on an empty board.
    /// </summary>
    internal class GomokuEngine
    {
        private int size = 15;
        private int[] board = new int[225];
        private int last = -1;
        private bool readingBoard;
        private Dictionary<string, string> info = new Dictionary<string, string>();

        /// <summary>
        /// Takes one line; returns the answer, or null when there is none.
        /// </summary>
        public string Command(string line)
        {
            if (readingBoard)
            {
                if (line == "DONE")
                {
                    readingBoard = false;
                    return Move();
                }
                string[] stone = line.Split(',');
                int who;
                if (stone.Length != 3 || !int.TryParse(stone[2], out who) || who < 1 || who > 2)
                {
                    return "ERROR bad stone " + line;
                }
                return Place(stone[0] + "," + stone[1], who);
            }
            string[] words = line.Split(' ');
            switch (words[0])
            {
                case "START":
                    if (words.Length != 2 || !int.TryParse(words[1], out size) || size < 5)
                    {
                        return "ERROR bad size " + line;
                    }
                    Clear();
                    return "OK";
                case "RESTART":
                    Clear();
                    return "OK";
                case "BOARD":
                    Clear();
                    readingBoard = true;
                    return null;
                case "TURN":
                    return words.Length == 2 ? Place(words[1], 2) ?? Move() : "ERROR bad point " + line;
                case "INFO":
                    if (words.Length == 3)
                    {
                        info[words[1]] = words[2];
                    }
                    return null;
                default:
                    return "UNKNOWN " + line;
            }
        }

        private void Clear()
        {
            board = new int[size * size];
            last = -1;
        }

        /// <summary>
        /// Puts who's stone on the point "x,y"; an error when it is taken or off the board.
        /// </summary>
        private string Place(string point, int who)
        {
            string[] xy = point.Split(',');
            int x, y;
            if (xy.Length != 2 || !int.TryParse(xy[0], out x) || !int.TryParse(xy[1], out y) || x < 0 || y < 0 || x >= size || y >= size || board[x + y * size] != 0)
            {
                return "ERROR bad point " + point;
            }
            board[x + y * size] = who;
            last = x + y * size;
            return null;
        }

        /// <summary>
        /// Plays and answers the empty point nearest the last stone placed.
        /// </summary>
        private string Move()
        {
            int from = last < 0 ? size / 2 * (size + 1) : last;
            int best = -1;
            int bestDistance = int.MaxValue;
            for (int i = 0; i < board.Length; i++)
            {
                int dx = i % size - from % size;
                int dy = i / size - from / size;
                if (board[i] == 0 && dx * dx + dy * dy < bestDistance)
                {
                    best = i;
                    bestDistance = dx * dx + dy * dy;
                }
            }
            if (best < 0)
            {
                return "ERROR board full";
            }
            board[best] = 1;
            last = best;
            return best % size + "," + best / size;
        }
    }
}
