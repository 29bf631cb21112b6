/*
 * Holds the string keys for standard Facebook app event parameters, so code logging an event can
 * use a constant instead of typing each literal.
 */
namespace Facebook.Unity
{
    /// <summary>
    /// Each value is const and so is compiled into calling assemblies, which must be rebuilt if one
    /// changes here.
    /// </summary>
    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
        public const string NumItems = "fb_num_items";
        public const string MaxRatingValue = "fb_max_rating_value";
        public const string ContentID = "fb_content_id";
        public const string ContentType = "fb_content_type";
        public const string Description = "fb_description";
        public const string RegistrationMethod = "fb_registration_method";
        public const string Success = "fb_success";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string Currency = "fb_currency";
        public const string SearchString = "fb_search_string";
    }
}
