/*
 * Stores and reads a per-order flag under a fixed external-data key; writes go through
 * TrySetExternalData and its retry and fallback path.
 */
namespace Plugin.SailPlay.App.Extensions.Order.SailPlay
{
    using Resto.Front.Api;
    using Resto.Front.Api.Data.Orders;

    public static class OrderCheckInByHandExtensions
    {
        private const string CheckinByHandKey = "CheckinByHandKey";

        public static IOrder SetCheckInByHand(this IOrder order, bool checkInByHand, IOperationService operationService = null)
        {
            return order.TrySetExternalData(CheckinByHandKey, checkInByHand, operationService);
        }

        public static bool GetCheckInByHand(this IOrder order)
        {
            // A missing key yields null, which is read as false.
            return order.GetExternalData<bool?>(CheckinByHandKey) ?? false;
        }
    }
}
