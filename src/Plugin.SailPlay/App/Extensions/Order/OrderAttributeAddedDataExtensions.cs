/*
 * Copies a purchase's attribute set onto an order as external data, one key per attribute.
 * SetSailPlayAttributes flattens the attributes into six string entries and writes each one
 * through the private SetExternalData. It then rereads the order, so the caller gets the version
 * that includes the writes.
 */
namespace Plugin.SailPlay.App.Extensions.Order.SailPlay
{
    using System;
    using System.Collections.Generic;

    using Clients.SailPlay.Models;

    using Newtonsoft.Json;

    using Plugin.SailPlay.App.Models;

    using Polly;

    using Resto.Front.Api;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.Exceptions;

    public static class OrderAttributeAddedDataExtensions
    {
        public static IOrder SetSailPlayAttributes(this IOrder order, PurchaseAttributes attributes, IOperationService operationService = null)
        {
            foreach (var attribute in attributes.GetDictionaryAttributes())
            {
                order.SetExternalData(attribute.Key, attribute.Value, operationService);
            }

            return order.GetCurrentVersion();
        }

        private static Dictionary<string, object> GetDictionaryAttributes(this PurchaseAttributes attributes)
        {
            var dictionary = new Dictionary<string, object>();
            // The cashier entry falls back to the waiter id and then to an empty string, so a
            // purchase with only WaiterId 7 stores "7" under both keys. No entry is ever null.
            dictionary.Add("CashierId", attributes.CashierId?.ToString() ?? attributes.WaiterId?.ToString() ?? string.Empty);
            dictionary.Add("WaiterId", attributes.WaiterId?.ToString() ?? string.Empty);
            dictionary.Add("EmployeeWithOpenshift", attributes.EmployeeWithOpenshift ?? string.Empty);
            dictionary.Add("PaymentType", attributes.PaymentType ?? string.Empty);
            dictionary.Add("DeliveryType", attributes.DeliveryType ?? string.Empty);
            // The Source attribute is stored under the key Platform.
            dictionary.Add("Platform", attributes.Source ?? string.Empty);

            return dictionary;
        }

        private static void SetExternalData(this IOrder order, string key, object value, IOperationService operationService = null)
        {
            operationService = operationService ?? PluginContext.Operations;
            try
            {
                // Any exception triggers up to five retries 500 ms apart, six attempts in all. If
                // the last attempt fails, the error is logged and swallowed, so the caller's loop
                // still goes on to the next key.
                var retryPolicy = Policy.Handle<Exception>().WaitAndRetry(5, item => TimeSpan.FromMilliseconds(500));

                retryPolicy.Execute(() =>
                {
                    var orderInstance = new OrderExternalData<object> { Data = value };

                    // Each attempt rereads the order so the write targets its latest version, and
                    // wraps the value in OrderExternalData before serializing it to JSON.
                    operationService.AddOrderExternalData(key, JsonConvert.SerializeObject(orderInstance), true, order.GetCurrentVersion(), PluginContext.Credentials);
                    PluginContext.IikoLogger.InfoFormat("[{0}] Set public external data data - [{1}|{2}]", nameof(SetExternalData), key, value);
                });
            }
            catch (Exception ex)
            {
                PluginContext.IikoLogger.InfoFormat("[ERROR] [{0}]: Error set public external data - [{1}|{2}]: {3}", nameof(SetExternalData), key, value, ex);
            }
        }
    }
}
