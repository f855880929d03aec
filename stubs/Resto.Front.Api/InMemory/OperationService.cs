// Stand-in for the iikoFront host: keeps orders and their external data in memory; one order may be open on the screen.
namespace Resto.Front.Api.InMemory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.Exceptions;

    public class OperationService : IOperationService
    {
        private readonly Dictionary<Guid, Order> orders;

        public OperationService(params Order[] orders) => this.orders = orders.ToDictionary(order => order.Id);

        public Order OpenOrder { get; set; }

        public IOrder GetOrderById(Guid orderId) => orders[orderId];

        public void AddOrderExternalData(string key, string value, bool isPublic, IOrder order, ICredentials credentials) =>
            orders[order.Id].ExternalData[key] = value;

        public string TryGetOrderExternalDataByKey(IOrder order, string key) =>
            orders[order.Id].ExternalData.TryGetValue(key, out var value) ? value : null;

        public IEditSession CreateEditSession() => new EditSession(this);

        public void TryEditCurrentOrder(Action<(IOrder, IOperationService)> edit)
        {
            if (OpenOrder == null) throw new NotSupportedException("No order is open on the screen.");

            // the screen's own session may change the order it holds open
            edit((OpenOrder, new OperationService(orders.Values.ToArray())));
        }
    }

    public class EditSession : IEditSession
    {
        private readonly OperationService operationService;
        private readonly List<(string Key, string Value, IOrder Order)> changes = new List<(string, string, IOrder)>();

        public EditSession(OperationService operationService) => this.operationService = operationService;

        public void AddOrderExternalData(string key, string value, bool isPublic, IOrder order) => changes.Add((key, value, order));

        public void SubmitChanges(IOperationService operationService)
        {
            if (changes.Any(change => change.Order.Id == this.operationService.OpenOrder?.Id)) throw new EntityAlreadyInUseException();

            changes.ForEach(change => this.operationService.AddOrderExternalData(change.Key, change.Value, true, change.Order, null));
        }
    }

    public class Credentials : ICredentials
    {
    }
}
