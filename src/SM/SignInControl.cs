/*
 * Provides the sign-in form as a widget that the main window can host. Build lays out a header,
 * email and password fields with Sign In and Forgot password buttons, a separator and a sign-up
 * column. The constructor then recolours the header and link buttons and wires the links to open
 * web pages through xdg-open. Clicking Sign In and pressing Return in the password field both
 * reach SignIn, which raises SigningIn with the current email and password. The control performs
 * no authentication itself. It finishes Build hidden, so the host must call Show on it.
 */
using System;
using SM.Impl.UI.Forms.Core;
using Gtk;
using Pango;

namespace SM {

[System.ComponentModel.ToolboxItem(true)]
public class SignInControl : Gtk.Bin, ISignInControl, IMainWindowControl
{
	/// <summary>
	/// Build assigns every one of these fields, and the constructor dereferences them only after
	/// Build returns.
	/// </summary>
	private Gtk.EventBox eventbox2;
	private Gtk.VBox vbox1;
	private Gtk.EventBox EbSignIn;
	private Gtk.Label lblSignIn;
	private Gtk.HBox hbox1;
	private Gtk.VBox vbox2;
	private Gtk.Label label5;
	private Gtk.Entry tbEmail;
	private Gtk.Label label6;
	private Gtk.Fixed fixed1;
	private Gtk.Button button1;
	private Gtk.Button bPwdRestore;
	private Gtk.Entry tbPassword;
	private Gtk.VSeparator vseparator1;
	private Gtk.VBox vbox3;
	private Gtk.Label label1;
	private Gtk.Button btnSignUp;

	public  event EventHandler<SigningInEventArgs> SigningIn;
	
	public SignInControl()
	{
		// Build must run first because the styling below uses widgets that it creates.
		this.Build();
		
		var grey = new Gdk.Color(163, 163, 163);
		var white = new Gdk.Color(254, 254, 254);
		var blue = new Gdk.Color(0, 0, 255);
		// The header is set to white in all five states so it keeps the same colour on hover,
		// press or when disabled.
		this.EbSignIn.ModifyBg(StateType.Prelight, white);
		this.EbSignIn.ModifyBg(StateType.Selected, white);
		this.EbSignIn.ModifyBg(StateType.Active, white);
		this.EbSignIn.ModifyBg(StateType.Insensitive, white);
		this.EbSignIn.ModifyBg(StateType.Normal, white);
		
		this.lblSignIn.ModifyFg(StateType.Normal, grey);
		this.lblSignIn.ModifyBg(StateType.Normal, white);
		// This overrides the 0 set in Build and shifts the title right by 3 percent of the label's
		// free horizontal space.
		this.lblSignIn.Xalign = 0.03f;
		
		(btnSignUp.Child as Gtk.Label).ModifyFg(StateType.Normal, blue);
		(bPwdRestore.Child as Gtk.Label).ModifyFg(StateType.Normal, blue);

		(btnSignUp.Child as Gtk.Label).ModifyFg(StateType.Prelight, blue);
		(bPwdRestore.Child as Gtk.Label).ModifyFg(StateType.Prelight, blue);

		(btnSignUp.Child as Gtk.Label).ModifyFg(StateType.Active, blue);
		(bPwdRestore.Child as Gtk.Label).ModifyFg(StateType.Active, blue);

        // xdg-open hands the URL to the desktop's default handler, and Process.Start returns
        // without waiting for it.
        btnSignUp.Clicked += delegate { System.Diagnostics.Process.Start("xdg-open", Custom.WebsiteUrl + "/signup"); };
        bPwdRestore.Clicked += delegate { System.Diagnostics.Process.Start("xdg-open", Custom.WebsiteUrl + "/auth/recover?email=" + Uri.EscapeDataString(Email ?? String.Empty)); };

		// hooks
		tbPassword.KeyPressEvent += OnKeyPress;
    }
	
	/// <summary>
	/// ConnectBefore lets this handler see the key before the entry's own handling. RetVal is not
	/// set, so the entry still processes the key.
	/// </summary>
	[GLib.ConnectBefore]
	void OnKeyPress(object sender, KeyPressEventArgs e)
	{
		// Only the main Return key triggers sign-in here, because the keypad Enter key has a
		// different Gdk.Key value.
		if (e.Event.Key == Gdk.Key.Return)
			SignIn();
	}
    
	public void ShowError(string message)
	{
		UIThreadTool.EnsureUIThread();
		// With a null parent the dialog is not tied to any window. Run blocks until OK is pressed,
		// and Destroy then releases the dialog.
		var dialog = new MessageDialog (null, DialogFlags.Modal, 
		            MessageType.Error, ButtonsType.Ok, message);
		dialog.Run ();
		dialog.Destroy ();
	}
	
	public void PerformAutoSignin(string email, string password)
	{
	}
	
