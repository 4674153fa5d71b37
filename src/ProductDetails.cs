/*
 * Plain data holder for one product: catalog text, prices, stock limits, sale and promotion flags,
 * display settings, counters and related items. It has no behavior of its own. CustomFieldValues
 * carries a whole DataTable of extra field values, whose columns are set by whatever fills it.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
    public class ProductDetails
    {
        public int ProductID;
        public string Name;
        public string ProductNo;
        public string Brand;
        public string ShortDesc;
        public string Unit;
        public decimal Weight;
        public decimal MarketPrice;
        public decimal MemberPrice;
        public int Score;
        public string ThumbnailImg;
        public string ProductImg;
        public string Description;
        public int Storage;
        public int MiniNum;
        public bool IsForSale;
        public bool IsCommend;
        public bool IsHot;
        public bool IsSpecialOffer;
        public DateTime AddTime;
        public int Status;
        public int Sort;
        public bool IsVirtual;
        public bool CanReview;
        public bool IsDiscount;
        /// <summary>
        /// Related product IDs are kept as one string; nothing here parses them.
        /// </summary>
        public string RelatedProductIDs;
        public string RelatedImgs;
        public int Hits;
        public DataTable CustomFieldValues;
        public int Min;
    }
}
