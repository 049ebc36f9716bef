using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheTitle()
    {
        using (var server = new Server())
        {
            var output = Host.Play(server.Url, Host.NewData(), "screen");
            Assert.Contains("Layout_Title(Clone)", output);
        }
    }
}
