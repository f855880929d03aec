// Stand-in for iikoFront's plug-in API (Resto.Front.Api): only the members this plug-in calls.
namespace Resto.Front.Api
{
    using System;

    using Resto.Front.Api.Data.Orders;

    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ICredentials
    {
    }

    public interface ILog
    {
        void InfoFormat(string format, params object[] args);
    }

    public interface IOperationService
    {
        IOrder GetOrderById(Guid orderId);

        void AddOrderExternalData(string key, string value, bool isPublic, IOrder order, ICredentials credentials);

        string TryGetOrderExternalDataByKey(IOrder order, string key);

        IEditSession CreateEditSession();

        void TryEditCurrentOrder(Action<(IOrder, IOperationService)> edit);
    }

    public interface IEditSession
    {
        void AddOrderExternalData(string key, string value, bool isPublic, IOrder order);

        void SubmitChanges(IOperationService operationService);
    }
}
