using System;
using LitJson;

namespace Batch
{
    /// <summary>Item is the base class for Features and Resources, all the items available to consume in Batch.</summary>
    public class Item
    {
        /// <summary>The reference of the item. This is unique per item.</summary>
        public string Reference { get; protected set; }

        /// <summary>The reference of the items bundle. May be null if the item isn't in any bundle.</summary>
        public string BundleReference { get; protected set; }

        /// <summary>Create an instance of Item</summary>
        public Item ()
        {

        }

        /// <summary>Create an instance of Item</summary>
        public Item (string reference, string bundleRef)
        {
            // Reference is required, and a null one throws before any field is set. A null
            // bundleRef is allowed and means no bundle.
            if (reference == null) throw new ArgumentNullException();

            this.Reference = reference;
            this.BundleReference = bundleRef;
        }

        /// <summary>Whether or not this item comes from a bundle.</summary>
        public bool IsInBundle ()
        {
            // Instances built with the parameterless constructor also report false here.
            return this.BundleReference != null;
        }
    }
}
