/*
 * Sign-in form contract: SigningIn carries the entered e-mail and password, and the form can show
 * an error or sign in by itself.
 */
using System;

namespace SM.Impl.UI.Forms.Core
{
    public interface ISignInControl : IMainWindowControl
    {
        event EventHandler<SigningInEventArgs> SigningIn;
        void ShowError(string message);
        void PerformAutoSignin(string email, string password);
        string Email { get; set; }
        string Password { get; set; }
    }
}
