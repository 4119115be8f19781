using Xunit;

public class ChooseCarTests : Game
{
    [Fact]
    public void SelectScreenShowsAndSwitchingWraps()
    {
        Load("Checkpoints");
        Run("frames 1");
        Assert.True(Active("SelectScreen"));
        Assert.False(Active("GameScreen"));
        Run("call Select SwitchLeft");
        Assert.True(Active("Car4"));
        Assert.False(Active("Car1"));
        Run("call Select SwitchRight");
        Assert.True(Active("Car1"));
    }
}
