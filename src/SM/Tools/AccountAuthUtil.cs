using System;
using System.Security.Cryptography;
using System.Text;

namespace SM.Tools
{
    public static class AccountAuthUtil
    {
        /// <summary>
        /// The key that signs the account in on the website: a hex SHA-256 digest of its ID and password.
        /// </summary>
        public static string GetAccountAuthKey(int accountID, string password)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(accountID + ":" + password)).BytesToHexString();
        }
    }
}
