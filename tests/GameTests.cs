/*
 * Plays the gem game through typed host commands: each test loads Game, waits half a second, then
 * moves, drops, holds or pauses the falling gem. It checks the grid, score, previews, hold sprite
 * and printed output. Cells are [column, row], with row 0 at the bottom.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
    static Sprite SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite;

    [Fact]
    public void AGameSpawnsAGemAtTheTopOfColumnThreeAndShowsThePreviews()
    {
        Run("load Game", "wait 0.5");
        Block gem = Game.Grid[3, Globals.TOP_OF_SCREEN].GetComponent<Block>();
        Assert.InRange(gem.Value, 'A', 'G');
        Assert.All(Game.Previews, preview => Assert.Contains(preview.GetComponent<Image>().sprite, Game.BlockSprites));
    }

    [Fact]
    public void AGemFallsARowASecondRestsAndTheNextComesFromThePreviews()
    {
        // The gem appears at row 6 and falls a row a second: after one second it is at row 5, and
        // after five more it rests at row 0.
        Run("load Game", "wait 0.5", "wait 1");
        Block gem = Falling;
        Assert.Equal((3, 5), (gem.GridX, gem.GridY));
        char[] previews = Game.Previews.Select(preview => preview.Value).ToArray();
        Run("wait 5");
        Assert.Equal((3, 0, true), (gem.GridX, gem.GridY, gem.Fallen));
        Assert.Contains("Sound: Sound - Rest", this.Output.ToString());
        Assert.Equal((3, 6, previews[0]), (Falling.GridX, Falling.GridY, Falling.Value));
        Assert.Equal(previews.Skip(1), Game.Previews.Take(2).Select(preview => preview.Value));
    }

    [Fact]
    public void MovesStopAtTheWallsAndAtAHigherStack()
    {
        // From column 3, "a", "left" and "a" reach column 0; the fourth move is stopped by the
        // wall.
        Run("load Game", "wait 0.5", "a", "left", "a", "a");
        Assert.Equal(0, Falling.GridX);
        Assert.Contains("Sound: Sound - Move", this.Output.ToString());
        Land('A');
        Run("d", "right", "d", "d", "d", "d");
        Assert.Equal(5, Falling.GridX);
        Land('B', "a", "a", "a", "a", "a");
        // Five seconds take the gem from row 6 to row 1, beside the two gems stacked in column 0,
        // so the next "a" is refused.
        Run("a", "a", "wait 5");
        Assert.Equal((1, 1), (Falling.GridX, Falling.GridY));
        Run("a");
        Assert.Equal((1, 1), (Falling.GridX, Falling.GridY));
    }

    [Fact]
    public void DropsGoToTheStackButNotTwiceWithinHalfASecond()
    {
        Run("load Game", "wait 0.5");
        // Only real sleeps clear the half-second between drops. "wait 0.6" advances frame time
        // only, so the following space leaves the new gem at row 6.
        Thread.Sleep(510);
        Run("s");
        Assert.Equal(0, Falling.GridY);
        Run("wait 0.6", "space");
        Assert.Equal(6, Falling.GridY);
        Thread.Sleep(510);
        Run("space", "wait 0.6", "a");
        Thread.Sleep(510);
        Run("drop");
        Assert.NotNull(Game.Grid[3, 1]);
        Assert.Equal((2, 0), (Falling.GridX, Falling.GridY));
    }

    [Fact]
    public void ThreeAlikeInARowOrAColumnAreClearedAndScored()
    {
        Run("load Game", "wait 0.5");
        // A lands at (1, 0), B on it at (1, 1), and A at (2, 0): no three yet. The A at (3, 0)
        // completes the row and scores 6.
        Land('A', "a", "a");
        Land('B', "a", "a");
        Land('A', "a");
        Assert.Equal(0, Game.Score);
        Land('A');
        Assert.Equal(6, Game.Score);
        Assert.Contains("Sound: Sound - Line", this.Output.ToString());
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BlockAnimation>().Length);
        Assert.Null(Game.Grid[2, 0]);
        Run("wait 1.5");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BlockAnimation>());
        Assert.Equal('B', Game.Grid[1, 0].GetComponent<Block>().Value);
        // Three C's stacked in column 5 add 3, bringing the score to 9, which is shown and kept as
        // HighScore.
        Land('C', "d", "d");
        Land('C', "d", "d");
        Land('C', "d", "d");
        Assert.Equal(9, Game.Score);
        Assert.Equal("9", GameObject.Find("Label Score").GetComponent<Text>().text);
        Assert.Equal(9, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void ALineEndsAtTheFirstGemThatIsNotAlike()
    {
        Run("load Game", "wait 0.5");
        // Row 0 gets B at columns 1, 2, 3 and 5 and C at 4. The C ends the line, so three B's
        // clear for 6 and column 5 keeps its B.
        Land('B', "d", "d");
        Land('C', "d");
        Land('B', "a");
        Land('B', "a", "a");
        Land('B');
        Assert.Equal(6, Game.Score);
        Assert.Equal('B', Game.Grid[5, 0].GetComponent<Block>().Value);
        // Column 3 gets three A's when a cleared row lets two of them fall, then an E and an A.
        Land('A');
        Land('D');
        Land('D', "d");
        Land('A');
        Land('A');
        Land('D', "d", "d");
        Land('E');
        Land('A');
        Assert.Equal(15, Game.Score);
        Run("wait 4");
        Assert.Equal("EA", string.Concat(Enumerable.Range(0, 2).Select(row => Game.Grid[3, row].GetComponent<Block>().Value)));
    }

    [Fact]
    public void HoldKeepsTheGemAndBringsTheNextOrTheHeldOne()
    {
        Run("load Game", "wait 0.5");
        Assert.Equal("Empty", SpriteOf("Button Hold").name);
        Falling.SetValue('A');
        char next = Game.Previews[0].Value;
        Run("hold", "wait 0.1");
        Assert.Equal("A", SpriteOf("Button Hold").name);
        Assert.Equal((3, 6, next), (Falling.GridX, Falling.GridY, Falling.Value));
        Block gem = Falling;
        gem.SetValue('A');
        // Holding a gem alike to the held one keeps the same gem falling; a different one swaps
        // with the held A.
        Run("hold", "wait 0.1");
        Assert.Same(gem, Falling);
        gem.SetValue('B');
        Run("hold", "wait 0.1");
        Assert.Equal(("B", 'A'), (SpriteOf("Button Hold").name, Falling.Value));
    }

    [Fact]
    public void PauseStopsFallingAndMovesUntilPressedAgain()
    {
        // Paused for two seconds, the gem stays at (3, 6) and ignores "a"; 1.1 s after unpausing
        // it is at row 5 and "a" works.
        Run("load Game", "wait 0.5", "pause", "wait 2", "a");
        Assert.Equal((3, 6), (Falling.GridX, Falling.GridY));
        Run("pause", "wait 1.1", "a");
        Assert.Equal((2, 5), (Falling.GridX, Falling.GridY));
    }

    [Fact]
    public void WhenTheSpawnCellIsTakenTheGameIsOverAndTheMenuButtonGoesBack()
    {
        // "menu" is refused while the game-over panel is inactive, so the scene stays Game.
        Run("load Game", "wait 0.5", "menu");
        Assert.Equal("Game", Application.loadedLevelName);
        foreach (char value in "ABABABA")
        {
            Land(value);
        }
        Assert.True(Game.Dead);
        Assert.Contains("Panel Game Over: Game Over", this.Output.ToString());
        float y = GameObject.Find("Panel Game Over").transform.position.y;
        Run("a", "left", "wait 1");
        Assert.InRange(GameObject.Find("Panel Game Over").transform.position.y, 5, y - 1);
        Assert.Equal(7, Enumerable.Range(0, 7).Count(row => Game.Grid[3, row]));
        Assert.DoesNotContain("Sound - Move", this.Output.ToString());
        Run("menu");
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }
}
