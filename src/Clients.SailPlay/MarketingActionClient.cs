/*
 * Posts an order's cart to SailPlay's marketing-actions calc method and returns the answer: a
 * status, a message and the cart as SailPlay priced it.
 */
namespace Clients.SailPlay
{
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using Clients.SailPlay.Models;
    using Clients.SailPlay.ResponceContent;

    using Newtonsoft.Json;

    public class MarketingActionClient : SailPlayClient
    {
        public MarketingActionClient(string baseUrl, string token, string storeDepartmentId)
            : base(baseUrl, token, storeDepartmentId)
        {
        }

        /// <summary>
        /// The int keys become the JSON object's property names, and ParentPositionNum values refer
        /// to these keys.
        /// </summary>
        public CalcResponceContent Calc(Dictionary<int, Product> cart) =>
            Post<CalcResponceContent>("marketing-actions/calc", new NameValueCollection { ["cart"] = JsonConvert.SerializeObject(cart) });
    }
}
