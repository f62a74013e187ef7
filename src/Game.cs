/*
 * Runs a 15×15 gomoku game. Taps or clicks in world coordinates −7..7 become board cells 0..14,
 * and each stone is spawned, recorded in ucpcSquares and the rbsList history, and checked for five
 * in four directions. After each stone, SwitchGo decides whether the computer moves next, using
 * GobangEngin below level 4 and text commands to GobangAI otherwise; ComputerGo places the
 * computer's stone. Most state is static so other scripts can read and set it, and Init needs
 * instance, which Start sets.
 */
using UnityEngine;

/// <summary>
/// 游戏主逻辑
/// </summary>
public class Game : MonoBehaviour
{
    public static Game instance;

    /// <summary>
    /// 黑棋预制
    /// </summary>
    public GameObject BlackPiece;
    /// <summary>
    /// 白棋预制
    /// </summary>
    public GameObject WhitePiece;
    /// <summary>
    /// 连成五子时的连线
    /// </summary>
    public LineRenderer Line;

    public static Ray ray;
    public static RaycastHit hit;

    /// <summary>
    /// Board coordinates (0..14) of the latest stone, set in MovePiece and passed to the engines as
    /// the opponent's move.
    /// </summary>
    private Tsquare lastMove;
    private bool isBegan;
    private long beganTime;
    private bool isMoved;
    private bool isEnlarge;
    /// <summary>
    /// Board coordinates of the two ends of the latest five found by isWin, used to draw Line.
    /// </summary>
    private int winX1;
    private int winY1;
    private int winX2;
    private int winY2;
    /// <summary>
    /// 各难度下电脑每步的思考时间
    /// </summary>
    private int[] levelTab = new int[] { 100, 300, 1000, 2500, 10000, 30000, 60000 };
    private Vector3 CameraPosition = new Vector3(0, 0, -50);
    /// <summary>
    /// 判断胜负的四个方向
    /// </summary>
    private int[,] diroff = new int[,] { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };

    public static bool finished = false;
    public static bool isBlackComputer = false;
    public static bool isWhiteComputer = true;
    /// <summary>
    /// Human side code set by Init: 0 means the human plays black, 1 white, 2 both sides human, 3
    /// both sides computer; it is compared with sdPlayer in network play.
    /// </summary>
    public static int myColor = 0;
    public static bool isNetWorkGame = false;
    /// <summary>
    /// Side to move: 0 black, 1 white; New and Init reset it to black.
    /// </summary>
    public static int sdPlayer = 0;
    /// <summary>
    /// Board cells are indexed x + y * 15 with x and y in 0..14; 0 is empty, 1 black and 2 white
    /// (sdPlayer + 1).
    /// </summary>
    public static byte[] ucpcSquares = new byte[225];
    public static int level = 4;
    public static bool computerThinking = false;
    public static bool openMessageBox = false;
    private static int MAX_MOVE_NUM = 225;
    /// <summary>
    /// Move history indexed by move number; entries past moves are left over after an undo and are
    /// overwritten by the next stone.
    /// </summary>
    private static RollbackStruct[] rbsList = new RollbackStruct[MAX_MOVE_NUM];
    public static int moves = 0;
    /// <summary>
    /// True when the AI must be sent the whole position (after New or an undo) instead of just the
    /// last move.
    /// </summary>
    public static bool mustSendBoard = false;
    public static bool isPrompt = false;
    /// <summary>
    /// Rating loaded from PlayerPrefs by ScoreSystem; 1300 maps to level 4 through score / 100 - 9.
    /// </summary>
    public static int score = 1300;

