using System.Collections.Generic;
using LormeDor.Back.Plugins.SousChef.MenuItems;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Xunit;
using static SousChef.Tests.HostedTab;

namespace SousChef.Tests
{
    public class RulesTests
    {
        public RulesTests() => StartHost();

        [Theory]
        [InlineData("Hot", 2, "Boxed", 2, true)]
        [InlineData("Cold", 1, "Boxed", 2, true)]
        [InlineData("Cold", 2, "Plated", 2, true)]
        [InlineData("Cold", 2, "Boxed", 1, true)]
        [InlineData("Cold", 2, "Boxed", 2, false)]
        public void HasDuplicates_RefusesSameNameOrOrderOnOneLevel(string name, int order, string sub, int subOrder, bool expected)
        {
            var hot = Status("Hot", 1, "Plated");
            hot.SubStatuses.Add(new SubStatusRecord { Name = sub, Order = subOrder, IsSub = true });
            var cold = Status(name, order);
            var storage = new DataStorage(new List<StatusRecord> { hot, cold });

            Assert.Equal(expected, storage.HasDuplicates(hot) || storage.HasDuplicates(cold));
        }

        [Fact]
        public void LoadSettings_WithNothingSaved_GivesNullAndShowsTheError()
        {
            Assert.Null(new TabMenuController(null).LoadSettings<List<StatusRecord>>("StatusExtender"));
            Assert.Single(Messages);
        }
    }
}
