/*
 * Runs SailPlay's marketing-action calculation on an order's cart and keeps the answer on the
 * order as external data under one key, from which GetMarketingActionCalcData reads it back.
 */
namespace Plugin.SailPlay.App.Extensions.Order.SailPlay
{
    using System;

    using Clients.SailPlay.ResponceContent;

    using Resto.Front.Api;
    using Resto.Front.Api.Data.Orders;

    using Serilog;

    public static class OrderMarketingActionExtensions
    {
        private const string MarketingActionCalcKey = "SailPlayMarketingActionCalc";

        public static IOrder MarketingActionCalc(this IOrder order, IOperationService operationService = null)
        {
            CalcResponceContent calc = null;
            // Any failure, whether in building the cart, in the HTTP call or in reading the JSON,
            // is only logged through Serilog and leaves calc null.
            try
            {
                calc = PluginContext.MarketingActionClient.Calc(order.Items.GetCart(order));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Marketing actions not calculated for order {OrderNum}:{OrderId}: {ErrorMessage}", order.Number, order.Id, ex.Message);
            }

            // This is called whether or not the calculation succeeded, with the host's operation
            // service when one is passed.
            order.TrySetExternalData(MarketingActionCalcKey, calc, operationService);

            return order.GetCurrentVersion();
        }

        /// <summary>
        /// Gives what the last MarketingActionCalc stored; an answer with an error status, such as
        /// a wrong token, is stored as it came, with Status Error.
        /// </summary>
        public static CalcResponceContent GetMarketingActionCalcData(this IOrder order) =>
            order.GetExternalData<CalcResponceContent>(MarketingActionCalcKey);
    }
}
