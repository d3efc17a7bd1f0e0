using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.DesignSettings;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Resto.Data;
using Resto.Framework.Data;
using StorageService;
using Xunit;

namespace SousChef.Tests
{
    /// <summary>The colour designer against the storage service stand-in, a new one each test.</summary>
    public class ColorsDesignerTests : IDisposable
    {
        private readonly StorageServer _server;

        public ColorsDesignerTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var url = $"http://127.0.0.1:{port}/api/data/";
            _server = new StorageServer(url);
            Environment.SetEnvironmentVariable("SOUSCHEF_STORAGE_URL", url);
        }

        public void Dispose() => _server.Dispose();

        private static Guid[] OrderTypeIds() =>
            EntityManager.INSTANCE.GetAllNotDeleted<OrderType>().Select(o => o.Id).ToArray();

        [Fact]
        public void NothingStored_GivesDefaultSchemeForEveryOrderType()
        {
            var colors = new ColorsDesigner().GetAll();

            Assert.Equal(new[] { Guid.Empty }.Concat(OrderTypeIds()), colors.Select(c => c.OrderTypeId));
            Assert.All(colors, c => Assert.Equal(("#286E87", "#BFBFBF"), (c.BackgroundColor, c.ProductCommentFontColor)));
        }

        [Fact]
        public void SavedColour_IsReadBackByANewDesigner()
        {
            var designer = new ColorsDesigner();
            designer.AddOrUpdateColor(new ColorRecord { OrderTypeId = OrderTypeIds()[1], BackgroundColor = "#112233" });
            designer.SaveSettings();

            Assert.Equal("#112233", new ColorsDesigner().GetColorsSettingsByOrderTypeId(OrderTypeIds()[1]).BackgroundColor);
        }

        [Fact]
        public void OrderTypeAddedOrRemoved_IsAddedOrDroppedOnNextLoad()
        {
            var added = new OrderType { Id = Guid.NewGuid(), Name = new LocalizableValue("Кейтеринг") };
            var removed = OrderTypeIds()[0];
            new ColorsDesigner().SaveSettings();
            EntityManager.INSTANCE.GetAll<OrderType>().Add(added);
            EntityManager.INSTANCE.GetAll<OrderType>().Single(o => o.Id == removed).Deleted = true;
            try
            {
                var designer = new ColorsDesigner();
                Assert.Equal("#286E87", designer.GetColorsSettingsByOrderTypeId(added.Id).BackgroundColor);
                Assert.DoesNotContain(removed, designer.GetAll().Select(c => c.OrderTypeId));
                Assert.DoesNotContain(removed, new ColorsDesigner().GetAll().Select(c => c.OrderTypeId));
            }
            finally
            {
                added.Deleted = true;
                EntityManager.INSTANCE.GetAll<OrderType>().Single(o => o.Id == removed).Deleted = false;
            }
        }

        [Fact]
        public void SavingAndLoadingRepeatedly_LeavesNoConnectionHeld()
        {
            var designer = new ColorsDesigner();
            var done = Task.Run(() =>
            {
                for (var i = 0; i < 3; i++) designer.SaveSettings();
                for (var i = 0; i < 3; i++) SousChefSettings.LoadExternalSettings<List<ColorRecord>>(GeneralSettings.DesignSettingsName);
            });

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void RemoveColorByOrderTypeId_RemovesOnlyThatOrderTypesRecord()
        {
            var designer = new ColorsDesigner();
            var count = designer.GetAll().Count;

            Assert.False(designer.RemoveColorByOrderTypeId(Guid.NewGuid()));
            Assert.True(designer.RemoveColorByOrderTypeId(OrderTypeIds()[0]));
            Assert.Equal(count - 1, designer.GetAll().Count);
            Assert.DoesNotContain(OrderTypeIds()[0], designer.GetAll().Select(c => c.OrderTypeId));
        }
    }
}
