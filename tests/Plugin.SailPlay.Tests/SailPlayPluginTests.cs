/*
 * Exercises cart building, order external data, check-in variables and the marketing-action
 * calculation against an in-memory order and, where SailPlay is needed, a SailPlayServer on port
 * 5005 that takes 10 percent off. The tests that use the server rely on the settings file's base
 * address pointing at that port. xUnit runs the tests of one class one at a time, so they never
 * hold the port together.
 */
namespace Plugin.SailPlay.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    using Clients.SailPlay.Extensions;
    using Clients.SailPlay.Models;
    using Clients.SailPlay.ResponceContent;

    using global::SailPlay;

    using Plugin.SailPlay.App.Extensions;
    using Plugin.SailPlay.App.Extensions.Order;
    using Plugin.SailPlay.App.Extensions.Order.SailPlay;

    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.InMemory;

    using Xunit;

    // the plug-in is started as iikoFront starts it, on the in-memory host, before each test
    public class SailPlayPluginTests : IDisposable
    {
        // the token in SailPlaySettings.xml
        private const string Token = "local-token";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty order, and
        /// OperationService knows only the orders given to its constructor.
        /// </summary>
        private readonly Order order = new Order { Number = 1 };
        private readonly OperationService operations;
        private readonly SailPlayPlugin plugin;

        public SailPlayPluginTests()
        {
            operations = new OperationService(order);
            plugin = new SailPlayPlugin(operations, new Credentials(), new ConsoleLog());
        }

        public void Dispose() => plugin.Dispose();

        [Fact]
        public void GetCartTurnsOrderItemsIntoPositions()
        {
            var giftId = Guid.NewGuid();
            var burger = new ProductItem("burger", 2, 300) { Modifiers = { new ProductItem("cheese", 2, 40) } };
            var compound = new CompoundItem
            {
                Amount = 1,
                PrimaryComponent = new ProductItem("pizza-a", 1, 250) { Modifiers = { new ProductItem("olives", 1, 20) } },
                SecondaryComponent = new ProductItem("pizza-b", 1, 260),
                CommonModifiers = { new ProductItem("crust", 1, 30) }
            };
            // The expected cart keeps the item with a null SKU and the zero-priced gift, but it
            // drops the deleted cola.
            order.Items.AddRange(new IOrderRootItem[]
            {
                burger, new ServiceItem("delivery", 100), compound, new ProductItem(null, 1, 10), new ProductItem(giftId.ToString(), 1, 0), new ProductItem("cola", 1, 90) { Deleted = true }
            });
            // This stores the gift's id under the key that OrderMtsExtensions reads, so the
            // position whose SKU is that id is flagged as MTS cashback.
            order.TrySetExternalData("MtsCashbackGiftId", giftId);

            var cart = order.Items.GetCart(order);

            // Each product is expected to be followed by its modifiers; a compound item is
            // expected to give its primary component, that component's modifiers, the secondary
            // component and then the common modifiers, with no row for the compound item itself.
            Assert.Equal(new[] { "burger", "cheese", "delivery", "pizza-a", "olives", "pizza-b", "crust", null, giftId.ToString() }, cart.Values.Select(product => product.Sku));
            Assert.Equal(new[] { false, true, false, false, true, false, true, false, false }, cart.Values.Select(product => product.IsModifer));
            // A modifier's key is expected to be the absolute value of its parent's ToInt32 plus
            // its own, so values of 5 and -12 give key 7, while its ParentPositionNum is the
            // burger's ToInt32 taken as it is.
            Assert.Equal(burger.Id.ToInt32(), cart[Math.Abs(burger.Id.ToInt32() + burger.Modifiers[0].Id.ToInt32())].ParentPositionNum);
            Assert.Equal(cart.Single(position => position.Value.Sku == "pizza-a").Key, cart.Values.Single(product => product.Sku == "olives").ParentPositionNum);
            // The crust's parent is the compound item's own absolute ToInt32, which is not a key
            // in the cart.
            Assert.Equal(Math.Abs(compound.Id.ToInt32()), cart.Values.Single(product => product.Sku == "crust").ParentPositionNum);
            // A service item has no Amount, so its quantity is expected to be 1.
            Assert.Equal(1, cart.Values.Single(product => product.Sku == "delivery").Quantity);
            // Only the gift position is expected to be flagged, and every other position is
            // expected to be false rather than null.
            Assert.Equal(new bool?[] { false, false, false, false, false, false, false, false, true }, cart.Values.Select(product => product.MtsCashback));
        }

        [Fact]
        public void ExternalDataIsReadBackAlsoWhenTheOrderIsOpenOnTheScreen()
        {
            // With no order open on the screen, the written value is expected to read back at
            // once.
            order.TrySetExternalData("key", 42);
            Assert.Equal(42, order.GetExternalData<int>("key"));

            // With the order open, the in-memory host throws EntityAlreadyInUseException for an
            // edit session that changes it, and only TryEditCurrentOrder reaches it. The read is
            // therefore polled for up to five seconds, since the value may arrive after the call
            // returns.
            operations.OpenOrder = order;
            order.TrySetExternalData("key", 43);
            Assert.True(SpinWait.SpinUntil(() => order.GetExternalData<int>("key") == 43, 5000));
        }

        [Fact]
        public void CheckInByHandIsFalseUntilSet()
        {
            Assert.False(order.GetCheckInByHand());

            order.SetCheckInByHand(true);

            Assert.True(order.GetCheckInByHand());
        }

        [Fact]
        public void SailPlayAttributesAreSetWithTheCashierFallingBackToTheWaiter()
        {
            var waiterId = Guid.NewGuid();

            // No CashierId is given, so WaiterId is expected to stand in for it.
            order.SetSailPlayAttributes(new PurchaseAttributes { WaiterId = waiterId, PaymentType = "cash", Source = "front" });

            // The order of the keys is the order in which the attributes are written; Source is
            // expected under "Platform" and a null DeliveryType as an empty string.
            Assert.Equal(new[] { "CashierId", "WaiterId", "EmployeeWithOpenshift", "PaymentType", "DeliveryType", "Platform" }, order.ExternalData.Keys);
            Assert.Equal(waiterId.ToString(), order.GetExternalData<string>("CashierId"));
            Assert.Equal(string.Empty, order.GetExternalData<string>("DeliveryType"));
            Assert.Equal("front", order.GetExternalData<string>("Platform"));

            // an order the host no longer has: each attribute fails, is logged and left
            var deleted = new Order();
            // This order is not in the OperationService, so looking it up throws
            // KeyNotFoundException; Record.Exception swallows whatever is thrown, and the
            // 30-second Wait only checks that the call finishes.
            Assert.True(Task.Run(() => Record.Exception(() => deleted.SetSailPlayAttributes(new PurchaseAttributes()))).Wait(30000));
        }

        [Fact]
        public void FromKeyboardGivesTheInitialTextBackWhenCancelled()
        {
            // The empty first line makes ShowKeyboard return null, and FromKeyboard is expected to
            // give back the initial text; the second line is read as typed.
            Console.SetIn(new StringReader("\n79001234567\n"));
            var viewManager = new ConsoleViewManager();

            Assert.Equal("7900", viewManager.FromKeyboard("Phone", "7900"));
            Assert.Equal("79001234567", viewManager.FromKeyboard("Phone", "7900"));
        }

        [Fact]
        public void CalcStoresSailPlaysDiscountedPricesOnTheOrder()
        {
            // The price sent is the item's sum, 300, and not a unit price, so a 10 percent
            // discount should give 300 × 90 / 100 = 270.
            order.Items.Add(new ProductItem("burger", 2, 300));

            using (new SailPlayServer(5005, Token, 10))
            {
                new ConsoleViewManager().ShowRetryCalcIfError(operations, order);
            }

            var calc = order.GetMarketingActionCalcData();
            Assert.Equal(CalcStatus.Ok, calc.Status);
            Assert.Equal(270m, calc.Cart.Values.Single().Price);
        }

        [Theory]
        [InlineData("n\n", 1)]
        [InlineData("y\nn\n", 2)]
        public void FailedCalcAsksTheUserToRetry(string answers, int asked)
        {
            order.Items.Add(new ProductItem("burger", 2, 300));
            // "n" declines the first retry, so the popup is asked once; "y" then "n" retries once,
            // so it is asked twice.
            Console.SetIn(new StringReader(answers));
            var output = new StringWriter();
            Console.SetOut(output);

            // Because the server's token differs, every call gets a "Wrong token" answer with an
            // error status rather than an exception, so the stored answer is not null and its
            // Status is Error.
            using (new SailPlayServer(5005, "other-token", 10))
            {
                new ConsoleViewManager().ShowRetryCalcIfError(operations, order);
            }

            Assert.Equal(asked, Regex.Matches(output.ToString(), "Share calculation error").Count);
            Assert.Equal(CalcStatus.Error, order.GetMarketingActionCalcData().Status);
        }

        [Fact]
        public void CheckinStartAndStopSetTheUsersVarInSailPlay()
        {
            using (var server = new SailPlayServer(5005, Token, 10))
            {
                PluginContext.UserClient.CheckinStart("79001234567");
                // The start time is expected to be stored in the round-trip "O" format and to lie
                // within a minute of now.
                var start = DateTimeOffset.ParseExact(server.Vars["79001234567"]["check-in start"], "O", CultureInfo.InvariantCulture);
                Assert.True(DateTimeOffset.UtcNow - start < TimeSpan.FromMinutes(1));

                PluginContext.UserClient.CheckinStop("79001234567");
                // Stopping the check-in is expected to clear the variable to an empty string
                // rather than remove it.
                Assert.Equal(string.Empty, server.Vars["79001234567"]["check-in start"]);
            }
        }

        [Fact]
        public void CheckinWithAnEmptyPhoneIsRefusedBySailPlay()
        {
            using (new SailPlayServer(5005, Token, 10))
            {
                // The server refuses an empty phone, and UserClient turns that error answer into
                // an InvalidOperationException that carries the server's message.
                Assert.Equal("User phone is required", Assert.Throws<InvalidOperationException>(() => PluginContext.UserClient.CheckinStart(string.Empty)).Message);
            }
        }
    }
}
