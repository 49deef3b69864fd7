using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
    [Fact]
    public void AGameSpawnsAGemAtTheTopOfColumnThreeAndShowsThePreviews()
    {
        Run("load Game", "wait 0.5");
        Block gem = Game.Grid[3, Globals.TOP_OF_SCREEN].GetComponent<Block>();
        Assert.InRange(gem.Value, 'A', 'G');
        Assert.All(Game.Previews, preview => Assert.Contains(preview.GetComponent<Image>().sprite, Game.BlockSprites));
    }
}
