// The host's part, as iikoFront would do it: one order from the arguments (SKU:AMOUNT:SUM a product, +SKU:AMOUNT:SUM a modifier
// of the product before it), the plug-in started on the in-memory host, and the cashier's actions run on that order.
namespace Example
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Clients.SailPlay.Models;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    using Plugin.SailPlay;
    using Plugin.SailPlay.App.Extensions;
    using Plugin.SailPlay.App.Extensions.Order.SailPlay;

    using Resto.Front.Api.InMemory;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var order = new Order { Number = 1 };
            foreach (var arg in args)
            {
                // "+cheese:2:40" gives SKU cheese, amount 2 and sum 40; the invariant culture
                // makes a dot the decimal sign on any machine.
                var parts = arg.TrimStart('+').Split(':');
                var item = new ProductItem(parts[0], decimal.Parse(parts[1], CultureInfo.InvariantCulture), decimal.Parse(parts[2], CultureInfo.InvariantCulture));
                // A modifier goes to the item added just before it, so the first argument must not
                // start with "+".
                if (arg.StartsWith("+")) ((ProductItem)order.Items.Last()).Modifiers.Add(item);
                else order.Items.Add(item);
            }

            var operations = new OperationService(order);
            var viewManager = new ConsoleViewManager();
            // The constructor fills PluginContext, which every step below uses, and disposing
            // flushes the log, so all steps stay inside.
            using (new SailPlayPlugin(operations, new Credentials(), new ConsoleLog()))
            {
                Console.WriteLine($"Cart: {JsonConvert.SerializeObject(order.Items.GetCart(order))}");
                var phone = viewManager.FromKeyboard("Phone");
                // A failed call is printed and the run goes on to the calc.
                Try("Check-in start", () => PluginContext.UserClient.CheckinStart(phone));
                order.SetCheckInByHand(true);
                Console.WriteLine($"Check-in by hand: {order.GetCheckInByHand()}");
                order.SetSailPlayAttributes(new PurchaseAttributes { WaiterId = Guid.NewGuid(), PaymentType = "Cash", Source = "iikoFront" });
                Console.WriteLine($"External data: {JsonConvert.SerializeObject(order.ExternalData)}");
                // On a failed calc the console asks y/n whether to try again.
                viewManager.ShowRetryCalcIfError(operations, order);
                Console.WriteLine($"Calc: {JsonConvert.SerializeObject(order.GetMarketingActionCalcData(), new StringEnumConverter())}");
                Try("Check-in stop", () => PluginContext.UserClient.CheckinStop(phone));
            }
        }

        /// <summary>
        /// Runs one step and prints its failure instead of ending the run.
        /// </summary>
        private static void Try(string name, Action action)
        {
            try
            {
                action();
                Console.WriteLine($"{name}: done");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{name} failed: {ex.Message}");
            }
        }
    }
}
