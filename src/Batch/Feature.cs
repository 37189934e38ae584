using LitJson;

namespace Batch
{
    /// <summary>Feature is an item than can be attached to a user.</summary>
    public class Feature : Item
    {
        /// <summary>The custom value of the feature, if any.</summary>
        public string Value { get; protected set; }

        /// <summary>The number of seconds the item is valid for. Zero or less for a lifetime item.</summary>
        public long Ttl { get; protected set; }

        /// <summary>Create an instance of Feature</summary>
        public Feature ()
        {

        }

        /// <summary>Create an instance of Feature</summary>
        public Feature (string reference, string bundleRef, string value, long ttl) : base (reference, bundleRef)
        {
            // Value may be null; HasValue reports that case.
            this.Value = value;
            this.Ttl = ttl;
        }

        /// <summary>Whether or not there is a custom value for this feature.</summary>
        public bool HasValue ()
        {
            return this.Value != null;
        }

        /// <summary>Whether or not this item is a lifetime one.</summary>
        public bool IsLifetime ()
        {
            // Zero and negative values both count as lifetime. For example, Ttl 0 or -1 gives
            // true, and Ttl 3600 gives false.
            return this.Ttl <= 0;
        }
    }
}
