/*
 * Sets one custom variable on a SailPlay user found by phone, sending it as a one-entry JSON
 * object and turning an error answer into an exception.
 */
namespace Clients.SailPlay
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using Clients.SailPlay.Interfaces;
    using Clients.SailPlay.ResponceContent;

    using Newtonsoft.Json;

    public class UserClient : SailPlayClient, IUserClient
    {
        public UserClient(string baseUrl, string token, string storeDepartmentId)
            : base(baseUrl, token, storeDepartmentId)
        {
        }

        public void AddCustomVar(string phone, string key, string value)
        {
            var responce = Post<BaseResponceContent>("users/custom-vars/add", new NameValueCollection
            {
                ["user_phone"] = phone,
                ["vars"] = JsonConvert.SerializeObject(new Dictionary<string, string> { [key] = value })
            });
            // Any status other than Ok throws with SailPlay's own message; for example, the test
            // server answers an empty phone with "User phone is required".
            if (responce.Status != CalcStatus.Ok) throw new InvalidOperationException(responce.Message);
        }
    }
}
