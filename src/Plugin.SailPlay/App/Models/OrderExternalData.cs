/*
 * Wraps a value in a Data property so it serializes as JSON.
 */
namespace Plugin.SailPlay.App.Models
{
    using Newtonsoft.Json;

    public class OrderExternalData<T>
    {
        public T Data { get; set; }

        public string ToJson() => JsonConvert.SerializeObject(this);
    }
}
