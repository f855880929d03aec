/*
 * Writes and reads typed values as JSON external data on orders. TrySetExternalData wraps the
 * edit-session write in SetExternalData with a layered recovery path: first a direct attempt, then
 * the shared retry policy for conflict and remoting errors, and finally an edit of the current
 * order on a background task. GetExternalData reverses the encoding and returns the Data field of
 * the same wrapper type.
 */
namespace Plugin.SailPlay.App.Extensions.Order
{
    using System;
    using System.Runtime.Remoting;

    using Plugin.SailPlay.App.Models;

    using Polly;

    using Resto.Front.Api;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.Exceptions;

    using Serilog;

    public static class OrderExternalDataExtensions
    {
        /// <summary>
        /// This policy is shared by all calls. It retries the four listed exception types up to
        /// five times, 500 ms apart, and logs the type, message, wait and attempt number before
        /// each retry. After the fifth retry fails, the last exception is rethrown to the caller of
        /// Execute.
        /// </summary>
        private static readonly Polly.Retry.RetryPolicy RetryPolicy = Policy.Handle<EntityAlreadyInUseException>().Or<EntityModifiedException>().Or<RemotingException>().Or<AggregateException>().WaitAndRetry(5, item => TimeSpan.FromMilliseconds(500), (ex, timeSpan, retryNumber, context) =>
            {
                Log.Information("Set external data failed. ErrorType={ErrorType}. ErrorMessage={ErrorMessage}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}.", ex.GetType(), ex.Message, timeSpan, retryNumber);
            });

        public static IOrder TrySetExternalData<T>(this IOrder order, string key, T data, IOperationService operationService = null)
        {
            operationService = operationService ?? PluginContext.Operations;
            // A null order is returned unchanged and nothing is written.
            if (order == null) return order;

            OrderExternalData<T> externalData = null;

            // Rereads the order before each attempt so that a retry after EntityModifiedException
            // works on the latest version. It also updates the captured order variable that is
            // finally returned.
            void act()
            {
                order = order.GetCurrentVersion();
                externalData = order.SetExternalData(key, data, operationService);
            }

            // Fallback that edits the current order through TryEditCurrentOrder on a thread-pool
            // task. The task is not awaited, so this method returns before the write happens and
            // the returned order may not include it. NotSupportedException is only logged; other
            // exceptions are logged and rethrown inside the task, not to this caller.
            void updateOrderInNewThread() => System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    operationService.TryEditCurrentOrder((arg) =>
                    {
                        order = order.GetCurrentVersion();
                        // The operation service handed to the callback replaces the one passed in.
                        externalData = order.SetExternalData(key, data, arg.Item2);
                    });
                }
                catch (System.NotSupportedException ex)
                {
                    Log.Information("External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, ex.Message);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, "External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, ex.Message);
                    throw;
                }
            });

            try
            {
                // add external data if denied add by exception EntityAlreadyInUseException
                act();
            }
            catch (RemotingException)
            {
                try
                {
                    RetryPolicy.Execute(act);
                }
                catch (RemotingException)
                {
                    updateOrderInNewThread();
                }
                catch (EntityAlreadyInUseException)
                {
                    updateOrderInNewThread();
                }
            }
            catch (EntityAlreadyInUseException)
            {
                updateOrderInNewThread();
            }
            catch (EntityModifiedException)
            {
                try
                {
                    // retring again on exceptions EntityAlreadyInUseException, EntityModifiedException, RemotingException
                    RetryPolicy.Execute(act);
                }
                catch (RemotingException)
                {
                    updateOrderInNewThread();
                }
                catch (EntityAlreadyInUseException)
                {
                    updateOrderInNewThread();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "External data not set to order {OrderNum}:{OrderId} key:{Key} data:{@Data}: {ErrorMessage}", order.Number, order.Id, key, externalData, ex.Message);
                throw;
            }

            return order;
        }

        /// <summary>
        /// Performs one write: it serializes the wrapper, rereads the order, adds the data in a new
        /// edit session and submits it, so every call is a separate commit. For a null order it
        /// returns null without writing.
        /// </summary>
        private static OrderExternalData<T> SetExternalData<T>(this IOrder order, string key, T data, IOperationService operationService = null)
        {
            if (order == null) return null;

            operationService = operationService ?? PluginContext.Operations;
            var externalData = new OrderExternalData<T> { Data = data };
            var json = externalData.ToJson();
            var editSession = operationService.CreateEditSession();

            order = order.GetCurrentVersion();
            editSession.AddOrderExternalData(key, json, true, order);
            editSession.SubmitChanges(operationService);

            Log.Information("Set external data to order {OrderNum}:{OrderId} key:{Key} data:{@Data}", order.Number, order.Id, key, externalData);

            return externalData;
        }

        public static T GetExternalData<T>(this IOrder order, string key)
        {
            // An absent key is treated as an empty JSON object, so Data comes back as default(T),
            // for example null for bool?.
            var orderHaveData = PluginContext.Operations.TryGetOrderExternalDataByKey(order, key) ?? "{}";
            var externalData = orderHaveData.FromJson<OrderExternalData<T>>();

            return externalData.Data;
        }
    }
}