    void Start()
    {
        instance = this;
        // The visible half-width grows in proportion to distance, so scaling 30.15 by 7.6 /
        // screenRightX sets the distance at which x = ±7.6, just past the outer lines at ±7, meets
        // the screen edges; for example, screenRightX 15 gives z = -15.276.
        float screenRightX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 30.15f)).x;
        CameraPosition = new Vector3(0, 0, -30.15f / screenRightX * 7.6f);
        Camera.main.transform.position = CameraPosition;
        Transform background = GameObject.Find("bg").transform;
        background.position = new Vector3(-15, 0, 10);
        background.localScale = new Vector3(4.2f, 4.2f, 4.2f);
        Input.multiTouchEnabled = false;
        Init();
    }

    /// <summary>
    /// 初始化一局新游戏
    /// </summary>
    public static void Init()
    {
        if (isWhiteComputer && isBlackComputer)
        {
            myColor = 3;
        }
        else if (!isWhiteComputer && !isBlackComputer)
        {
            myColor = 2;
        }
        else if (isWhiteComputer)
        {
            myColor = 0;
        }
        else
        {
            myColor = 1;
        }
        sdPlayer = 0;
        isNetWorkGame = false;
        computerThinking = false;
        // New clears the board and the engine first; SwitchGo then starts the computer at once
        // when it plays black.
        instance.New();
        openMessageBox = false;
        finished = false;
        instance.SwitchGo();
    }

    /// <summary>
    /// 点击直接落子
    /// </summary>
    private void DirectGo()
    {
        if (MyInput.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                Transform hitTransform = hit.collider.transform;
                if (hitTransform.name == "Board")
                {
                    // Board points sit on integer world coordinates, so rounding snaps the hit to
                    // the nearest intersection; for example, (2.4, -6.6) becomes (2, -7).
                    int x = Mathf.RoundToInt(hit.point.x);
                    int y = Mathf.RoundToInt(hit.point.y);
                    if (Mathf.Abs(x) <= 7 && Mathf.Abs(y) <= 7)
                    {
                        MovePiece(x, y);
                        // MovePiece has already flipped sdPlayer, so SwitchGo checks the side that
                        // now moves.
                        SwitchGo();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 先放大棋盘再落子
    /// </summary>
    private void EnlargeGo()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // Touches over UI elements are ignored, so button presses don't also zoom the board or
            // place stones.
            if (!MyInput.IsPointerOverGameObject(0))
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isBegan = true;
                        isMoved = false;
                        beganTime = System.DateTime.Now.Ticks / 10000;
                        break;
                    case TouchPhase.Moved:
                        isMoved = true;
                        if (isEnlarge)
                        {
                            // The speed is negative so the camera moves against the finger and the
                            // board follows it; a drag of one fifteenth of the screen width moves
                            // the camera one unit.
                            float speed = -Screen.width / 15f;
                            Transform cameraTransform = Camera.main.transform;
                            cameraTransform.Translate(touch.deltaPosition.x / speed, touch.deltaPosition.y / speed, 0);
                            BorderJudgment(cameraTransform, 6);
                        }
                        break;
                    case TouchPhase.Ended:
                        if (isBegan)
                        {
                            if (isEnlarge)
                            {
                                // A touch counts as a tap if the finger never moved or was lifted
                                // within 500 ms (ticks / 10000 is milliseconds), so a short jitter
                                // still places a stone.
                                if (!isMoved || System.DateTime.Now.Ticks / 10000 - beganTime < 500)
                                {
                                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                    if (Physics.Raycast(ray, out hit))
                                    {
                                        Transform hitTransform = hit.collider.transform;
                                        if (hitTransform.name == "Board")
                                        {
                                            int x = Mathf.RoundToInt(hit.point.x);
                                            int y = Mathf.RoundToInt(hit.point.y);
                                            if (Mathf.Abs(x) <= 7 && Mathf.Abs(y) <= 7)
                                            {
                                                MovePiece(x, y);
                                                SwitchGo();
                                                Camera.main.transform.position = CameraPosition;
                                                isEnlarge = false;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Projects the tap onto the plane z = 0.15, at distance 0.15 -
                                // CameraPosition.z from the camera, then centres the camera there
                                // at half its normal distance, which doubles the zoom.
                                Vector3 touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.15f - CameraPosition.z));
                                Transform cameraTransform = Camera.main.transform;
                                cameraTransform.position = new Vector3(touchPoint.x, touchPoint.y, CameraPosition.z * 0.5f);
                                BorderJudgment(cameraTransform, 6);
                                isEnlarge = true;
                            }
                        }
                        isBegan = false;
                        break;
                }
            }
        }
    }

    void Update()
    {
        // Blocking input while computerThinking is set keeps a human stone from entering during
        // the computer's turn; Setting.GoMode 0 selects the zoom-then-place mode.
        if (!finished && !computerThinking && !openMessageBox)
        {
            if (Setting.GoMode == 0)
            {
                EnlargeGo();
            }
            else
            {
                DirectGo();
            }
        }
        //按下ESC先还原棋盘,再退出游戏
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isEnlarge)
            {
                Camera.main.transform.position = CameraPosition;
                isEnlarge = false;
            }
            else
            {
                Base.OnExitButton();
            }
        }
    }

    /// <summary>
    /// 限制摄像机不超出棋盘范围
    /// </summary>
    private void BorderJudgment(Transform t, float length = 6)
    {
        float x = t.position.x;
        float y = t.position.y;
        // Example with length 6: a camera at (8, -9) is moved to (6, -6), and z is kept.
        if (t.position.x > length)
        {
            x = length;
        }
        else if (t.position.x < -length)
        {
            x = -length;
        }
        if (t.position.y > length)
        {
            y = length;
        }
        else if (t.position.y < -length)
        {
            y = -length;
        }
        t.position = new Vector3(x, y, t.position.z);
    }

    /// <summary>
    /// 清空棋盘
    /// </summary>
    private void New()
    {
        // Marks the game as finished, so a board cleared mid-game is not later charged as
        // abandoned by ScoreSystem.
        ScoreSystem.setIsFinished(true);
        UI.instance.MovedPiece.transform.position = new Vector3(1000, 1000, 0);
        // MovePiece names stones by their move number, so this finds and destroys each one.
        for (int i = moves - 1; i >= 0; i--)
        {
            GameObject piece = GameObject.Find(string.Empty + i);
            Destroy(piece);
        }
        Line.SetPosition(0, new Vector3(0, 0, 10));
        Line.SetPosition(1, new Vector3(0, 0, 10));
        moves = 0;
        mustSendBoard = true;
        sdPlayer = 0;
        for (int i = 0; i < ucpcSquares.Length; i++)
        {
            ucpcSquares[i] = 0;
        }
        GobangEngin.Instance.Restart();
    }

    /// <summary>
    /// 判断某方向上是否连成五子
    /// </summary>
    private bool isWin(int dx, int dy, int px, int py, int pz)
    {
        if (dx == 0 && dy == 0)
        {
            Debug.Log("死循环");
            return false;
        }
        int count = 1;
        // Two passes run, one along (dx, dy) and one along the reverse after the sign flip, and
        // count starts at 1 for the placed stone. Example: row y = 7 holds stones at x = 3..7, the
        // new one is at x = 5 and d = (1, 0). The first pass counts 6 and 7, stops at 8 and gives
        // winX1 = 7; the second counts 4 and 3 and gives winX2 = 3, so count = 5.
        for (int i = 0; i < 2; i++)
        {
            int x = px + dx;
            int y = py + dy;
            while (x < 15 && x >= 0 && y < 15 && y >= 0 && ucpcSquares[x + y * 15] == pz)
            {
                count++;
                x += dx;
                y += dy;
            }
            if (i == 0)
            {
                // x - dx is the last cell that matched, which is the end of the run, or the start
                // cell itself when none matched.
                winX1 = x - dx;
                winY1 = y - dy;
            }
            else
            {
                winX2 = x - dx;
                winY2 = y - dy;
            }
            dx = -dx;
            dy = -dy;
        }
        if (count >= 5)
        {
            return true;
        }
        return false;
    }

    private bool doMove(Tsquare p)
    {
        if (finished)
        {
            return false;
        }
        p.z = sdPlayer + 1;
        rbsList[moves].mvs = p;
        int square = p.x + p.y * 15;
        ucpcSquares[square] = (byte)p.z;
        // From the third stone on in a game against the computer, the persisted flag is set to
        // unfinished; if it is still unfinished at the next start, ScoreSystem deducts points.
        if (moves > 1 && !isDoublePlayer())
        {
            ScoreSystem.setIsFinished(false);
        }
        // moves is counted up below, so the stone on the last free square is move MAX_MOVE_NUM - 1.
        // It ends the game, and a five made with it still wins.
        if (moves == MAX_MOVE_NUM - 1)
        {
            finished = true;
            ScoreSystem.setIsFinished(true);
        }
        for (int i = 0; i < 4; i++)
        {
            if (isWin(diroff[i, 0], diroff[i, 1], p.x, p.y, p.z))
            {
                AddScore(sdPlayer);
                // Board ends are shifted back by 7 into world coordinates, and z = -0.2 puts the
                // line on the camera side of the stones at z = 0.
                Line.SetPosition(0, new Vector3(winX1 - 7, winY1 - 7, -0.2f));
                Line.SetPosition(1, new Vector3(winX2 - 7, winY2 - 7, -0.2f));
                finished = true;
                ScoreSystem.setIsFinished(true);
                break;
            }
        }
        moves++;
        return true;
    }

    /// <summary>
    /// 人机对战结束后计算积分,并按积分匹配难度
    /// </summary>
    /// <param name="winPlayer">获胜方</param>
    public static void AddScore(int winPlayer)
    {
        if (isBlackComputer != isWhiteComputer)
        {
            int change = 0;
            // winPlayer is the side that made five: 0 black, 1 white. Playing black, the human
            // gains 20 for a win and loses 30 for a loss; playing white, the human gains 30 and
            // loses 20.
            switch (winPlayer)
            {
                case 0:
                    if (isBlackComputer)
                    {
                        change = -20;
                    }
                    else
                    {
                        change = 20;
                    }
                    break;
                case 1:
                    if (isBlackComputer)
                    {
                        change = 30;
                    }
                    else
                    {
                        change = -30;
                    }
                    break;
            }
            // Rating band: 1300 gives 13 - 9 = 4. A band below the current level adds 10, a band
            // above it subtracts 10, and a band more than one above allows no gain at all.
            // Example: score 1500 (band 6) at level 4, winning as black: 20 - 10 = 10, then capped
            // to 0.
            int scoreLevel = score / 100 - 9;
            if (scoreLevel < level)
            {
                change += 10;
            }
            else if (scoreLevel > level)
            {
                change -= 10;
                if (scoreLevel > level + 1)
                {
                    change = Mathf.Min(0, change);
                }
            }
            score += change;
            scoreLevel = score / 100 - 9;
            ScoreSystem.instance.SetScore();
            PlayerPrefs.SetInt("score", score);
            if (UI.instance.LevelMatchingToggle.isOn && scoreLevel != level)
            {
                // With level matching on, the level follows the new band, clamped to 1..9; the
                // dropdown is zero-based.
                level = Mathf.Max(1, Mathf.Min(9, scoreLevel));
                PlayerPrefs.SetInt("level", level);
                UI.instance.LevelDropdown.value = level - 1;
            }
        }
    }

    private Tsquare LastMove()
    {
        if (moves > 0)
        {
            return rbsList[moves - 1].mvs;
        }
        return rbsList[0].mvs;
    }

    /// <summary>
    /// 交换走棋方
    /// </summary>
    public virtual void SwitchGo()
    {
        if (isNetWorkGame)
        {
            // In a network game the local player acts only on its own colour's turn; otherwise
            // control goes to TurnToNetWorkPlayer, whose body here is empty and which a derived
            // class can override.
            if (myColor != sdPlayer)
            {
                TurnToNetWorkPlayer();
            }
        }
        else
        {
            // Outside network play the computer is started only when the side to move belongs to
            // it; for a human side nothing happens and Update waits for input.
            switch (sdPlayer)
            {
                case 0:
                    if (isBlackComputer)
                    {
                        TurnToComputer();
                    }
                    break;
                case 1:
                    if (isWhiteComputer)
                    {
                        TurnToComputer();
                    }
                    break;
            }
        }
    }

    public virtual void TurnToNetWorkPlayer()
    {
    }

    /// <summary>
    /// 轮到电脑走棋
    /// </summary>
    public void TurnToComputer()
    {
        if (!finished)
        {
            computerThinking = true;
            if (isWeakEngine())
            {
                if (moves == 0)
                {
                    // The weak engine gets only the human's last move in board coordinates, or a
                    // request to open when the board is empty.
                    GobangEngin.Instance.ComputerFirst();
                }
                else
                {
                    GobangEngin.Instance.TurnToComputer(lastMove.x, lastMove.y);
                }
            }
            else if (mustSendBoard)
            {
                // A prompt request leaves mustSendBoard set, so the next real turn sends the full
                // board again.
                if (isPrompt)
                {
                    isPrompt = false;
                }
                else
                {
                    mustSendBoard = false;
                }
                GobangAI.Instance.GobangInputCommand("RESTART");
                if (moves == 0)
                {
                    // An empty board gets the centre point (7, 7) directly, without asking the
                    // engine; mustSendBoard stays true so the engine is later sent the full board.
                    ComputerGo(7, 7);
                    mustSendBoard = true;
                }
                else
                {
                    GobangAI.Instance.GobangInputCommand("BOARD");
                    for (int i = 0; i < moves; i++)
                    {
                        // Each stone is sent as x,y,owner. When the computer plays white, the
                        // owner is flipped with 3 - z, so the computer's stones go as 1 and the
                        // human's as 2.
                        string command = rbsList[i].mvs.x + "," + rbsList[i].mvs.y + "," + (isBlackComputer ? rbsList[i].mvs.z : 3 - rbsList[i].mvs.z);
                        GobangAI.Instance.GobangInputCommand(command);
                        Debug.Log(command);
                    }
                    GobangAI.Instance.GobangInputCommand("DONE");
                }
            }
            else
            {
                if (moves == 0)
                {
                    ComputerGo(7, 7);
                    mustSendBoard = true;
                }
                else
                {
                    lastMove = LastMove();
                    GobangAI.Instance.GobangInputCommand("TURN " + lastMove.x + "," + lastMove.y);
                    Debug.Log(lastMove.x + "," + lastMove.y);
                }
                GobangAI.Instance.GobangInputCommand("INFO timeout_turn " + levelTab[level - 4]);
            }
        }
    }

    public static bool isWeakEngine()
    {
        return level < 4;
    }

    public static bool isDoublePlayer()
    {
        if (!isBlackComputer && !isWhiteComputer)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 电脑落子
    /// </summary>
    public void ComputerGo(int x, int y)
    {
        // Engine coordinates run 0..14; subtracting 7 gives the world position that MovePiece
        // expects.
        MovePiece(x - 7, y - 7);
        SwitchGo();
        computerThinking = false;
    }

    /// <summary>
    /// 在棋盘坐标处放置棋子
    /// </summary>
    public void MovePiece(int x, int y)
    {
        Vector3 position = new Vector3(x, y, 0);
        GameObject piece;
        if (sdPlayer == 0)
        {
            piece = Instantiate<GameObject>(BlackPiece);
        }
        else
        {
            piece = Instantiate<GameObject>(WhitePiece);
        }
        // Named by move number so New and UndoMovePiece can find the object with GameObject.Find.
        piece.name = string.Empty + moves;
        piece.transform.position = position;
        UI.instance.MovedPiece.transform.position = piece.transform.position;
        Sound.instance.Play(Sound.soundName.go);
        lastMove.x = x + 7;
        lastMove.y = y + 7;
        doMove(lastMove);
        // The side flips even when doMove rejected the move.
        sdPlayer = OPP_SIDE(sdPlayer);
    }

    public static int OPP_SIDE(int sd)
    {
        return 1 - sd;
    }

    private void UndoMovePiece(Tsquare mv)
    {
        UI.instance.MovedPiece.transform.position = new Vector3(1000, 1000, 0);
        // UndoMakeMove has already decremented moves, so this finds the object named after the
        // stone being taken back.
        GameObject piece = GameObject.Find(string.Empty + moves);
        Destroy(piece);
        mustSendBoard = true;
        ucpcSquares[mv.x + mv.y * 15] = 0;
    }

    /// <summary>
    /// 悔棋
    /// </summary>
    public void UndoMakeMove()
    {
        if (moves > 0)
        {
            Debug.Log("悔棋");
            moves--;
            UndoMovePiece(rbsList[moves].mvs);
            // Taking back a stone reopens a finished game, so the winning line is hidden.
            finished = false;
            Line.SetPosition(0, new Vector3(0, 0, 10));
            Line.SetPosition(1, new Vector3(0, 0, 10));
            // Undo takes back one stone only; UI.WaitForUndo starts the computer's turn if it is
            // the side to move once both undos are done.
            sdPlayer = OPP_SIDE(sdPlayer);
        }
        else
        {
            Debug.Log("无法悔棋");
        }
    }

    public void Undo()
    {
        UndoMakeMove();
    }

    private struct RollbackStruct
    {
        public Tsquare mvs;
    }

    private struct Tsquare
    {
        public int z;
        public int x;
        public int y;
    }
}
