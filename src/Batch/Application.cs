/*
 * Describes an application identified either by a URL scheme or by a bundle id.
 */
using LitJson;

namespace Batch
{
    public class Application
    {
        public string BundleId { get; protected set; }

        public string Scheme { get; protected set; }

        public Application()
        {

        }

        /// <summary>
        /// isScheme picks which property gets the value; the other stays null, which the Has
        /// methods test for.
        /// </summary>
        public Application(string value, bool isScheme)
        {
            if (isScheme)
            {
                this.Scheme = value;
            }
            else
            {
                this.BundleId = value;
            }
        }

        public bool HasScheme()
        {
            return this.Scheme != null;
        }

        public bool HasBundleId()
        {
            return this.BundleId != null;
        }
    }
}
