namespace Plugin.SailPlay.App.Extensions.Order.Mts
{
    using System;

    using Resto.Front.Api.Data.Orders;

    public static class OrderMtsExtensions
    {
        // the MTS plug-in leaves the cashback gift's product id on the order under this key
        private const string CashbackGiftIdKey = "MtsCashbackGiftId";

        /// <summary>
        /// Typed Guid? because an order need not carry a cashback gift.
        /// </summary>
        public static Guid? GetCashbackGiftId(this IOrder order) => order.GetExternalData<Guid?>(CashbackGiftIdKey);
    }
}
