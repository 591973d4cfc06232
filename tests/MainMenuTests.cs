using Xunit;

namespace Tests
{
    public class MainMenuTests : Session
    {
        [Fact]
        public void MenuStartsFromTheExampleInEnglish()
        {
            Start("MainMenu");
            Assert.Contains("text=\"New game\"", Run("wait 1", "show ButtonText1"));
            Assert.Contains("text=\"Options\"", Show("ButtonText3"));
            Assert.Equal("MainMenu", Run("scene"));
        }
    }
}
