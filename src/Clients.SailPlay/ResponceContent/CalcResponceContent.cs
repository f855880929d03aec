/*
 * Shapes of SailPlay's JSON answers: every answer carries a status text matched by name to
 * CalcStatus and a message, and the calc answer adds back the cart keyed as it was sent.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.Generic;

    using Clients.SailPlay.Models;

    public enum CalcStatus
    {
        Ok,
        Error
    }

    public class BaseResponceContent
    {
        public CalcStatus Status { get; set; }

        public string Message { get; set; }
    }

    public class CalcResponceContent : BaseResponceContent
    {
        public Dictionary<int, Product> Cart { get; set; }
    }
}
