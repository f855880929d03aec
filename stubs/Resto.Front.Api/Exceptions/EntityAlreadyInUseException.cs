// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the exceptions this plug-in catches.
namespace Resto.Front.Api.Exceptions
{
    using System;

    public class EntityAlreadyInUseException : Exception
    {
    }

    public class EntityModifiedException : Exception
    {
    }
}
