using LitJson;

namespace Batch
{
    /// <summary>Resource is an item than can be attached to a user.</summary>
    public class Resource : Item
    {
        /// <summary>The quantity of the resource.</summary>
        public int Quantity { get; protected set; }

        /// <summary>Create an instance of Resource</summary>
        public Resource ()
        {

        }

        /// <summary>Create an instance of Resource</summary>
        public Resource (string reference, string bundleRef, int quantity) : base (reference, bundleRef)
        {
            // Quantity is stored as given, with no range check, so zero or negative values pass
            // through.
            this.Quantity = quantity;
        }
    }
}