	/// <summary>
	/// Email and Password read and write the entries directly with no trimming, so SigningIn
	/// receives the text exactly as typed.
	/// </summary>
	public string Email { get { return tbEmail.Text; } set { tbEmail.Text = value; } }
	public string Password { get { return tbPassword.Text; } set { tbPassword.Text = value; } }
		
	protected void OnTbEmailTextInserted (object o, TextInsertedArgs args)
	{
	}
	
	protected void OnButton1Clicked (object sender, System.EventArgs e)
	{
		SignIn();
	}
	
	void SignIn ()
	{
		if (SigningIn != null)
		{
			// Both the button and the Return key end here, so each sends the same pair of values
			// taken at the moment of the event.
			SigningIn(this, new SigningInEventArgs(Email, Password));
		}

    }

	//
	// Layout of the sign in form
	//
	protected virtual void Build()
	{
		Stetic.Gui.Initialize(this);
		Stetic.BinContainer.Attach(this);
		this.Name = "SM.SignInControl";

		// outer container
		this.eventbox2 = new Gtk.EventBox();
		this.eventbox2.Name = "eventbox2";
		this.vbox1 = new Gtk.VBox();
		this.vbox1.Name = "vbox1";
		this.vbox1.Spacing = 6;

		// header
		this.EbSignIn = new Gtk.EventBox();
		this.EbSignIn.HeightRequest = 60;
		this.EbSignIn.Name = "EbSignIn";
		this.lblSignIn = new Gtk.Label();
		this.lblSignIn.Name = "lblSignIn";
		this.lblSignIn.Xalign = 0f;
		this.lblSignIn.LabelProp = Mono.Unix.Catalog.GetString("<span size=\"22222\">Sign In</span>");
		this.lblSignIn.UseMarkup = true;
		this.EbSignIn.Add(this.lblSignIn);
		this.vbox1.Add(this.EbSignIn);
		// Expand and Fill set to false keep each packed child at its natural size instead of
		// sharing spare space.
		var headerChild = (Gtk.Box.BoxChild)this.vbox1[this.EbSignIn];
		headerChild.Position = 0;
		headerChild.Expand = false;
		headerChild.Fill = false;

		// body
		this.hbox1 = new Gtk.HBox();
		this.hbox1.Name = "hbox1";
		this.hbox1.BorderWidth = 10;

		// sign in fields
		this.vbox2 = new Gtk.VBox();
		this.vbox2.Name = "vbox2";
		this.vbox2.Spacing = 6;

		this.label5 = new Gtk.Label();
		this.label5.Name = "label5";
		this.label5.Xalign = 0f;
		this.label5.LabelProp = Mono.Unix.Catalog.GetString("Email:");
		this.vbox2.Add(this.label5);
		var emailLabelChild = (Gtk.Box.BoxChild)this.vbox2[this.label5];
		emailLabelChild.Position = 0;
		emailLabelChild.Expand = false;
		emailLabelChild.Fill = false;

		this.tbEmail = new Gtk.Entry();
		this.tbEmail.CanFocus = true;
		this.tbEmail.Name = "tbEmail";
		this.tbEmail.IsEditable = true;
		// Return in the email field activates the window's default widget rather than going
		// through OnKeyPress, which is attached only to the password field.
		this.tbEmail.ActivatesDefault = true;
		this.tbEmail.InvisibleChar = '●';
		this.vbox2.Add(this.tbEmail);
		var emailEntryChild = (Gtk.Box.BoxChild)this.vbox2[this.tbEmail];
		emailEntryChild.Position = 1;
		emailEntryChild.Expand = false;
		emailEntryChild.Fill = false;

		this.label6 = new Gtk.Label();
		this.label6.Name = "label6";
		this.label6.Xalign = 0f;
		this.label6.LabelProp = Mono.Unix.Catalog.GetString("Password:");
		this.vbox2.Add(this.label6);
		var passwordLabelChild = (Gtk.Box.BoxChild)this.vbox2[this.label6];
		passwordLabelChild.Position = 2;
		passwordLabelChild.Expand = false;
		passwordLabelChild.Fill = false;

		this.fixed1 = new Gtk.Fixed();
		this.fixed1.Name = "fixed1";
		// With no window of its own, the Fixed draws onto its parent. The button inside it is
		// placed 11 pixels down from the Fixed's top.
		this.fixed1.HasWindow = false;

		this.button1 = new Gtk.Button();
		this.button1.WidthRequest = 80;
		this.button1.CanFocus = true;
		this.button1.Name = "button1";
		this.button1.UseUnderline = true;
		this.button1.Label = Mono.Unix.Catalog.GetString("Sign In");
		this.fixed1.Add(this.button1);
		var signInButtonChild = (Gtk.Fixed.FixedChild)this.fixed1[this.button1];
		signInButtonChild.Y = 11;
		this.vbox2.Add(this.fixed1);
		var buttonRowChild = (Gtk.Box.BoxChild)this.vbox2[this.fixed1];
		// End-packed children stack upward from the bottom in list order. Fixed (3) goes lowest,
		// the restore link (4) sits above it and the password entry (5) above that. The box
		// therefore reads Email label, email entry, Password label, password entry, restore link,
		// button row. Padding 30 adds 30 pixels above and below the button row.
		buttonRowChild.PackType = Gtk.PackType.End;
		buttonRowChild.Position = 3;
		buttonRowChild.Expand = false;
		buttonRowChild.Fill = false;
		buttonRowChild.Padding = 30;

		this.bPwdRestore = new Gtk.Button();
		this.bPwdRestore.CanFocus = true;
		this.bPwdRestore.Name = "bPwdRestore";
		this.bPwdRestore.UseUnderline = true;
		this.bPwdRestore.Relief = Gtk.ReliefStyle.None;
		this.bPwdRestore.Xalign = 0f;
		this.bPwdRestore.Label = Mono.Unix.Catalog.GetString("Forgot password?");
		this.vbox2.Add(this.bPwdRestore);
		var restoreChild = (Gtk.Box.BoxChild)this.vbox2[this.bPwdRestore];
		restoreChild.PackType = Gtk.PackType.End;
		restoreChild.Position = 4;
		restoreChild.Fill = false;

		this.tbPassword = new Gtk.Entry();
		this.tbPassword.CanFocus = true;
		this.tbPassword.Name = "tbPassword";
		this.tbPassword.IsEditable = true;
		// Visibility false makes the password entry show each typed character as ●.
		this.tbPassword.Visibility = false;
		this.tbPassword.InvisibleChar = '●';
		this.vbox2.Add(this.tbPassword);
		var passwordEntryChild = (Gtk.Box.BoxChild)this.vbox2[this.tbPassword];
		passwordEntryChild.PackType = Gtk.PackType.End;
		passwordEntryChild.Position = 5;
		passwordEntryChild.Expand = false;
		passwordEntryChild.Fill = false;

		this.hbox1.Add(this.vbox2);
		var fieldsChild = (Gtk.Box.BoxChild)this.hbox1[this.vbox2];
		fieldsChild.Position = 0;
		fieldsChild.Expand = false;
		fieldsChild.Fill = false;

		this.vseparator1 = new Gtk.VSeparator();
		this.vseparator1.Name = "vseparator1";
		this.hbox1.Add(this.vseparator1);
		var separatorChild = (Gtk.Box.BoxChild)this.hbox1[this.vseparator1];
		separatorChild.Position = 1;
		separatorChild.Expand = false;
		separatorChild.Fill = false;
		// Padding 10 leaves 10 pixels on each side of the separator between the sign-in and
		// sign-up columns.
		separatorChild.Padding = 10;

		// sign up part
		this.vbox3 = new Gtk.VBox();
		this.vbox3.Name = "vbox3";
		this.vbox3.Spacing = 6;

		this.label1 = new Gtk.Label();
		this.label1.Name = "label1";
		this.label1.LabelProp = Mono.Unix.Catalog.GetString("Don`t have an account?");
		this.vbox3.Add(this.label1);
		var signUpLabelChild = (Gtk.Box.BoxChild)this.vbox3[this.label1];
		signUpLabelChild.Position = 0;
		signUpLabelChild.Expand = false;
		signUpLabelChild.Fill = false;

		this.btnSignUp = new Gtk.Button();
		this.btnSignUp.CanFocus = true;
		this.btnSignUp.Name = "btnSignUp";
		this.btnSignUp.UseUnderline = true;
		this.btnSignUp.Relief = Gtk.ReliefStyle.None;
		this.btnSignUp.Xalign = 0f;
		this.btnSignUp.Label = Mono.Unix.Catalog.GetString("Sign Up");
		this.vbox3.Add(this.btnSignUp);
		var signUpButtonChild = (Gtk.Box.BoxChild)this.vbox3[this.btnSignUp];
		signUpButtonChild.Position = 1;
		signUpButtonChild.Expand = false;
		signUpButtonChild.Fill = false;

		this.hbox1.Add(this.vbox3);
		var signUpBoxChild = (Gtk.Box.BoxChild)this.hbox1[this.vbox3];
		signUpBoxChild.Position = 2;
		signUpBoxChild.Expand = false;
		signUpBoxChild.Fill = false;

		this.vbox1.Add(this.hbox1);
		var bodyChild = (Gtk.Box.BoxChild)this.vbox1[this.hbox1];
		bodyChild.Position = 1;
		bodyChild.Expand = false;
		bodyChild.Fill = false;

		this.eventbox2.Add(this.vbox1);
		this.Add(this.eventbox2);
		// All children are shown and the control itself hidden, so a single Show from the host
		// displays the whole form at once.
		if (this.Child != null) {
			this.Child.ShowAll();
		}
		this.Hide();

		// handlers
		this.tbEmail.TextInserted += new Gtk.TextInsertedHandler(this.OnTbEmailTextInserted);
		// The Sign In button is wired here, while the Return key path is attached later in the
		// constructor.
		this.button1.Clicked += new System.EventHandler(this.OnButton1Clicked);
	}
}

} // namespace SM
