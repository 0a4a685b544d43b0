/*
 * Plays a stage to game over with a set nickname and score, then reads the leaderboard server
 * behind http_proxy to check that the score reached that stage's board and that the in-game board
 * shows the player's place and line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    [Fact]
    public void J12_AGameOversScoreReachesItsStagesBoard()
    {
        Open("Forest", nickname: "Uma");
        Lm.score = 321;
        LoseTurn();
        Do("wait 0.1");
        Assert.Contains("Uma|" + Lm.score + "\n", Board(2));
        Assert.Equal(1, Count("Upload Successsful"));
    }

    [Fact]
    public void J17_TheLeaderboardShowsThePlacesAndYourLine()
    {
        Open("Desert", nickname: "Lena");
        Lm.score = 777;
        LoseTurn();
        Do("click OpenLeaderBoards", "wait 0.1");
        // IndexOf gives -1 when the line is missing, so place becomes 0 and fails the range check
        // instead of matching a row.
        int place = Board(1).Split('\n').ToList().IndexOf("Lena|" + Lm.score) + 1;
        Assert.InRange(place, 1, 10);
        Assert.Equal(place + ". Lena - " + Lm.score, Txt("place" + place));
        Assert.Equal("You:  " + place + ". Lena - " + Lm.score, Txt("yourPos"));
        Do("click LBack");
        Assert.True(Shown("goMenu") && !Shown("leaderboards"));
    }
}
