/*
 * One cart position as SailPlay reads it: properties are written in snake_case, so IsModifer
 * becomes is_modifer, Id is left out, and null ParentPositionNum or MtsCashback is still written
 * as null.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(SnakeCaseNamingStrategy))]
    public class Product
    {
        [JsonIgnore]
        public int Id { get; set; }

        public string Sku { get; set; }

        public decimal Quantity { get; set; }

        public decimal Price { get; set; }

        public bool IsModifer { get; set; }

        public int? ParentPositionNum { get; set; }

        public bool? MtsCashback { get; set; }
    }
}
