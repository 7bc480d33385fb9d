/*
 * Checks level rules through HUD text, button states, Globals flags and playing sounds. The rules
 * covered are the swipe limit, winning by blocks, the F9 shortcut, the level buttons, timed hints,
 * the Cancel menu and balls leaving the boundary. Each test starts from Level1 as LevelTest loads
 * it and drives play with Host.Fling, Press and Exit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests : LevelTest
{
    [Fact]
    public void OneSwipePastTheLimitLoses()
    {
        Begin();
        HUD hud = HUD.Instance();
        // The counter reads remaining over maximum. Three flings reach 0 without losing, and only
        // the fourth goes past the limit.
        Assert.Equal("Swipes Left: 3 / 3", hud.moveCountOutput.text);
        for (int i = 0; i < 3; i++)
        {
            Host.Fling(Player, 1, 0);
        }
        Assert.Equal("Swipes Left: 0 / 3", hud.moveCountOutput.text);
        Assert.False(hud.retryButton.gameObject.activeSelf);

        Host.Fling(Player, 1, 0);
        Assert.Equal("You ran out of swipes :(\nTry again!", hud.GUIOutput.text);
        Assert.True(hud.retryButton.gameObject.activeSelf);
        Assert.Equal(1, Played(Sound.Instance().lossSounds));
    }

    [Fact]
    public void NoLimitAtZeroMoves()
    {
        // Set before Begin so the level starts with it. A maximum of 0 means no limit and an empty
        // counter.
        Globals.Instance().maxMoves = 0;
        Begin();
        for (int i = 0; i < 5; i++)
        {
            Host.Fling(Player, 1, 0);
        }
        Assert.False(Globals.Instance().levelHasBeenLost);
        Assert.Equal(string.Empty, HUD.Instance().moveCountOutput.text);
    }

    [Fact]
    public void BreakingEnoughBlocksWinsAndBlocksALaterLoss()
    {
        Begin();
        HUD hud = HUD.Instance();
        Wall[] blocks = All<Wall>();
        // Each damage(5) breaks a block. The win comes only with the third, matching the hint to
        // break 3 blocks.
        blocks[0].damage(5);
        blocks[1].damage(5);
        Assert.False(Globals.Instance().levelHasBeenWon);
        blocks[2].damage(5);
        Assert.Equal("Winner!", hud.GUIOutput.text);
        Assert.True(hud.nextLevelButton.gameObject.activeSelf);
        Assert.Equal(1, Played(Sound.Instance().winSounds));

        // Four flings exceed the limit of three, yet the win text stays and no retry button
        // appears, so a win blocks a later loss.
        for (int i = 0; i < 4; i++)
        {
            Host.Fling(Player, 1, 0);
        }
        Assert.Equal("Winner!", hud.GUIOutput.text);
        Assert.False(hud.retryButton.gameObject.activeSelf);
    }

    [Fact]
    public void F9WinsAtOnce()
    {
        Begin();
        Host.Press("F9");
        Assert.Equal("Winner!", HUD.Instance().GUIOutput.text);
        Assert.True(HUD.Instance().nextLevelButton.gameObject.activeSelf);
    }

    [Fact]
    public void ButtonsLoadLevelsWithACleanHud()
    {
        Begin();
        Host.Press("F9");
        // NextLevel loads Level2, but the scene only becomes active after a frame.
        HUD.Instance().NextLevel();
        Engine.Frame();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        HUD hud = HUD.Instance();
        Assert.Equal("Drag your ball and let go", hud.GUIOutput.text);
        Assert.False(hud.nextLevelButton.gameObject.activeSelf || hud.retryButton.gameObject.activeSelf || hud.inGameMenu.activeSelf);

        // After RestartLevel the previous Globals already compares equal to null without a frame
        // passing. GoToLevel switches the active scene without a frame as well.
        Globals level = Globals.Instance();
        hud.RestartLevel();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.True(level == null);
        HUD.Instance().GoToLevel("Level1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        HUD.Instance().Quit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HintsShowInTurnThenClearAndStopAtTheEnd()
    {
        // Without Begin, hint timing counts from the first frame. Running 1.5 seconds minus one
        // frame keeps the first hint, and the next frame shows the second.
        HUD hud = HUD.Instance();
        Engine.Frame();
        Assert.Equal("Drag your ball and let go", hud.GUIOutput.text);
        Engine.Run(1.5f - Time.deltaTime);
        Assert.Equal("Drag your ball and let go", hud.GUIOutput.text);
        Engine.Frame();
        Assert.Equal("Break 3 blocks to win", hud.GUIOutput.text);
        // Another 1.5 seconds clears the text.
        Engine.Run(1.5f);
        Assert.Equal(string.Empty, hud.GUIOutput.text);

        SceneManager.LoadScene("Level1");
        // After a reload and a win by F9, four seconds pass and the text still reads Winner!, so
        // hints stop once the level is won.
        Engine.Run(1.5f + Time.deltaTime);
        Assert.Equal("Break 3 blocks to win", HUD.Instance().GUIOutput.text);
        Host.Press("F9");
        Engine.Run(4);
        Assert.Equal("Winner!", HUD.Instance().GUIOutput.text);
    }

    [Fact]
    public void CancelTogglesTheMenuWhereAllowed()
    {
        Begin();
        GameObject menu = HUD.Instance().inGameMenu;
        Assert.False(menu.activeSelf);
        Host.Press("Cancel");
        Assert.True(menu.activeSelf);
        Host.Press("Cancel");
        Assert.False(menu.activeSelf);
        // With allowInGameMenu cleared, Cancel no longer opens the menu.
        Globals.Instance().allowInGameMenu = false;
        Host.Press("Cancel");
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void PushingBallsOutWins()
    {
        Begin();
        LevelBoundary boundary = Find<LevelBoundary>();
        // With this threshold at 0, the player's exit does not lose. One enemy exit alone decides
        // nothing, and the player's exit then wins.
        boundary.loseIfThisManyPlayerBallsLeave = 0;
        Host.Exit(boundary, Enemies[0].gameObject);
        Assert.False(Globals.Instance().levelHasBeenWon || Globals.Instance().levelHasBeenLost);
        Host.Exit(boundary, Player.gameObject);
        Assert.Equal("Winner!", HUD.Instance().GUIOutput.text);
    }

    [Fact]
    public void ThePlayerLeavingLosesAndCountsOnlyWhereSet()
    {
        Begin();
        LevelBoundary boundary = Find<LevelBoundary>();
        // With playerBallsCount off, ballsToPushOutToWin reads 2 after the player leaves, and the
        // exit still loses with its own message.
        boundary.playerBallsCount = false;
        Host.Exit(boundary, Player.gameObject);
        Assert.Equal(2, boundary.ballsToPushOutToWin);
        Assert.Equal("You left too soon!", HUD.Instance().GUIOutput.text);
        Assert.True(HUD.Instance().retryButton.gameObject.activeSelf);
    }
}
