/*
 * Details of a purchase: who served it, how it was paid and delivered, and where it came from;
 * each may be left null.
 */
namespace Clients.SailPlay.Models
{
    using System;

    public class PurchaseAttributes
    {
        public Guid? CashierId { get; set; }

        public Guid? WaiterId { get; set; }

        public string EmployeeWithOpenshift { get; set; }

        public string PaymentType { get; set; }

        public string DeliveryType { get; set; }

        public string Source { get; set; }
    }
}
