using UI.Core;
using UI.Core.Factory.GeneratedControls;
using Xunit;

namespace Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void ContentObjectKeysJoinThePrimaryAndSecondaryKeyAndRawContentIsNotLookedUp()
        {
            Assert.Equal("12", new ContentObject(12, null, "Speed", "rpm").LocalizationKey);
            Assert.Equal("12.3", new ContentObject(12, "3", "On", null).LocalizationKey);
            Assert.Equal("group.records", new ContentObject("group", "records", "Records", null).LocalizationKey);
            Assert.Equal("raw text", new ContentObject((object) "raw text").Content);
        }

        [Fact]
        public void SetInfoWithAnUnknownKeyLeavesAnEmptyTooltip()
        {
            var locator = new InfoLocator();
            locator.SetInfo.Execute(null);
            Assert.Null(locator.ToolTipObject);

            locator.SetInfo.Execute(987654);

            Assert.False(locator.ToolTipObject.InfoAvaliable);
            Assert.Null(locator.ToolTipObject.ToolTipHeader);
        }
    }
}
