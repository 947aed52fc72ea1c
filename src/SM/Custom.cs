/*
 * Holds application-wide settings: a feature flag, site URLs, the app name, and a recovery link
 * builder that escapes the email and treats null as empty.
 */
using System;


namespace SM {

    public static class Custom {
        public const bool IsAllowEmploymentForEmptyProjects = true;

        public static String BaseUrl = "http://timetrack.example";
        public static String WebsiteUrl = "https://timetrack.example";
        /// <summary>
        /// Static field initializers run in textual order, so WebsiteUrl must stay declared above
        /// this line or SignupUrl would be built from null.
        /// </summary>
        public static String SignupUrl = WebsiteUrl + "/signup.php";
        public static String AppName = "Screenshot Monitor";
        public static String RecoveryEmailUrl(String email) {
            return WebsiteUrl + "/recovery.php?email=" + Uri.EscapeDataString(email ?? "");
        }
    }
}
