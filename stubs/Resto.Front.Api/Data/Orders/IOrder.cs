// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the order members this plug-in reads.
namespace Resto.Front.Api.Data.Orders
{
    using System;
    using System.Collections.Generic;

    public interface IOrder
    {
        Guid Id { get; }

        int Number { get; }

        IReadOnlyList<IOrderRootItem> Items { get; }
    }

    public interface IProduct
    {
        string Number { get; }
    }

    public interface IOrderRootItem
    {
        Guid Id { get; }

        bool Deleted { get; }
    }

    public interface IOrderModifierItem
    {
        Guid Id { get; }

        IProduct Product { get; }

        decimal Amount { get; }

        decimal ResultSum { get; }
    }

    public interface IOrderProductItem : IOrderRootItem
    {
        IProduct Product { get; }

        decimal Amount { get; }

        decimal ResultSum { get; }

        IEnumerable<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IOrderServiceItem : IOrderRootItem
    {
        IProduct Service { get; }

        decimal ResultSum { get; }
    }

    public interface IOrderCompoundItemComponent
    {
        Guid Id { get; }

        IProduct Product { get; }

        decimal ResultSum { get; }

        IEnumerable<IOrderModifierItem> Modifiers { get; }
    }

    public interface IOrderCompoundItem : IOrderRootItem
    {
        decimal Amount { get; }

        IOrderCompoundItemComponent PrimaryComponent { get; }

        IOrderCompoundItemComponent SecondaryComponent { get; }

        IEnumerable<IOrderModifierItem> CommonModifiers { get; }
    }
}
