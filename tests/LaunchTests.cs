using Xunit;

public class LaunchTests
{
    [Fact]
    public void HostStarts()
    {
        string output = Play.Run(Play.NewSave(), "wait 1;show");
        Assert.DoesNotContain("Exception", output);
    }
}
