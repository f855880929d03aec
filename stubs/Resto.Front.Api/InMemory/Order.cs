// Stand-in for the iikoFront host: plain orders and order items; a ProductItem also serves as a modifier and as a compound item's component.
namespace Resto.Front.Api.InMemory
{
    using System;
    using System.Collections.Generic;

    using Resto.Front.Api.Data.Orders;

    public class Order : IOrder
    {
        public Guid Id { get; } = Guid.NewGuid();

        public int Number { get; set; }

        public List<IOrderRootItem> Items { get; } = new List<IOrderRootItem>();

        IReadOnlyList<IOrderRootItem> IOrder.Items => Items;

        public Dictionary<string, string> ExternalData { get; } = new Dictionary<string, string>();
    }

    public class MenuProduct : IProduct
    {
        public MenuProduct(string number) => Number = number;

        public string Number { get; }
    }

    public class ProductItem : IOrderProductItem, IOrderModifierItem, IOrderCompoundItemComponent
    {
        public ProductItem(string sku, decimal amount, decimal resultSum)
        {
            Product = new MenuProduct(sku);
            Amount = amount;
            ResultSum = resultSum;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public bool Deleted { get; set; }

        public IProduct Product { get; }

        public decimal Amount { get; }

        public decimal ResultSum { get; }

        public List<ProductItem> Modifiers { get; } = new List<ProductItem>();

        IEnumerable<IOrderModifierItem> IOrderProductItem.AssignedModifiers => Modifiers;

        IEnumerable<IOrderModifierItem> IOrderCompoundItemComponent.Modifiers => Modifiers;
    }

    public class ServiceItem : IOrderServiceItem
    {
        public ServiceItem(string sku, decimal resultSum)
        {
            Service = new MenuProduct(sku);
            ResultSum = resultSum;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public bool Deleted { get; set; }

        public IProduct Service { get; }

        public decimal ResultSum { get; }
    }

    public class CompoundItem : IOrderCompoundItem
    {
        public Guid Id { get; } = Guid.NewGuid();

        public bool Deleted { get; set; }

        public decimal Amount { get; set; }

        public IOrderCompoundItemComponent PrimaryComponent { get; set; }

        public IOrderCompoundItemComponent SecondaryComponent { get; set; }

        public List<ProductItem> CommonModifiers { get; } = new List<ProductItem>();

        IEnumerable<IOrderModifierItem> IOrderCompoundItem.CommonModifiers => CommonModifiers;
    }
}
