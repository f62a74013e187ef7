using UnityEngine;

/// <summary>
/// 低等级(1到3级)的五子棋引擎,在Game的棋盘上为走棋方选点并立即落子
/// </summary>
public class GobangEngin
{
    private static GobangEngin instance;

    /// <summary>
    /// 引擎实例
    /// </summary>
    public static GobangEngin Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GobangEngin();
            }
            return instance;
        }
    }

    /// <summary>
    /// 引擎自己上一手的位置,-1表示还没有
    /// </summary>
    private int lastX = -1;
    private int lastY = -1;

    /// <summary>
    /// 新的一局,忘记自己上一手
    /// </summary>
    public void Restart()
    {
        lastX = -1;
        lastY = -1;
    }

    /// <summary>
    /// 电脑先手,下在天元
    /// </summary>
    public void ComputerFirst()
    {
        Go(7, 7);
    }

    /// <summary>
    /// 对手下在x,y(0到14)后轮到电脑
    /// </summary>
    public void TurnToComputer(int x, int y)
    {
        int own = Game.sdPlayer + 1;
        int bestX = -1;
        int bestY = -1;
        int bestScore = -1;
        // The first pass looks within Game.level points of the two last stones, the second, only
        // when the first finds no empty point, at the whole board.
        for (int pass = 0; pass < 2 && bestX < 0; pass++)
        {
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 15; j++)
                {
                    if (Game.ucpcSquares[i + j * 15] != 0)
                    {
                        continue;
                    }
                    if (pass == 0 && !IsNear(i, j, x, y) && !(lastX >= 0 && IsNear(i, j, lastX, lastY)))
                    {
                        continue;
                    }
                    int score = 0;
                    for (int d = 0; d < 4; d++)
                    {
                        // Own lines count twice, so completing an own five outweighs blocking one.
                        score += 2 * LineScore(i, j, dirs[d, 0], dirs[d, 1], own) + LineScore(i, j, dirs[d, 0], dirs[d, 1], 3 - own);
                    }
                    if (score > bestScore)
                    {
                        bestScore = score;
                        bestX = i;
                        bestY = j;
                    }
                }
            }
        }
        if (bestX >= 0)
        {
            Go(bestX, bestY);
        }
    }

    /// <summary>
    /// 四个方向
    /// </summary>
    private static int[,] dirs = new int[,] { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };

    private bool IsNear(int x1, int y1, int x2, int y2)
    {
        return Mathf.Abs(x1 - x2) <= Game.level && Mathf.Abs(y1 - y2) <= Game.level;
    }

    /// <summary>
    /// 在空点x,y放下who的棋子后,这一方向上连子的分数:成五最高,其余按子数和活的端数
    /// </summary>
    private int LineScore(int x, int y, int dx, int dy, int who)
    {
        int count = 1;
        int open = 0;
        for (int side = -1; side <= 1; side += 2)
        {
            int px = x + dx * side;
            int py = y + dy * side;
            while (px >= 0 && px < 15 && py >= 0 && py < 15 && Game.ucpcSquares[px + py * 15] == who)
            {
                count++;
                px += dx * side;
                py += dy * side;
            }
            if (px >= 0 && px < 15 && py >= 0 && py < 15 && Game.ucpcSquares[px + py * 15] == 0)
            {
                open++;
            }
        }
        if (count >= 5)
        {
            return 10000000;
        }
        int value = count == 4 ? 1000 : count == 3 ? 100 : count == 2 ? 10 : 1;
        // An end that is open on both sides is worth four times one open end; a closed line nothing.
        return value * open * open;
    }

    /// <summary>
    /// 落子
    /// </summary>
    private void Go(int x, int y)
    {
        lastX = x;
        lastY = y;
        Game.instance.ComputerGo(x, y);
    }
}
