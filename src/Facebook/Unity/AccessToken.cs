namespace Facebook.Unity
{
    using System;
    using MiniJSON;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a Facebook access token.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(
            string tokenString,
            string userId,
            DateTime expirationTime,
            IEnumerable<string> permissions)
        {
            // Empty strings are rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(tokenString))
            {
                throw new ArgumentNullException("tokenString");
            }

            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }

            // default(DateTime) equals MinValue, so a value that was never set is rejected.
            if (expirationTime == DateTime.MinValue)
            {
                throw new ArgumentException(
                    "Expiration time is unassigned");
            }

            // Only null is rejected. An empty permission list is accepted.
            if (permissions == null)
            {
                throw new ArgumentNullException("permissions");
            }

            this.TokenString = tokenString;
            this.ExpirationTime = expirationTime;
            this.Permissions = permissions;
            this.UserId = userId;
        }

        /// <summary>
        /// Gets the current access token.
        /// </summary>
        /// <value>The current access token.</value>
        public static AccessToken CurrentAccessToken
        {
            get;
            // Only code inside the SDK assembly can replace the current token.
            internal set;
        }

        /// <summary>
        /// Gets the token string.
        /// </summary>
        /// <value>The token string.</value>
        public string TokenString
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the expiration time.
        /// </summary>
        /// <value>The expiration time.</value>
        public DateTime ExpirationTime
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the permissions granted to this access token.
        /// </summary>
        /// <value>The permissions.</value>
        public IEnumerable<string> Permissions
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user identifier associated with this access token.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId
        {
            get;
            internal set;
        }

        internal string ToJson()
        {
            var tokenDictionary = new Dictionary<string, string>();
            // Permissions are enumerated here, when ToJson runs. They are joined with commas, so a
            // permission that contains a comma could not be split back apart.
            tokenDictionary[LoginResult.PermissionsKey] = string.Join(",", this.Permissions.ToArray());
            tokenDictionary[LoginResult.ExpirationTimestampKey] = Utilities.TotalSeconds(this.ExpirationTime).ToString();
            tokenDictionary[LoginResult.AccessTokenKey] = this.TokenString;
            tokenDictionary[LoginResult.UserIdKey] = this.UserId;
            // Every value is written as a JSON string, including the expiration seconds.
            return Json.Serialize(tokenDictionary);
        }
    }
}
