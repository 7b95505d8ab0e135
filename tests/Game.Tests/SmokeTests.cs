using Xunit;

namespace Game.Tests
{
    public class SmokeTests : WorldTest
    {
        [Fact]
        public void LevelIdsFollowTheMap()
        {
            LevelController.Instance.HandleSavedData(UserDataController.Instance.Progress);
            Assert.Equal(1, LevelController.Instance.CurrLevelId);
        }
    }
}
