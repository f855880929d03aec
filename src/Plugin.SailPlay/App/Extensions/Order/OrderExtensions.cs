/*
 * Rereads an order from the operation service by id; a null order is looked up with Guid.Empty.
 */
namespace Plugin.SailPlay.App.Extensions.Order
{
    using System;

    using Resto.Front.Api.Data.Orders;

    public static class OrderExtensions
    {
        public static IOrder GetCurrentVersion(this IOrder order)
        {
            return PluginContext.Operations.GetOrderById(order?.Id ?? Guid.Empty);
        }
    }
}
