using LitJson;

namespace Batch
{
    /// <summary>
    /// Batch user profile.
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// The unique identifier of a user, as provided by your application.
        /// </summary>
        public virtual string CustomUserID { get; set; }

        /// <summary>
        /// The Language as defined in the user's application.
        /// </summary>
        public virtual string ApplicationLanguage { get; set; }

        /// <summary>
        /// The country code where the user is actually launching the application.
        /// </summary>
        public virtual string ApplicationRegion { get; set; }
    }
}
