using Newtonsoft.Json;
using System;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models
{
    /// <summary>
    /// One colour scheme for the kitchen order card of one order type, serialised to JSON under the
    /// names given in the attributes. A record whose OrderTypeId is Guid.Empty serves as the
    /// fallback scheme. Each colour is a hex string; the initialisers are the defaults, so
    /// properties missing from a saved file keep these values after deserialisation.
    /// </summary>
    public class ColorRecord
    {
        /// <summary>
        /// Guid цветовой схемы заказа (картришка)
        /// </summary>
        [JsonProperty("OrderTypeId")]
        public Guid OrderTypeId { get; set; }
        /// <summary>
        /// Цвет фона состава
        /// </summary>
        [JsonProperty("BackgroundColor")]
        public string BackgroundColor { get; set; } = "#286E87";
        /// <summary>
        /// Цвет шрифта состава
        /// </summary>
        [JsonProperty("FontColor")]
        public string FontColor { get; set; } = "#FFFFFF";
        /// <summary>
        /// Цвет фона комментария заказа
        /// </summary>
        [JsonProperty("CommentBackgroundColor")]
        public string CommentBackgroundColor { get; set; } = "#286E87";
        /// <summary>
        /// Цвет шрифта комментария заказа
        /// </summary>
        [JsonProperty("CommentFontColor")]
        public string CommentFontColor { get; set; } = "#FFFFFF";
        /// <summary>
        /// Цвет фона обычного заказа
        /// </summary>
        [JsonProperty("DefaultProductBackgroundColor")]
        public string DefaultProductBackgroundColor { get; set; } = "#286E87";
        /// <summary>
        /// Цвет шрифта обычного заказа
        /// </summary>
        [JsonProperty("DefaultProductFontColor")]
        public string DefaultProductFontColor { get; set; } = "#FFFFFF";
        /// <summary>
        /// Цвет фона комментария к продукту в заказе
        /// </summary>
        [JsonProperty("ProductCommentBackgroundColor")]
        public string ProductCommentBackgroundColor { get; set; } = "#FFFFFF";
        /// <summary>
        /// Цвет шрифта комментария к продукту в заказе
        /// </summary>
        [JsonProperty("ProductCommentFontColor")]
        public string ProductCommentFontColor { get; set; } = "#BFBFBF";
    }
}
