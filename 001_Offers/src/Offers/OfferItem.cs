/*
 * Products starts empty and is replaced by a tier's list. Every other property reads through Data,
 * so Data must be set before they are used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Offers
{
    /// <summary>
    /// One offer of a location queue; only Data and Products are saved with a time offer.
    /// </summary>
    public class OfferItem
    {
        public OfferItem()
        {
            Products = new List<ProductInfo>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that Products is never null at the start.
        /// </summary>
        public OfferItem(OfferData data) : this()
        {
            Data = data;
        }

        public OfferData Data { get; set; }

        public IList<ProductInfo> Products { get; set; }

        [JsonIgnore]
        public string Id
        {
            get { return Data.id; }
        }

        [JsonIgnore]
        public OfferUIData UIData
        {
            get { return Data.ui_data; }
        }

        [JsonIgnore]
        public OfferCategory CategoryType
        {
            get { return Data.category; }
        }

        [JsonIgnore]
        public AdData AdData
        {
            get { return Data.ad_data; }
        }

        [JsonIgnore]
        public bool HasConfirmPopup
        {
            get { return ConfirmPopup != null; }
        }

        [JsonIgnore]
        public OfferUIData ConfirmPopup
        {
            // Null when the offer has no UI data or no confirm popup; HasConfirmPopup is true only
            // when this is non-null.
            get { return UIData != null ? UIData.confirmPopup : null; }
        }
    }
}
