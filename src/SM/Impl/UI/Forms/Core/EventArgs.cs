/*
 * Event data for the forms: the comment typed for an error report, the e-mail and password entered
 * to sign in, and the chosen employment's id. Each value is set once in the constructor and is
 * read-only outside.
 */
using System;

namespace SM.Impl.UI.Forms.Core
{
    public class CommentEventArgs : EventArgs
    {
        public CommentEventArgs(string comment)
        {
            Comment = comment;
        }

        public string Comment { get; private set; }
    }

    public class SigningInEventArgs : EventArgs
    {
        public SigningInEventArgs(string email, string password)
        {
            Email = email;
            Password = password;
        }

        public string Email { get; private set; }
        public string Password { get; private set; }
    }

    public class EmploymentEventArgs : EventArgs
    {
        public EmploymentEventArgs(int employmentID)
        {
            EmploymentID = employmentID;
        }

        public int EmploymentID { get; private set; }
    }
}
